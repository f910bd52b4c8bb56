/*
 * Starts a single instance of the application. Main takes a named mutex; a later launch finds it
 * taken, sends its arguments over a named pipe with the same name and exits. The first instance
 * listens on that pipe on a background thread, reads the config, registers the two handler types
 * and picks the root feature's handler as the main window's container. It then shows or activates
 * the window before running the dispatcher. Each message from a later launch is logged and
 * activates the main window on the UI thread.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Utilities;
using SmartAudio3.Handlers;

namespace SmartAudio3
{
    /// <summary>
    /// The start of SmartAudio3: one instance, which reads its config, registers the handlers and shows the main window.
    /// </summary>
    public class SmartAudioApp : Application
    {
        /// <summary>
        /// The mutex and the pipe share this name, which is how a second launch finds the first.
        /// </summary>
        private const string InstanceName = "Callario.SmartAudio3";

        public ApplicationController ApplicationController { get; private set; }

        public ClientManager ClientManager
        {
            get { return ClientManager.Instance; }
        }

        public CommandLine CmdLine { get; private set; }

        public long EntryTimeInTicks { get; private set; }

        public CxHDAudioFactory AudioFactory { get; private set; }

        public bool IsMainWindowClosed { get; set; }

        [STAThread]
        public static void Main(string[] args)
        {
            long entryTimeInTicks = DateTime.Now.Ticks;
            bool createdNew;
            // The mutex stays held for the whole Run inside this using block; createdNew is false
            // when another process already owns the name.
            using (Mutex instance = new Mutex(true, InstanceName, out createdNew))
            {
                if (!createdNew)
                {
                    SendCommandLine(args);
                    return;
                }

                SmartAudioApp app = new SmartAudioApp();
                app.EntryTimeInTicks = entryTimeInTicks;
                app.CmdLine = new CommandLine(args);
                if (app.Start())
                {
                    app.Run();
                }
            }
        }

        private bool Start()
        {
            try
            {
                // Started before the window exists; a message that arrives this early is queued on
                // the dispatcher and runs once Run starts pumping.
                Thread listener = new Thread(this.ListenForSessions);
                listener.IsBackground = true;
                listener.Start();

                this.ApplicationController = new ApplicationController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartAudio3.xml"));
                this.ClientManager.Configuration = this.ApplicationController.Configuration;
                this.AudioFactory = new CxHDAudioFactory();
                // Registration must come before GetHandler below, which looks up the root feature
                // by these names.
                this.ClientManager.RegisterHandler("MainContainer", new HandlerDescriptor(typeof(MainHandler)));
                this.ClientManager.RegisterHandler("Default", new HandlerDescriptor(typeof(DefaultHandler)));

                MainWindow window = new MainWindow();
                this.ClientManager.Settings = Settings.Load(Path.Combine(window.ApplicationFolder, "Settings.xml"));
                AudioClient root = this.ApplicationController.FeatureEnumerator;
                // The root feature's Handler override, or else its UniqueID, picks the descriptor;
                // an unknown name gives null.
                window.MainContainer = this.ClientManager.GetHandler(root.UniqueID, root.Handler);
                window.Initialize();
                // The IsUSBCDemo flag from the config root shows the window directly; otherwise
                // the OnActivateMainWindow subscribers decide what happens.
                if (this.ClientManager.Configuration.IsUSBCDemo)
                {
                    window.Show();
                }
                else
                {
                    this.ClientManager.ActivateMainWindow();
                }

                return true;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudioApp::Start()", Severity.Error, "Failed to start", ex);
                return false;
            }
        }

        /// <summary>
        /// A second launch hands its command line to the running instance and ends.
        /// </summary>
        private static void SendCommandLine(string[] args)
        {
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", InstanceName, PipeDirection.Out))
                {
                    // Waits up to 5000 ms for the first instance; a timeout throws and is logged
                    // below, and this launch ends either way.
                    pipe.Connect(5000);
                    using (StreamWriter writer = new StreamWriter(pipe))
                    {
                        // Arguments are joined with spaces, so ["/a", "b c"] arrives as "/a b c".
                        // Disposing the writer flushes and closes the pipe, which ends the
                        // reader's ReadToEnd.
                        writer.Write(string.Join(" ", args));
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudioApp::SendCommandLine()", Severity.Error, "Failed to reach the running instance", ex);
            }
        }

        private void ListenForSessions()
        {
            while (true)
            {
                try
                {
                    // Serves one client at a time: after each client the pipe is disposed and the
                    // loop creates a new one, and any error is logged before it waits again.
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(InstanceName, PipeDirection.In))
                    {
                        pipe.WaitForConnection();
                        using (StreamReader reader = new StreamReader(pipe))
                        {
                            // BeginInvoke moves the call onto the UI thread, where window work
                            // must happen.
                            this.Dispatcher.BeginInvoke(new ActivateSessionHandler(this.ActivateSession), reader.ReadToEnd());
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudioApp::ListenForSessions()", Severity.Error, "Failed to take a command line", ex);
                }
            }
        }

        private void ActivateSession(string commandLine)
        {
            SmartAudioLog.Log("SmartAudioApp::ActivateSession()", Severity.Info, "Activated by a second launch: " + commandLine);
            this.ClientManager.ActivateMainWindow();
        }
    }
}
