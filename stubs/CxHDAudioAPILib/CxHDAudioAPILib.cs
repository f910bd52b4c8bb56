// Stand-in for the Conexant HD Audio driver's API (CxHDAudioAPILib), a device that is not rebuilt here.
// It holds only the names that SmartAudio3 uses, so that the program builds and starts without the driver.
namespace CxHDAudioAPILib
{
    public class CxHDAudioFactory
    {
    }

    public enum CxIOJackType
    {
    }

    public enum CxJackPluginStatus
    {
    }

    public enum CxSpeakerConfigType
    {
    }

    public enum CxSessionSwitchOption
    {
    }

    public enum CxPowerManagementState
    {
    }
}
