using System.Collections.Generic;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// A feature of the application, drawn by the handler registered under its UniqueID or Handler.
    /// </summary>
    public class AudioClient
    {
        private readonly List<AudioClient> _childItemObjects = new List<AudioClient>();

        public string UniqueID { get; set; }

        public string HeaderText { get; set; }

        /// <summary>
        /// The name of a handler that overrides the one registered under the UniqueID.
        /// </summary>
        public string Handler { get; set; }

        public bool IsRootItem { get; set; }

        public bool IsChild { get; set; }

        public object Tag { get; set; }

        public List<AudioClient> ChildItemObjects
        {
            get { return this._childItemObjects; }
        }
    }

    public class DefaultClient : AudioClient, IClientModule
    {
        public string Message { get; set; }

        public IClientManager ClientManager { get; set; }
    }
}
