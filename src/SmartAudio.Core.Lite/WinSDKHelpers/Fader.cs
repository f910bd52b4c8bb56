/*
 * Blurs what shows through behind a window, and keeps two small window helpers. EnableBlur copies
 * an accent policy into unmanaged memory, points a composition-attribute record at it, and passes
 * that record with the window's handle to SetWindowCompositionAttribute in user32.
 * RestoreWindowWorkaround forces a layout and render pass on a window. SessionSwitchEventArgs
 * carries no data.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace SmartAudio.Core.WinSDKHelpers
{
    /// <summary>
    /// Blurs what stands behind a window.
    /// </summary>
    public class Fader
    {
        private const int WCA_ACCENT_POLICY = 19;
        private const int ACCENT_ENABLE_BLURBEHIND = 3;

        public void EnableBlur(Window window)
        {
            AccentPolicy accent = new AccentPolicy();
            accent.AccentState = ACCENT_ENABLE_BLURBEHIND;
            // Sequential layout of four ints makes this 16 bytes, which is passed as SizeOfData so
            // the native side knows how much to read at Data.
            int size = Marshal.SizeOf(accent);
            IntPtr accentPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(accent, accentPtr, false);
                WindowCompositionAttributeData data = new WindowCompositionAttributeData();
                data.Attribute = WCA_ACCENT_POLICY;
                data.Data = accentPtr;
                data.SizeOfData = size;
                // The handle exists only once the window's native window has been created, so
                // EnableBlur needs to run after that.
                SetWindowCompositionAttribute(new WindowInteropHelper(window).Handle, ref data);
            }
            finally
            {
                // The finally block frees the buffer even when the native call throws. It runs
                // only after the call returns, so the pointer stays valid while the call uses it.
                Marshal.FreeHGlobal(accentPtr);
            }
        }

        /// <summary>
        /// Field order and types must match the native layout. Sequential layout keeps the declared
        /// order, and AccentFlags, GradientColor and AnimationId stay zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct AccentPolicy
        {
            public int AccentState;
            public int AccentFlags;
            public int GradientColor;
            public int AnimationId;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WindowCompositionAttributeData
        {
            public int Attribute;
            public IntPtr Data;
            public int SizeOfData;
        }

        [DllImport("user32.dll")]
        private static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);
    }

    public static class RestoreWindowWorkaround
    {
        /// <summary>
        /// Makes a window that was hidden or minimised lay out and redraw its content before it is restored.
        /// </summary>
        public static void InvokeRestoreWindowWorkaround(Window window)
        {
            window.InvalidateMeasure();
            window.InvalidateVisual();
            // UpdateLayout runs the measure and arrange passes that the two invalidations queued,
            // synchronously.
            window.UpdateLayout();
            // The empty delegate is invoked at Render priority, so the call waits until the
            // dispatcher reaches it, letting queued work of that priority or higher run first.
            window.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }
    }

    public class SessionSwitchEventArgs : EventArgs
    {
    }
}
