/*
 * A process-wide singleton that holds the handler registry, the Mediator, the settings and the
 * window state. Handlers are registered by name and looked up by a feature's Handler override or
 * its UniqueID. ActivateMainWindow only raises an event, so the subscribers do the actual
 * activation.
 */
using System.Collections.Generic;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Holds the handler registry and the application's shared state.
    /// </summary>
    public class ClientManager : IClientManager
    {
        private static readonly ClientManager _instance = new ClientManager();
        private readonly Dictionary<string, HandlerDescriptor> _handlers = new Dictionary<string, HandlerDescriptor>();
        private readonly Mediator _mediator = new Mediator();

        private ClientManager()
        {
        }

        public event ActivateMainWindowHandler OnActivateMainWindow;

        public static ClientManager Instance
        {
            get { return _instance; }
        }

        public SmartAudioConfiguration Configuration { get; set; }

        public Mediator Mediator
        {
            get { return this._mediator; }
        }

        public Settings Settings { get; set; }

        public SmartAudioWindowState WindowState { get; set; }

        public void RegisterHandler(string name, HandlerDescriptor descriptor)
        {
            // The indexer replaces an earlier descriptor with the same name instead of throwing.
            this._handlers[name] = descriptor;
        }

        /// <summary>
        /// The handler registered under the feature's Handler override when it has one, else under its UniqueID.
        /// </summary>
        public HandlerDescriptor GetHandler(string uniqueID, string handler)
        {
            // Whitespace counts as no override, so GetHandler("MainContainer", " ") looks up
            // "MainContainer".
            string name = string.IsNullOrWhiteSpace(handler) ? uniqueID : handler;
            HandlerDescriptor descriptor;
            // The null check keeps TryGetValue from throwing when both names are null; that case
            // returns null, just as an unknown name does.
            if (name != null && this._handlers.TryGetValue(name, out descriptor))
            {
                return descriptor;
            }

            return null;
        }

        public void ActivateMainWindow()
        {
            // Copying the delegate first means a subscriber removed between the check and the call
            // cannot cause a call through null.
            ActivateMainWindowHandler handler = this.OnActivateMainWindow;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
