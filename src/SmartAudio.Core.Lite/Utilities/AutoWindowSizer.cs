using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SmartAudio.Core.Utilities
{
    /// <summary>
    /// Fits the window's default size into the screen's work area.
    /// </summary>
    public static class AutoWindowSizer
    {
        private static double _applicationScale = 1.0;

        /// <summary>
        /// Sizes and centres the window to its default size times the scale that fits it into the work area
        /// (at most 1), scales the content by it when asked, and returns that scale.
        /// </summary>
        public static double AdjustWindowSize(UserControl content, Window window, double defaultWidth, double defaultHeight, double currentScale, bool scaleContent)
        {
            Rect workArea = SystemParameters.WorkArea;
            double scale = Math.Min(1.0, Math.Min(workArea.Width / defaultWidth, workArea.Height / defaultHeight));
            window.Width = defaultWidth * scale;
            window.Height = defaultHeight * scale;
            window.Left = workArea.Left + (workArea.Width - window.Width) / 2;
            window.Top = workArea.Top + (workArea.Height - window.Height) / 2;
            if (scaleContent && content != null)
            {
                content.LayoutTransform = new ScaleTransform(scale, scale);
            }

            return scale;
        }

        public static void RegisterApplicationScaling(double oldScale, double newScale, bool register)
        {
            if (register)
            {
                _applicationScale = newScale;
                SmartAudioLog.Log("AutoWindowSizer::RegisterApplicationScaling()", Severity.Info, "Application scale changed from " + oldScale + " to " + _applicationScale);
            }
        }
    }
}
