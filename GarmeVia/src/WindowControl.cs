using System;
using System.Windows;
using System.Windows.Controls;

namespace GarmeVia
{
    public enum WindowPosition
    {
        /// <summary>Centered on the program's window.</summary>
        Center,
        WindowPositionScreenCenter
    }

    public class WindowControlInfo
    {
        public WindowControlInfo(double Width, double Height)
        {
            this.Width = Width;
            this.Height = Height;
        }

        public double Width { get; }
        public double Height { get; }
        public WindowPosition DefaultPosition { get; set; }
        public string WindowTitle { get; set; }
        /// <summary>
        /// Kept for the callers; the window is owned by the program's window, so it stays above it
        /// whatever the value.
        /// </summary>
        public int ZIndex { get; set; }
    }

    /// <summary>
    /// A control shown in its own window, owned by the program's window (AddNewUserControl).
    /// </summary>
    public class WindowControl
    {
        Window _window;

        public WindowControl(UserControl Control, WindowControlInfo Info, Window Owner)
        {
            _window = new Window
            {
                Content = Control,
                Width = Info.Width,
                Height = Info.Height,
                Title = Info.WindowTitle ?? "",
                Owner = Owner,
                WindowStartupLocation = Info.DefaultPosition == WindowPosition.Center ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };
            _window.Closed += (s, e) => OnClosed(this, e);
            _window.Show();
        }

        public void Close()
        {
            _window.Close();
        }

        public event EventHandler OnClosed = delegate { };
    }
}
