using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Misc;
using MainNamespace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlertNurses.Tests
{
    /// <summary>
    /// The test plays the core: it listens on the module's core port, runs AlertNursesMainForm on a
    /// thread of its own and talks lines with it.
    /// </summary>
    public sealed class ModuleUnderTest : IDisposable
    {
        public const string Type = "ALERT_NURSES";
        public static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlertNurses.LOG");

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 2196);
        private readonly Thread _ui;
        private TcpClient _core;
        private StreamWriter _writer;
        private BlockingCollection<string> _lines;

        public AlertNursesMainForm Form { get; private set; }

        public ModuleUnderTest()
        {
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();

            ManualResetEvent shown = new ManualResetEvent(false);
            _ui = new Thread(() =>
            {
                Form = new AlertNursesMainForm();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            Assert.True(shown.WaitOne(30000), "window not shown");
            Accept();
        }

        /// <summary>
        /// Takes the module's next connection to the core, within the given time.
        /// </summary>
        public void Accept(int timeout = 10000)
        {
            IAsyncResult accepting = _listener.BeginAcceptTcpClient(null, null);
            Assert.True(accepting.AsyncWaitHandle.WaitOne(timeout), "module did not connect");
            _core = _listener.EndAcceptTcpClient(accepting);
            _writer = new StreamWriter(_core.GetStream(), new UTF8Encoding(false));
            BlockingCollection<string> lines = _lines = new BlockingCollection<string>();
            StreamReader reader = new StreamReader(_core.GetStream(), Encoding.UTF8);
            new Thread(() =>
            {
                try { string line; while ((line = reader.ReadLine()) != null) lines.Add(line); }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The module closed the link and every line it sent is taken.
        /// </summary>
        public bool LinkClosed { get { return _lines.IsCompleted; } }

        public void Drop()
        {
            _core.Close();
        }

        public void Send(string line)
        {
            _writer.Write(line + "\r\n");
            _writer.Flush();
        }

        /// <summary>
        /// The next line from the module of that client and action, skipping others; null when none
        /// comes in time or the module closed the link.
        /// </summary>
        public Msg WaitMsg(string id, string action, int timeout = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            string line;
            while (_lines.TryTake(out line, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                Msg msg = Msg.Parse(line);
                if (msg.SourceId == id && msg.Action == action) return msg;
            }
            return null;
        }

        /// <summary>
        /// True once the log file holds the text, within the given time.
        /// </summary>
        public static bool LogHolds(string text, int timeout = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            do
            {
                using (FileStream file = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    if (new StreamReader(file).ReadToEnd().Contains(text)) return true;
                Thread.Sleep(100);
            }
            while (DateTime.Now < end);
            return false;
        }

        /// <summary>
        /// Base64 of a ModuleSetting XML for the named port.
        /// </summary>
        public static string Setting(string comName)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(
                "<ModuleSetting><PortSetting><ComName>" + comName + "</ComName></PortSetting></ModuleSetting>"));
        }

        public void Setup(string id, string setting)
        {
            Send(String.Format("{0}|{1}|SETUP|name<Ward {1}>,setting<{2}>", Type, id, setting));
        }

        public void Close()
        {
            if (_ui.IsAlive) Form.Invoke(new Action(Form.Close));
            _ui.Join();
        }

        public void Dispose()
        {
            Close();
            _core.Close();
            _listener.Stop();
        }
    }
}
