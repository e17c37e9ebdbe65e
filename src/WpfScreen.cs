using System.Windows;
using System.Windows.Interop;

namespace MuxCalc
{
    /// <summary>
    /// The screen that holds a WPF window, read through System.Windows.Forms.Screen.
    /// </summary>
    public class WpfScreen
    {
        private readonly System.Windows.Forms.Screen screen;

        private WpfScreen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
        }

        public static WpfScreen GetScreenFrom(Window window)
        {
            return new WpfScreen(System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle));
        }

        /// <summary>
        /// The screen's bounds in device pixels.
        /// </summary>
        public Rect DeviceBounds
        {
            get { return new Rect(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, screen.Bounds.Height); }
        }
    }
}
