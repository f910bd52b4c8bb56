namespace SmartAudio.Core
{
    public enum SmartAudioWindowStyle
    {
        Normal,
        IRounded,
        Rounded,
        Solid
    }

    public enum SmartAudioWindowState
    {
        RunningInTray,
        AlwaysRunning
    }

    /// <summary>
    /// The flags of the config file's root element, filled by the ApplicationController.
    /// </summary>
    public class SmartAudioConfiguration
    {
        public bool IsUSBCDemo { get; set; }

        public bool IsTorritixDemo { get; set; }

        public static bool IsHP2016Gui { get; set; }

        public static bool IsHPCMIT2017Gui { get; set; }
    }
}
