/*
 * Declares delegate signatures for notifications across the application: command-line session
 * activation, jack assignment, type, plug status and selection, speaker configuration, session
 * switching, skin changes, taskbar creation and shutdown. Each takes no argument or a single
 * value. The last three are internal to the assembly and carry a session-switch option, a power
 * state or session-switch arguments.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio3
{
    #region SmartAudio3.CLI

    public delegate void ActivateSessionHandler(string commandLine);
    #endregion SmartAudio3.CLI

    #region SmartAudio3

    public delegate void OnJackAssignmentChanged(int jack);
    public delegate void UpdateJackTypeHandler(CxIOJackType jackType);
    public delegate void ChangeJackStatus(CxJackPluginStatus pluginStatus);
    public delegate void ChangeSpeakerConfigHandler(CxSpeakerConfigType config);
    public delegate void ShowNextJack();
    public delegate void JackSelectionChangedHandler(int selectedJack);
    public delegate void OnSessionSwitch();
    public delegate void OnNewSkinApplied();
    public delegate void OnRenumerated();
    public delegate void OnTaskbarCreated();
    public delegate void ShutdownApplication();
    #endregion SmartAudio3

    internal delegate void OnSessionSwitchStateChangedHandler(CxSessionSwitchOption sessionSwitchOption);
    internal delegate void PowerManagementStateChangedHandler(CxPowerManagementState newPowerState);
    internal delegate void SessionEventHandler(SessionSwitchEventArgs args);
}
