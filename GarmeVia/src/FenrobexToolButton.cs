using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarmeVia
{
    /// <summary>
    /// A tool-bar button enabled only while all its logic statements hold. They are checked when
    /// one is added and again by the host whenever the shown panel changes.
    /// </summary>
    public class FenrobexToolButton : Button
    {
        List<LogicStatment> _statments = new List<LogicStatment>();

        public FenrobexToolButton(string Text, string ID, string ToolTip, ImageSource ButtonImage)
        {
            Content = ButtonImage == null ? (object)Text : new Image { Source = ButtonImage };
            this.ToolTip = ToolTip;
            this.ApplyStyle(ID);
        }

        public void AddLogicStatment(LogicStatment Statment)
        {
            _statments.Add(Statment);
            CheckStatments();
        }

        /// <summary>
        /// A statement that fails to compile or throws (e.g. no panel shown yet) counts as false.
        /// </summary>
        public void CheckStatments()
        {
            IsEnabled = _statments.All(z => ScriptInterop.RunLogicMethod(z.BuildClass(""), this));
        }
    }
}
