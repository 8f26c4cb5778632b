using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Belnetor
{
    namespace Framework
    {

        /// <summary>
        /// Starts a WPF application once per user session. The first start creates the application
        /// and hands it to the caller to run; a later start hands its command line to the running
        /// one, which brings its main window to the front and (a client application) opens the links
        /// of that command line, and ends.
        /// </summary>
        public static class SingleInstanceEntryPoint
        {
            public static void Run<TApplication>(string[] args, Action<TApplication> run)
                where TApplication : Application, new()
            {
                // The application's Guid names the instance, so another program gets its own one.
                string name = $"{typeof(TApplication).GUID:N}-{Environment.UserName}";
                using var mutex = new Mutex(true, @"Local\" + name, out bool createdNew);
                if (!createdNew)
                {
                    SignalRunningInstance(name, args);
                    return;
                }

                var application = new TApplication();
                var listener = new Thread(() => Listen(name, application)) { IsBackground = true, Name = "SingleInstanceListener" };
                listener.Start();
                run(application);
            }

            private static void SignalRunningInstance(string name, string[] args)
            {
                try
                {
                    using var pipe = new NamedPipeClientStream(".", name, PipeDirection.Out);
                    pipe.Connect(5000);
                    // One argument a line (a command line argument holds no line break).
                    using var writer = new StreamWriter(pipe);
                    writer.Write(string.Join("\n", args));
                }
                catch (Exception ex) when (ex is TimeoutException or IOException)
                {
                    // The running instance did not answer (it may be closing); this start just ends.
                }
            }

            private static void Listen(string name, Application application)
            {
                while (true)
                {
                    using var pipe = new NamedPipeServerStream(name, PipeDirection.In);
                    pipe.WaitForConnection();
                    string text = new StreamReader(pipe).ReadToEnd();
                    string[] args = text.Length == 0 ? Array.Empty<string>() : text.Split('\n');
                    application.Dispatcher.BeginInvoke(() =>
                    {
                        (application as ZallaRen.WpfClient.Controls.ClientApplication)?.OpenCommandLine(args);
                        var window = application.MainWindow;
                        if (window == null)
                            return;
                        if (window.WindowState == WindowState.Minimized)
                            window.WindowState = WindowState.Normal;
                        window.Activate();
                    });
                }
            }
        }

    }// Framework

}// Belnetor
