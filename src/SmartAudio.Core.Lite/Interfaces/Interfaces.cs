/*
 * Declares the contracts between the core and the application: feature pages (IHandler), the main
 * container with its page selection and title bar events, the client manager's handler lookup, and
 * a read-only view of the configuration. The title bar delegates carry the window that the action
 * applies to.
 */
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Interfaces
{
    public delegate void CloseHandler(object window);
    public delegate void MinimizeHandler(object window);
    public delegate void TitleBarDragHandler(object window);
    public delegate void ActivateMainWindowHandler();

    /// <summary>
    /// A page that draws one feature (AudioClient).
    /// </summary>
    public interface IHandler
    {
        int Ordinal { get; set; }
        AudioClient AudioClient { get; set; }
        string DisplayName { get; set; }
        /// <summary>
        /// In the shown handlers, Connect stores the argument as the page's AudioClient, which is
        /// null when the argument is not one, and returns true.
        /// </summary>
        bool Connect(object objectToConnect);
    }

    public interface IActivateControl
    {
        void ActivateHandler(object control);
        void ActivateHandler();
        void SaveActivePage();
        void ShowLastActivePage();
        void ReactivateDefaultPage();
        void SelectPage(int page);
    }

    public interface IApplicationTitleBar
    {
        event CloseHandler OnCloseWindow;
        event MinimizeHandler OnMinimizeWindow;
        event TitleBarDragHandler OnDragWindow;
    }

    /// <summary>
    /// The main container that the main window holds as its content.
    /// </summary>
    public interface IMainWindow
    {
        void ReInitiailize();
        void ReactivateDefaultPage();
        /// <summary>
        /// The page argument is a zero-based index into the container's pages.
        /// </summary>
        void SelectPage(int page);
    }

    public interface IClientModule
    {
        IClientManager ClientManager { get; set; }
    }

    public interface IClientManager
    {
        event ActivateMainWindowHandler OnActivateMainWindow;
        /// <summary>
        /// Returns null when no handler is registered under the chosen name.
        /// </summary>
        HandlerDescriptor GetHandler(string uniqueID, string handler);
    }

    public interface IApplicationController
    {
        string ApplicationName { get; }
        SmartAudioWindowStyle ApplicationWindowStyle { get; }
        double DefaultWindowWidth { get; }
        double DefaultWindowHeight { get; }
        double CornerRadiusX { get; }
        double CornerRadiusY { get; }
        AudioClient FeatureEnumerator { get; }
    }
}
