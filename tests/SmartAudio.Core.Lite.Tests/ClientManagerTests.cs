/*
 * Tests the ClientManager singleton's handler lookup and its window-activation event. Because
 * Instance is shared, registrations and event subscriptions made here persist for the rest of the
 * process.
 */
using SmartAudio.Core.Client;
using Xunit;

namespace SmartAudio.Core.Lite.Tests
{
    public class ClientManagerTests
    {
        [Fact]
        public void GetHandlerTakesTheOverrideElseTheUniqueID()
        {
            ClientManager manager = ClientManager.Instance;
            // The descriptor types are never instantiated. Assert.Same compares only which
            // descriptor object comes back.
            HandlerDescriptor byId = new HandlerDescriptor(typeof(object));
            HandlerDescriptor byName = new HandlerDescriptor(typeof(string));
            manager.RegisterHandler("TestFeature", byId);
            manager.RegisterHandler("TestHandler", byName);

            Assert.Same(byId, manager.GetHandler("TestFeature", null));
            // A whitespace-only override counts as absent, so lookup falls back to the UniqueID.
            Assert.Same(byId, manager.GetHandler("TestFeature", " "));
            Assert.Same(byName, manager.GetHandler("TestFeature", "TestHandler"));
            // An override that is not registered gives null rather than falling back to the
            // UniqueID.
            Assert.Null(manager.GetHandler("TestFeature", "NoSuchHandler"));
            Assert.Null(manager.GetHandler("NoSuchFeature", null));
        }

        [Fact]
        public void ActivateMainWindowRaisesOnActivateMainWindow()
        {
            int raised = 0;
            // The subscription is never removed, so any later ActivateMainWindow in the same
            // process increments this counter again.
            ClientManager.Instance.OnActivateMainWindow += () => raised++;

            ClientManager.Instance.ActivateMainWindow();

            Assert.Equal(1, raised);
        }
    }
}
