using System;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using GarmeVia;



namespace GarmeVia
{
    public interface LogicalElement
    {
        bool Evaluate();
        object elem { get; set; }
    }
    public interface LogicalClass
    {
        bool TestStatment(LogicStatment statment);
    }
    public enum StorageType
    {
        /// <summary>
        /// Later members count up from zero, so NULL is 4.
        /// </summary>
        SystemVar = 0,
        UserVar,
        DynamicVar,
        StatusVar,
        NULL
    };
    public delegate void NoArgDelegate();
    public delegate void StringSelectionHandler(object sender, string e);
    public delegate void StyleCalledHandlrer(object sender, ElementInfo e);
    /// <summary>
    /// Each member is a separate bit, so modifiers combine with bitwise OR; Ctrl | Shift gives 6.
    /// </summary>
    [Flags]
    public enum KeyModifier
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        Win = 8,
        /// <summary>
        /// 0x4000 lies above the four modifier bits, so it can be OR-ed with them without overlap.
        /// </summary>
        NoRepeat = 0x4000
    }
}
