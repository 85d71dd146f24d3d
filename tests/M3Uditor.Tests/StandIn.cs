using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace M3Uditor.Tests
{
    /// <summary>
    /// Starts the Xtream Codes stand-in of stubs/xtream on a free port, with its sample catalogue.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process _server;

        public StandIn()
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs")))
            {
                root = root.Parent;
            }
            var folder = Path.Combine(root.FullName, "stubs", "xtream");
            _server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(folder, "server.py")}\" 0 \"{Path.Combine(folder, "catalogue.json")}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Url = _server.StandardOutput.ReadLine();
        }

        /// <summary>http://127.0.0.1:PORT</summary>
        public string Url { get; }

        public int Port => new Uri(Url).Port;

        public void Dispose()
        {
            _server.Kill();
            _server.Dispose();
        }

        /// <summary>
        /// Starts a faulty server on a free port: it accepts every account and answers every action
        /// with body. Returns its address, http://127.0.0.1:PORT.
        /// </summary>
        public static string Faulty(string body)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}";
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            // A thread of its own, since it waits for requests for good and the forms' work needs
            // the pool's threads.
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var data = Encoding.UTF8.GetBytes(context.Request.QueryString["action"] == null ? "{\"user_info\":{\"auth\":1}}" : body);
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        /// <summary>How many message boxes ShowDialog has closed; it closes each one as it shows.</summary>
        public static int MessageBoxesClosed { get; private set; }

        /// <summary>The message boxes open on any thread.</summary>
        public static Form[] MessageBoxes()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray();
            }
            catch (InvalidOperationException)
            {
                // Another thread opened or closed a form while they were read.
                return MessageBoxes();
            }
        }

        /// <summary>
        /// Runs the action on the tests' one UI thread, since Mono's WinForms hands the forms'
        /// awaits on to the first thread that made one, and rethrows what it throws.
        /// </summary>
        public static void OnUiThread(Action action)
        {
            if (Thread.CurrentThread == UiThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                UiQueue.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private static readonly BlockingCollection<Action> UiQueue = new BlockingCollection<Action>();

        private static readonly Thread UiThread = StartUiThread();

        private static Thread StartUiThread()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (var action in UiQueue.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Shows the form modally and closes it once done holds, or, without done, waits for it to
        /// end by itself. A form still open after 30 s is disposed. Returns whether it ended in time.
        /// Call it on the UI thread.
        /// </summary>
        public static bool ShowDialog(Form form, Func<bool> done = null)
        {
            var watch = Stopwatch.StartNew();
            var ended = false;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var box in MessageBoxes().Where(f => f.IsHandleCreated))
                    {
                        try
                        {
                            box.BeginInvoke((MethodInvoker)box.Close);
                            MessageBoxesClosed++;
                        }
                        catch (InvalidOperationException)
                        {
                            // It closed on its own thread meanwhile.
                        }
                    }
                    if (done != null && done())
                    {
                        ended = true;
                        form.Close();
                    }
                    else if (watch.Elapsed.TotalSeconds > 30)
                    {
                        timer.Stop();
                        form.Dispose();
                    }
                };
                timer.Start();
                form.ShowDialog();
            }
            return done == null ? watch.Elapsed.TotalSeconds < 30 : ended;
        }
    }
}
