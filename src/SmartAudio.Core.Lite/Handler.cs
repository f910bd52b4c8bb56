using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core
{
    /// <summary>
    /// Base of every handler: a control that draws one feature.
    /// </summary>
    public class Handler : UserControl, IHandler
    {
        public int Ordinal { get; set; }

        public AudioClient AudioClient { get; set; }

        public string DisplayName { get; set; }

        public virtual bool Connect(object objectToConnect)
        {
            this.AudioClient = objectToConnect as AudioClient;
            return true;
        }

        /// <summary>
        /// A child handler is added to the handler's content when that is a panel.
        /// </summary>
        protected override void AddChild(object value)
        {
            Panel container = this.Content as Panel;
            if (container != null)
            {
                container.Children.Add((UIElement)value);
                return;
            }

            base.AddChild(value);
        }
    }

    /// <summary>
    /// Describes a handler registered in the ClientManager.
    /// </summary>
    public class HandlerDescriptor
    {
        private readonly Type _handlerType;

        public HandlerDescriptor(Type handlerType)
        {
            this._handlerType = handlerType;
        }

        public object CreateInstance()
        {
            return Activator.CreateInstance(this._handlerType);
        }
    }
}
