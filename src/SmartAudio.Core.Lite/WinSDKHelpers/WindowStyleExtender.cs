/*
 * Clips windows to a rounded rectangle with Win32 regions. ExtenderProvider keeps one
 * WindowStyleExtender per Window, so repeated attaches share it. InitializeRgn records the native
 * handle and applies the first region; each later UpdateWindow call rebuilds the region from the
 * window's size in device pixels. Detaching returns the window to its full rectangle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace SmartAudio.Core.WinSDKHelpers
{
    /// <summary>
    /// Keeps one WindowStyleExtender for each window that asks for rounded corners.
    /// </summary>
    public static class ExtenderProvider
    {
        /// <summary>
        /// Keyed by the Window reference; an entry stays until DetatchExtender removes it.
        /// </summary>
        private static readonly Dictionary<Window, WindowStyleExtender> _extenders = new Dictionary<Window, WindowStyleExtender>();

        public static WindowStyleExtender AttachExtender(Window window)
        {
            WindowStyleExtender extender;
            if (!_extenders.TryGetValue(window, out extender))
            {
                extender = new WindowStyleExtender(window);
                _extenders[window] = extender;
            }

            return extender;
        }

        public static void DetatchExtender(Window window)
        {
            WindowStyleExtender extender;
            if (_extenders.TryGetValue(window, out extender))
            {
                extender.DeleteRegion();
                _extenders.Remove(window);
            }
        }
    }

    /// <summary>
    /// Gives a window a rounded-rectangle region of its current size.
    /// </summary>
    public class WindowStyleExtender
    {
        private readonly Window _window;
        private IntPtr _hwnd = IntPtr.Zero;

        public WindowStyleExtender(Window window)
        {
            this._window = window;
        }

        public double CornerRadiusX { get; set; }

        public double CornerRadiusY { get; set; }

        public void InitializeRgn(Window window)
        {
            // Until this runs, _hwnd is zero and UpdateWindow does nothing, so this call must come
            // after the native window exists. The handle comes from the window passed here, while
            // the sizes come from the one given to the constructor.
            this._hwnd = new WindowInteropHelper(window).Handle;
            this.UpdateWindow();
        }

        public void UpdateWindow()
        {
            PresentationSource source = PresentationSource.FromVisual(this._window);
            if (this._hwnd == IntPtr.Zero || source == null)
            {
                return;
            }

            // UpdateLayout makes ActualWidth and ActualHeight current before they are read.
            this._window.UpdateLayout();
            Matrix toDevice = source.CompositionTarget.TransformToDevice;
            int width = (int)Math.Round(this._window.ActualWidth * toDevice.M11);
            int height = (int)Math.Round(this._window.ActualHeight * toDevice.M22);
            // Sizes are in device pixels. A 400 by 300 window at a scale of 1.5 gives 600 by 450
            // and a region of 601 by 451. A corner radius of 8 gives an ellipse 24 pixels across,
            // because the ellipse takes diameters.
            IntPtr region = CreateRoundRectRgn(0, 0, width + 1, height + 1,
                (int)Math.Round(2 * this.CornerRadiusX * toDevice.M11), (int)Math.Round(2 * this.CornerRadiusY * toDevice.M22));
            // On success the system owns the region, so it is deleted here only when SetWindowRgn
            // fails.
            if (SetWindowRgn(this._hwnd, region, true) == 0)
            {
                DeleteObject(region);
            }
        }

        public void DeleteRegion()
        {
            if (this._hwnd != IntPtr.Zero)
            {
                SetWindowRgn(this._hwnd, IntPtr.Zero, true);
            }
        }

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        private static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool redraw);
    }
}
