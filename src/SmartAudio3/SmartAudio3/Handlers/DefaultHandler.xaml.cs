/*
 * Shows a DefaultClient's message as large text. Connect always runs the base connect first; only
 * when the object is a DefaultClient does it set the font size to 24 and copy the client's Message
 * into the text block.
 */
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Core.Client;

namespace SmartAudio3.Handlers
{
    /// <summary>
    /// Interaction logic for DefaultHandler.lite.xaml
    /// </summary>
    public partial class DefaultHandler : Handler
    {
        private DefaultClient _defaultClient;

        public DefaultHandler()
        {
            InitializeComponent();
        }
        
        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);

            // The field is reassigned on every call, so connecting any other object, or null,
            // clears an earlier client and returns false without changing the font or text.
            this._defaultClient = objectToConnect as DefaultClient;
            if (null == this._defaultClient)
            {
                return false;
            }

            this.FontSize = 24;
            this._textBlock.Text = this._defaultClient.Message;
            return true;
        }
    }
}
