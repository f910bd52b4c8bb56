/*
 * Hosts the application's main window and builds its content from a tree of audio features. The
 * constructor picks the window chrome from the controller's window-style setting and starts the
 * window at zero size; unless the USB-C demo flag is set, it also starts hidden and out of the
 * taskbar. Initialize creates the root content from MainContainer, then walks the feature
 * enumerator and builds handlers recursively through AddFeatureItems. After the window loads,
 * AutoAdjustWindowSize sizes it through AutoWindowSizer and subscribes to system display and
 * preference events, which rescale it later. A normal close either hides the window or shuts the
 * app down, while CloseWindow sets _forceWindowClose to skip both and unhook everything; the
 * IActivateControl methods bring a hidden window back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using System.IO;

using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;

using CxHDAudioAPILib;
using System.Windows.Input;

using System.Windows.Media.Animation;
using Microsoft.Win32;
using SmartAudio.Core;
using SmartAudio.Core.WinSDKHelpers;
using SmartAudio.Core.Utilities;

namespace SmartAudio3
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IActivateControl
    {
        /// <summary>
        /// Region extender, attached only for the IRounded and Rounded styles and null otherwise,
        /// so every region update first checks for null.
        /// </summary>
        WindowStyleExtender _wse = null;

        /// <summary>
        /// Set when an Icon-category preference change is handled while the window is not visible;
        /// UpdateWindowSize clears it.
        /// </summary>
        bool _UserPreferenceChanged = false;
        public bool UserPreferenceChanged
        {
            get { return _UserPreferenceChanged; }
        }

        /// <summary>
        /// Set only by the two-argument constructor; MainWindow_Loaded hooks title-bar events on
        /// the supplied content once, then clears the flag.
        /// </summary>
        bool _exchangeContents = false;
        object _contentToExchange = null;
        /// <summary>
        /// Primary screen size captured at construction; the display-settings handler compares
        /// against it to decide whether to rescale, then stores the new size.
        /// </summary>
        double _primaryScreenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
        double _primaryScreenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
        /// <summary>
        /// Scale last returned by AutoWindowSizer and fed back into each resize, so every
        /// adjustment is relative to the previous one; 1.0 means unscaled.
        /// </summary>
        double _currentScaleResolution = 1.0;
        /// <summary>
        /// Fallback base size, replaced in the constructor by the controller's defaults;
        /// AutoWindowSizer scales from these values.
        /// </summary>
        double DefaultWindowWidth = 1230;
        double DefaultWindowHeight = 768;

        /// <summary>
        /// Please use WindowStyle in app.xaml to change window chrome settings.  
        /// </summary>
        /// 
        public MainWindow()
        {
            // Any failure here is logged and swallowed, so a partly configured window can still be
            // constructed.
            try
            {
                InitializeComponent();
                SmartAudioApp app = System.Windows.Application.Current as SmartAudioApp;
                DefaultWindowWidth = app.ApplicationController.DefaultWindowWidth;
                DefaultWindowHeight = app.ApplicationController.DefaultWindowHeight;

                // The four branches: Normal applies the XAML chrome style; IRounded is borderless
                // and transparent with the region extender; Rounded attaches the extender without
                // transparency; Solid is a borderless layered window with no extender. Any other
                // value keeps the default chrome.
                if (app.ApplicationController.ApplicationWindowStyle == SmartAudioWindowStyle.Normal)
                {
                    this.Background = System.Windows.Media.Brushes.Transparent;
                    this.VerticalAlignment = VerticalAlignment.Center;
                    this.HorizontalAlignment = HorizontalAlignment.Stretch;

                    Style chromeStyle = (Style)this.Resources["WindowsChromeStyle"];
                    this.Style = chromeStyle;
                    SmartAudioLog.Log("MainWindow::MainWindow()", Severity.Info, "Applied Windows Chrome Style");
                }
                else if (app.ApplicationController.ApplicationWindowStyle == SmartAudioWindowStyle.IRounded)
                {
                    // WPF requires WindowStyle.None whenever AllowsTransparency is true, and both
                    // must be set before the window is first shown.
                    AllowsTransparency = true;
                    WindowStyle = WindowStyle.None;
                    this._wse = ExtenderProvider.AttachExtender(this);
                    this._wse.CornerRadiusX = app.ApplicationController.CornerRadiusX;
                    this._wse.CornerRadiusY = app.ApplicationController.CornerRadiusY;
                    this.Background = System.Windows.Media.Brushes.Transparent;
                    SmartAudioLog.Log("MainWindow::MainWindow()", Severity.Info, "Applied Region Windows");
                }
                else if (app.ApplicationController.ApplicationWindowStyle == SmartAudioWindowStyle.Rounded)
                {
                    AllowsTransparency = false;
                    this._wse = ExtenderProvider.AttachExtender(this);
                    this._wse.CornerRadiusX = app.ApplicationController.CornerRadiusX;
                    this._wse.CornerRadiusY = app.ApplicationController.CornerRadiusY;
                    this.Background = System.Windows.Media.Brushes.Transparent;
                    SmartAudioLog.Log("MainWindow::MainWindow()", Severity.Info, "Applied Region Windows");
                }
                else if (app.ApplicationController.ApplicationWindowStyle == SmartAudioWindowStyle.Solid)
                {
                    this.Background = System.Windows.Media.Brushes.Transparent;
                    AllowsTransparency = true;
                    WindowStyle = WindowStyle.None;
                    SmartAudioLog.Log("MainWindow::MainWindow()", Severity.Info, "Applied Layered Windows");
                }


                Title = app.ApplicationController.ApplicationName;

                // The icon path is built from the process's current working directory, not from
                // the executable's folder. The demo flag below can replace this icon.
                Uri u = new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, "SADefaultIcon.ico"), UriKind.RelativeOrAbsolute);
                this.Icon = BitmapFrame.Create(u);

                // These handlers are removed again in CloseWindow. Closing decides between hiding
                // the window and shutting down.
                this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
                this.Closed += new EventHandler(MainWindow_Closed);
                this.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
                // The window stays at zero size until load-time auto-sizing sets its real
                // dimensions.
                this.Width = 0;
                this.Height = 0;

                // Unless the IsUSBCDemo flag is set, the window starts hidden and out of the
                // taskbar; ActivateHandler later makes it visible.
                if (!ClientManager.Instance.Configuration.IsUSBCDemo)
                {
                    this.ShowInTaskbar = false;
                    this.Visibility = System.Windows.Visibility.Hidden;
                }

                // In this demo configuration the icon comes from a pack resource and the title set
                // above is overridden.
                if (ClientManager.Instance.Configuration.IsTorritixDemo)
                {
                    System.Uri demoIcon = new Uri("pack://application:,,,/SATorritix.ico");
                    this.Icon = BitmapFrame.Create(demoIcon);
                    this.Title = "Torritix Audio";
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::MainWindow()", Severity.Error, "Error in MainWindow() ", ex);
            }
        }

        /// <summary>
        /// Runs the default constructor first, then replaces the content directly; because of the
        /// exchange flag, title-bar events for this content are wired in MainWindow_Loaded.
        /// </summary>
        public MainWindow(bool exchangeContents, object newContent)
            : this()
        {
            _exchangeContents = exchangeContents;
            _contentToExchange = newContent;
            this.Content = newContent;
        }

        /// <summary>
        /// Backing field. The setter does work only when the value is true; assigning false only
        /// stores the flag.
        /// </summary>
        bool _autoAdjustWindowSize;
        /// <summary>
        /// This property is to be correctly set before calling Initialize or after creating instance of MainWindow
        /// Set it to true if SmartAudio should manage widows based on device resolution changes event.
        /// </summary>
        public bool AutoAdjustWindowSize
        {
            get
            {
                return this._autoAdjustWindowSize;
            }
            set
            {
                // Each true assignment subscribes to both system events again and resizes twice.
                this._autoAdjustWindowSize = value;
                if (this._autoAdjustWindowSize)
                {
                    // Scale before this adjustment, passed to RegisterApplicationScaling so it can
                    // compare the old scale with the new one.
                    double saveScale = _currentScaleResolution;
                    // Two sizing passes run, first with the final argument false and, after
                    // subscribing, with true. Each pass takes the scale returned by the one
                    // before, so starting from 1.0 the first result becomes the second call's
                    // input.
                    _currentScaleResolution = AutoWindowSizer.AdjustWindowSize(this.Content as UserControl, this, DefaultWindowWidth, DefaultWindowHeight, _currentScaleResolution, false);
                    Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
                    Microsoft.Win32.SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
                    _currentScaleResolution = AutoWindowSizer.AdjustWindowSize(this.Content as UserControl, this, DefaultWindowWidth, DefaultWindowHeight, _currentScaleResolution, true);

                    if (_wse != null)
                    {
                        this._wse.UpdateWindow();
                    }

                    // The final false marks this as routine sizing that is not registered, unlike
                    // the event-driven resizes, which pass true.
                    AutoWindowSizer.RegisterApplicationScaling(saveScale, _currentScaleResolution, false);// Ignore this call from registering, as this is routine call
                }
            }
        }

        /// <summary>
        /// Only Icon-category preference changes trigger a resize; every other category is just
        /// logged.
        /// </summary>
        void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            SmartAudioLog.Log("MainWindow::SystemEvents_UserPreferenceChanged", Severity.Info, "e.Category = " + e.Category);
            if (e.Category == UserPreferenceCategory.Icon)
            {
                // A background thread waits 500 ms and then queues the resize at SystemIdle
                // priority, so it runs after pending UI work without blocking the UI thread. Being
                // a background thread, it does not keep the process alive.
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.CurrentThread.IsBackground = true;
                    System.Threading.Thread.Sleep(500);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
                    new Action(() =>
                    {
                        UpdateWindowSize();
                        // This runs after UpdateWindowSize, which clears the flag, so the flag
                        // stays set only when the resize happened while the window was not
                        // visible.
                        if (this.Visibility != Visibility.Visible)
                        {
                            _UserPreferenceChanged = true;
                        }
                    }));

                });
                thread.Start();
            }
        }

        /// <summary>
        /// Rescales from the current scale, registers the change (true), refreshes the region and
        /// clears the preference flag. It runs whether or not the screen changed.
        /// </summary>
        public void UpdateWindowSize()
        {
            double saveScale = _currentScaleResolution;
            _currentScaleResolution = AutoWindowSizer.AdjustWindowSize(this.Content as UserControl, this, DefaultWindowWidth, DefaultWindowHeight, _currentScaleResolution, true);
            AutoWindowSizer.RegisterApplicationScaling(saveScale, _currentScaleResolution, true);
            if (_wse != null)
            {
                this._wse.UpdateWindow();
            }

            this._UserPreferenceChanged = false;
        }

        /// <summary>
        /// Rescales only when the primary screen size really changed, for example from 1920x1080 to
        /// 2560x1440. A settings change that keeps 1920x1080 skips the scaling but still refreshes
        /// the region below.
        /// </summary>
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SmartAudioLog.Log("MainWindow::SystemEvents_DisplaySettingsChanged", Severity.Info, "");
            double newWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            double newHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
            if (newWidth != _primaryScreenWidth || newHeight != _primaryScreenHeight)
            {
                double saveScale = _currentScaleResolution;
                _currentScaleResolution = AutoWindowSizer.AdjustWindowSize(this.Content as UserControl, this, DefaultWindowWidth, DefaultWindowHeight, _currentScaleResolution, true);
                AutoWindowSizer.RegisterApplicationScaling(saveScale, _currentScaleResolution, true);// Register this call, as this operation does actual resizing of rows.
            }
            // Stored so the next event compares against the current size, whether or not a rescale
            // happened.
            _primaryScreenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            _primaryScreenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

            if (_wse != null)
            {
                this._wse.UpdateWindow();
            }
        }

        /// <summary>
        /// True only while CloseWindow runs, so the Closing and Closed handlers skip hide-to-tray
        /// and shutdown.
        /// </summary>
        public bool _forceWindowClose = false;
        /// <summary>
        /// Tears the window down without ending the app. It removes its own handlers, unsubscribes
        /// from client-manager and system events, releases the content and extender, and then
        /// closes. The flag is set first and reset after Close returns.
        /// </summary>
        public void CloseWindow()
        {
            _forceWindowClose = true;
            this.Loaded -= new RoutedEventHandler(MainWindow_Loaded);
            this.Closed -= new EventHandler(MainWindow_Closed);
            this.Closing -= new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
            ((SmartAudioApp)System.Windows.Application.Current).ClientManager.OnActivateMainWindow -= new ActivateMainWindowHandler(clientManager_OnActivateMainWindow);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            ReleaseOldContent();
            this.Content = null;
            ExtenderProvider.DetatchExtender(this);
            Close();
            _forceWindowClose = false;
        }

        /// <summary>
        /// On a normal close, settings are saved and the window is marked closed. The tray setting
        /// is checked before the command-line always-run option; either one hides the window and
        /// cancels the close. Otherwise the whole application shuts down.
        /// </summary>
        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            if (!_forceWindowClose)
            {
                SmartAudioApp app = System.Windows.Application.Current as SmartAudioApp;
                app.ClientManager.Settings.Save();
                app.IsMainWindowClosed = true;
                //for some settings like popup menu etc, runling in background is must
                if (app.ClientManager.Settings.RunInSystemTray)
                {
                    // Hiding and minimizing together; ActivateHandler undoes both and restores the
                    // window.
                    this.Visibility = System.Windows.Visibility.Hidden;
                    this.WindowState = System.Windows.WindowState.Minimized;
                    e.Cancel = true;
                    app.ClientManager.WindowState = SmartAudioWindowState.RunningInTray;
                }
                else if (app.CmdLine.ShouldAlwaysRun)
                {
                    this.Visibility = System.Windows.Visibility.Hidden;
                    this.WindowState = System.Windows.WindowState.Minimized;
                    e.Cancel = true;
                    app.ClientManager.WindowState = SmartAudioWindowState.AlwaysRunning;
                }
                else
                {
                    System.Windows.Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Depth-first search that checks each child before descending into it. If the first child
        /// is not T but its grandchild is, the grandchild is returned before the second child is
        /// checked. Returns null for a null root or when nothing matches.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // The `is T` test is already false for null, so the null check adds no extra
                    // condition.
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    T childItem = FindVisualChild<T>(child);
                    if (childItem != null) return childItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Reached only when Closing did not cancel. The app shuts down unless the close is forced,
        /// and the extender region is deleted in both cases.
        /// </summary>
        void MainWindow_Closed(object sender, EventArgs e)
        {
            if (!_forceWindowClose)
            {
                System.Windows.Application.Current.Shutdown();
            }

            if (_wse != null)
            {
                _wse.DeleteRegion();
            }
        }

        /// <summary>
        /// Only defers to the base implementation.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Descriptor for the root content; it must be set before the parameterless Initialize,
        /// which calls CreateInstance on it.
        /// </summary>
        public HandlerDescriptor MainContainer
        {
            get;
            set;
        }

        /// <summary>
        /// On load: clears the closed flag, logs the time since app entry, turns on auto-sizing if
        /// no client did, hooks title-bar events for exchanged content, brings the window forward
        /// and applies blur in certain GUI configurations. Failures are logged.
        /// </summary>
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SmartAudioApp app = System.Windows.Application.Current as SmartAudioApp;
                app.IsMainWindowClosed = false;
                #region log initialization time
                {
                    // Ticks are 100 ns units, so a difference of 25,000,000 ticks is logged as
                    // 2500 msec.
                    long tickDifference = DateTime.Now.Ticks - app.EntryTimeInTicks;   //find the ticks between the time 
                    TimeSpan ts = new TimeSpan(tickDifference);
                    SmartAudioLog.Log("MainWindow::MainWindow_Loaded()", Severity.Info, "Time to initialize app " + ((long)ts.TotalMilliseconds).ToString() + " msec");
                }
                #endregion

                if (!AutoAdjustWindowSize)
                {
                    // Skipped when a client already enabled auto-sizing, so this path does not add
                    // a second set of event subscriptions.
                    AutoAdjustWindowSize = true;// It should be called automatically, in case clients use default settings
                }

                if (_exchangeContents)
                {
                    IApplicationTitleBar windowTtitleBar = this.Content as IApplicationTitleBar;
                    if (windowTtitleBar != null)
                    {
                        windowTtitleBar.OnCloseWindow += new CloseHandler(container_OnCloseWindow);
                        windowTtitleBar.OnMinimizeWindow += new MinimizeHandler(container_OnMinimizeWindow);
                        windowTtitleBar.OnDragWindow += new TitleBarDragHandler(container_OnDragWindow);
                    }
                    _exchangeContents = false;
                }

                // Setting Topmost on and then off brings the window to the front without leaving
                // it always on top.
                this.Topmost = true;
                this.Topmost = false;

                // Under either of these two GUI configuration flags, the window becomes slightly
                // translucent and blur is applied to the application's main window.
                if (SmartAudioConfiguration.IsHP2016Gui || SmartAudioConfiguration.IsHPCMIT2017Gui)
                {
                    this.Opacity = 0.94;
                    Fader fader = new Fader();
                    fader.EnableBlur(app.MainWindow);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::MainWindow_Loaded()", Severity.Error, "Failed with error " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Creates the root content, connects it to the feature enumerator, then fills it through
        /// the two-argument overload and logs how long that took. Returns true on every path,
        /// including after a logged exception.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                SmartAudioApp app = System.Windows.Application.Current as SmartAudioApp;

                this.Content = this.MainContainer.CreateInstance();
                if (this.Content != null)
                {
                    (this.Content as Handler).Connect(app.ApplicationController.FeatureEnumerator);
                }

                long startTicks = DateTime.Now.Ticks;
                this.Initialize(app.ApplicationController, app.AudioFactory);
                // TotalSeconds is fractional, so a difference of 15,000,000 ticks is logged as 1.5
                // seconds.
                TimeSpan initClientTime = new TimeSpan(DateTime.Now.Ticks - startTicks);
                string logMessage = "Time took to initialize MainWindow " + initClientTime.TotalSeconds.ToString() + " seconds";
                SmartAudioLog.Log("MainWindow::MainWindow_Loaded()", Severity.Info, logMessage);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::Initialize()", Severity.Error, "Failed with error " + ex.Message, ex);
            }
            return true;
        }

        /// <summary>
        /// Walks the top-level features. Each IClientModule gets the client manager, and each root
        /// item gets a handler from AddFeatureItems. That handler gets a 1-based ordinal, is linked
        /// both ways with its feature through Tag and AudioClient, is named from HeaderText and is
        /// added to the content through IAddChild. Returns true on every path.
        /// </summary>
        public bool Initialize(IApplicationController applicationController, CxHDAudioAPILib.CxHDAudioFactory hdAudioFactory)
        {

            try
            {
                SmartAudioApp app = System.Windows.Application.Current as SmartAudioApp;

                IAddChild parent = this.Content as IAddChild;
                IHandler child = this.Content as IHandler;
                IApplicationTitleBar windowTtitleBar = this.Content as IApplicationTitleBar;
                if (windowTtitleBar != null)
                {
                    windowTtitleBar.OnCloseWindow += new CloseHandler(container_OnCloseWindow);
                    windowTtitleBar.OnMinimizeWindow += new MinimizeHandler(container_OnMinimizeWindow);

                    windowTtitleBar.OnDragWindow += new TitleBarDragHandler(container_OnDragWindow);
                }
                // The index advances before any check, so ordinals follow position in the full
                // enumeration: if the 2nd entry is not a root item and the 3rd is, the 3rd gets
                // ordinal 3.
                int index = 0;
                foreach (AudioClient feature in applicationController.FeatureEnumerator.ChildItemObjects)
                {
                    // Each feature has its own try, so a failing feature is logged by UniqueID and
                    // the remaining features still load.
                    try
                    {
                        ++index;//for ordering
                        IClientModule clientFound = feature as IClientModule;
                        if (clientFound != null)
                        {
                            clientFound.ClientManager = app.ClientManager;
                        }

                        if (feature.IsRootItem)
                        {
                            child = AddFeatureItems(feature, app.ClientManager);
                            if (child != null)
                            {
                                child.Ordinal = index;
                                child.AudioClient = feature;
                                feature.Tag = child;
                                child.DisplayName = feature.HeaderText;
                                parent.AddChild(child);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("MainWindow::Initialize()", Severity.Error, "Failed to add feature for " + feature.UniqueID, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::Initialize()", Severity.Error, "Failed with error " + ex.Message, ex);
            }

            return true;
        }

        /// <summary>
        /// Unhooks the title-bar events from the current content before dropping it, so the old
        /// content no longer calls back into this window.
        /// </summary>
        public void ReleaseOldContent()
        {
            IApplicationTitleBar windowTtitleBar = this.Content as IApplicationTitleBar;
            if (windowTtitleBar != null)
            {
                windowTtitleBar.OnCloseWindow -= new CloseHandler(container_OnCloseWindow);
                windowTtitleBar.OnMinimizeWindow -= new MinimizeHandler(container_OnMinimizeWindow);

                windowTtitleBar.OnDragWindow -= new TitleBarDragHandler(container_OnDragWindow);
            }

            this.Content = null;
        }


        /// <summary>
        /// DragMove throws InvalidOperationException unless the left mouse button is down; any
        /// exception here is swallowed.
        /// </summary>
        void container_OnDragWindow(object window)
        {
            try
            {
                this.DragMove();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Makes this the application's main window, minimizes it and shows it in the taskbar so it
        /// can be restored from there.
        /// </summary>
        void container_OnMinimizeWindow(object window)
        {
            System.Windows.Application.Current.MainWindow = this;
            this.WindowState = System.Windows.WindowState.Minimized;
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// Per-user local application-data subfolder, created on first access if missing. Returns
        /// null only when the system reports an empty local application-data path.
        /// </summary>
        public string ApplicationFolder
        {
            get
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (folder.Length != 0)
                {
                    folder = System.IO.Path.Combine(folder, @"Callario\SmartAudio3");
                    if (System.IO.Directory.Exists(folder) == false)
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }

                    return folder;
                }

                return null;
            }
        }

        void container_OnCloseWindow(object window)
        {
            this.Close();
        }

        /// <summary>
        /// Builds the handler for a feature and, recursively, for its children. A leaf feature
        /// connects only when it is a root item. A handler that cannot hold children is returned
        /// without them. Otherwise each child gets a handler, either built recursively for its own
        /// subtree or looked up from the client manager for a leaf; it is added only when Connect
        /// succeeds and IsChild is set.
        /// </summary>
        IHandler AddFeatureItems(AudioClient feature, IClientManager clientManager)
        {
            IHandler handler = null;
            IAddChild parent = null;

            try
            {
                // A subscription is added on every call, including each recursive call for a
                // feature with children.
                clientManager.OnActivateMainWindow += new ActivateMainWindowHandler(clientManager_OnActivateMainWindow);
                HandlerDescriptor xamlResource = clientManager.GetHandler(feature.UniqueID, feature.Handler);

                if (xamlResource != null)
                {
                    handler = xamlResource.CreateInstance() as IHandler;
                }

                // Leaf case: a non-root leaf is never connected here, so it returns null. A root
                // leaf returns its handler only when Connect returns true.
                if (feature.ChildItemObjects.Count == 0)
                {
                    bool attached = false;
                    feature.Tag = handler;
                    handler.AudioClient = feature;
                    if (feature.IsRootItem)
                    {
                        attached = handler.Connect(feature);
                    }
                    return attached ? handler : null;
                }

                parent = handler as IAddChild;
                if (parent == null)
                {
                    return handler;
                }

                int index = 0;
                foreach (AudioClient currentFeature in feature.ChildItemObjects)
                {
                    try
                    {
                        // Null entries still advance the index, so each child's ordinal matches
                        // its position in the list.
                        ++index;//for ordering
                        if (currentFeature == null)
                        {
                            continue;
                        }

                        IClientModule clientFound = currentFeature as IClientModule;
                        if (clientFound != null)
                        {
                            clientFound.ClientManager = clientManager;
                        }
                        if (currentFeature.ChildItemObjects.Count > 0)
                        {
                            // For a subtree, the recursive result gets its ordinal and its links
                            // to the feature before Connect, and it is added to the parent only
                            // after Connect succeeds.
                            IHandler child = AddFeatureItems(currentFeature, clientManager);
                            child.Ordinal = index;
                            currentFeature.Tag = child;
                            child.AudioClient = currentFeature;
                            if (child.Connect(currentFeature))
                            {
                                if (currentFeature.IsChild)
                                {
                                    parent.AddChild(child);
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // A leaf child gets its own handler from the client manager; when
                                // the lookup fails, this is logged and the child is not created.
                                xamlResource = clientManager.GetHandler(currentFeature.UniqueID, currentFeature.Handler);

                                if (xamlResource == null)
                                {
                                    SmartAudioLog.Log("MainWindow::AddFeatureItems()", Severity.Error, "Failed to find Handler for - " + currentFeature.UniqueID +
                                       (currentFeature.Handler != null && currentFeature.Handler.Trim().Length == 0 ? " overriden Handler " + currentFeature.Handler : ""));
                                }

                                if (xamlResource != null)
                                {
                                    Handler child = xamlResource.CreateInstance() as Handler;
                                    if (child != null)
                                    {
                                        bool attached = child.Connect(currentFeature);
                                        if (attached)
                                        {
                                            if (currentFeature.IsChild)
                                            {
                                                parent.AddChild(child);
                                            }
                                        }
                                    }
                                    // The Tag and AudioClient links are set whether or not Connect
                                    // succeeded.
                                    currentFeature.Tag = child;
                                    child.AudioClient = currentFeature;
                                }
                            }
                            catch (Exception ex)
                            {
                                SmartAudioLog.Log("MainWindow::AddFeatureItems()", Severity.Error, "Failed to create Handler for - " + currentFeature.UniqueID +
                                   (currentFeature.Handler != null && currentFeature.Handler.Trim().Length == 0 ? " overriden Handler " + currentFeature.Handler : ""), ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("MainWindow::AddFeatureItems()", Severity.Error, "Failed to add feature " + currentFeature.UniqueID, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::AddFeatureItems()", Severity.Error, "Failed to add feature", ex);
            }

            return handler;
        }

        /// <summary>
        /// Raised by the client manager; forwards to the explicit ActivateHandler with this window
        /// as the argument.
        /// </summary>
        void clientManager_OnActivateMainWindow()
        {
            IActivateControl activate = this as IActivateControl;
            if (activate != null)
            {
                activate.ActivateHandler(this);
            }
        }

        /// <summary>
        /// Lets the window be dragged by its body; unlike the title-bar drag handler, this call is
        /// not wrapped in a try.
        /// </summary>
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #region IActivateControl Members

        /// <summary>
        /// Intentionally empty; nothing is saved.
        /// </summary>
        public void SaveActivePage()
        {
        }
        /// <summary>
        /// Does nothing unless the content implements IMainWindow. Otherwise it reinitializes the
        /// content and activates the window, logging any failure.
        /// </summary>
        public void ShowLastActivePage()
        {
            try
            {
                IMainWindow mainWindowContent = this.Content as IMainWindow;
                if (mainWindowContent != null)
                {
                    mainWindowContent.ReInitiailize();
                    this.Activate();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::ShowLastActivePage()", Severity.Error, "ReInitialization Failed", ex);
            }
        }

        public void ReactivateDefaultPage()
        {
            try
            {
                IMainWindow mainWindowContent = this.Content as IMainWindow;
                if (mainWindowContent != null)
                {
                    mainWindowContent.ReactivateDefaultPage();
                    this.Activate();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::ReactivateDefaultPage()", Severity.Error, "ReactivateDefaultPage Failed", ex);
            }

        }
        /// <summary>
        /// Reinitializes the content before selecting the page. There is no try here, so exceptions
        /// reach the caller.
        /// </summary>
        public void SelectPage(int page)
        {
            IMainWindow mainWindowContent = this.Content as IMainWindow;
            if (mainWindowContent != null)
            {
                mainWindowContent.ReInitiailize();
                mainWindowContent.SelectPage(page);
            }
        }

        /// <summary>
        /// ActivateHandler for SmartAudio App.
        /// </summary>
        /// <param name="control">It can be a string. [It can be different color and will be activated by a specific string value]</param>
        void IActivateControl.ActivateHandler(object control)
        {
            // Topmost is set first and cleared on both paths. Any state other than Normal,
            // including Maximized, or a hidden window takes the restore path: show, restore, go
            // back to the taskbar and reset to the default page.
            this.Topmost = true;
            if (WindowState != System.Windows.WindowState.Normal
                || this.Visibility == System.Windows.Visibility.Hidden)
            {
                this.Visibility = System.Windows.Visibility.Visible;
                RestoreWindowWorkaround.InvokeRestoreWindowWorkaround(this);
                this.WindowState = System.Windows.WindowState.Normal;
                this.ShowInTaskbar = true;
                this.Activate();
                this.Topmost = false;

                //this is to avoid window flickering and show background color then content
                this.Show();

                // Each restore selects the default page rather than the last active one.
                this.ReactivateDefaultPage();
            }
            this.Topmost = false;
        }
        /// <summary>
        /// The parameterless form delegates to the object overload, passing this window.
        /// </summary>
        void IActivateControl.ActivateHandler()
        {
            IActivateControl activate = this as IActivateControl;
            if (activate != null)
            {
                activate.ActivateHandler(this);
            }
        }

        #endregion

        /// <summary>
        /// The window handle exists at SourceInitialized, so the extender can set up its region
        /// here.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            if (_wse != null)
            {
                _wse.InitializeRgn(this);
            }
        }

        /// <summary>
        /// The region is refreshed when the window returns to Normal, and every state change is
        /// broadcast through the mediator with the new state.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Normal && _wse != null)
            {
                _wse.UpdateWindow();
            }

            ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.WindowStateChanged, WindowState);
        }

        /// <summary>
        /// Broadcasts the new visibility value through the mediator whenever it changes.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.WindowIsShown, e.NewValue);
        }
    }
}
