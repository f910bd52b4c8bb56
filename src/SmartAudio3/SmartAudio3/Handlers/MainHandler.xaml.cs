/*
 * The main container page: a title bar above a tab control that holds one tab per child handler.
 * AddChild wraps each child in a tab headed by its DisplayName, and Connect shows the feature's
 * HeaderText as the title. Clicks and drags on the title bar raise events that carry the
 * containing window, leaving the actual close, minimize and move to the subscribers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;

namespace SmartAudio3.Handlers
{
    /// <summary>
    /// Interaction logic for MainHandler.lite.xaml: the main container, a title bar over one page per feature.
    /// </summary>
    public partial class MainHandler : Handler, IMainWindow, IApplicationTitleBar
    {
        public MainHandler()
        {
            InitializeComponent();
        }

        public event CloseHandler OnCloseWindow;

        public event MinimizeHandler OnMinimizeWindow;

        public event TitleBarDragHandler OnDragWindow;

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);
            this._title.Text = this.AudioClient != null ? this.AudioClient.HeaderText : null;
            return true;
        }

        /// <summary>
        /// Puts the handler on a page headed by its DisplayName.
        /// </summary>
        protected override void AddChild(object value)
        {
            TabItem page = new TabItem();
            // Every child must implement IHandler or this cast throws. Unlike in the base Handler,
            // children never go into a panel.
            page.Header = ((IHandler)value).DisplayName;
            page.Content = value;
            this._pages.Items.Add(page);
        }

        public void ReInitiailize()
        {
            // Every tab holds an IHandler added through AddChild, so the cast holds. Each page
            // reconnects to its own AudioClient, which reruns Connect to refresh the page from it.
            foreach (TabItem page in this._pages.Items)
            {
                IHandler handler = (IHandler)page.Content;
                handler.Connect(handler.AudioClient);
            }
        }

        public void ReactivateDefaultPage()
        {
            this.SelectPage(0);
        }

        public void SelectPage(int page)
        {
            this._pages.SelectedIndex = page;
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.OnDragWindow != null)
            {
                // Window.GetWindow gives null when the control is not inside a window, so
                // subscribers may receive null.
                this.OnDragWindow(Window.GetWindow(this));
            }
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnMinimizeWindow != null)
            {
                this.OnMinimizeWindow(Window.GetWindow(this));
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnCloseWindow != null)
            {
                this.OnCloseWindow(Window.GetWindow(this));
            }
        }
    }
}
