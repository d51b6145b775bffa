/*
 * Hosts the core link, the client registry and the log for a module window. The log file is set up
 * in the constructor. The link to the core starts in OnLoad on the port the subclass supplies.
 * Incoming lines arrive at OnMessage on the link's own thread, which dispatches SETUP and DELETE
 * to the subclass hooks. WriteLine writes to the file directly and marshals window output onto the
 * UI thread. Closing the window releases the clients, stops the link and drops the logger
 * subscription, in that order.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Clients;
using DRAREREX.Clients.Interface;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.IIDK;
using DRAREREX.Logger;
using DRAREREX.Misc;

namespace DRAREREX.GUI
{
    /// <summary>
    /// Главное окно модуля: канал с ядром, клиенты по идентификатору, окно и файл журнала.
    /// SETUP создаёт клиента один раз (CreateClient) и передаёт ему настройки (SetupClient),
    /// DELETE удаляет его (OnDeleteClient). Закрытие окна освобождает клиентов и канал.
    /// </summary>
    public abstract class BaseMainForm : Form, IIntellectConnectorEvent, ILoggerEvents
    {
        private const string SETUP_ACTION = "SETUP";
        private const string DELETE_ACTION = "DELETE";

        protected NotifyIcon notifyIcon = new NotifyIcon();

        internal readonly IITVClientDomen Clients = new ITVClientDomen();

        private readonly TextBox _text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private Log4NetRollingFile _log;
        private DrarerexClient _core;

        protected BaseMainForm()
        {
            Controls.Add(_text);

            try
            {
                // The log is named after the concrete module's assembly.
                _log = new Log4NetRollingFile(GetType().Assembly.GetName().Name);
                _log.Configure(null);
                _log.WriteInfo();
            }
            catch (Exception ex)
            {
                // Without a usable log file, messages go only to the window.
                _log = null;
                WriteLine(String.Format("{0}: {1}", GuiRes.Log4NetExceptionString, ex.Message));
            }

            // Subscribes this form to the shared logger's events.
            DRAREREX.Logger.Logger.Instance.Subscribe(this);
        }

        protected abstract int CoreObjectPort { get; }

        protected abstract IITVClient CreateClient(Msg msg);

        protected abstract void SetupClient(IITVClient client, Msg msg);

        protected abstract void OnDeleteClient(IITVClient client);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            notifyIcon.Visible = true;
            // The link is created only once the form loads, so CoreObjectPort is read from a fully
            // built subclass.
            _core = new DrarerexClient(CoreObjectPort, this);
            _core.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Clients are released before the core link stops.
            Clients.RemoveAll();
            if (_core != null) _core.Stop();
            DRAREREX.Logger.Logger.Instance.Unsubscribe(this);
            notifyIcon.Dispose();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Отправить сообщение ядру (из любого потока)
        /// </summary>
        protected void SendMsgToCore(Msg msg)
        {
            // The outgoing line is written to the window with a ">>" prefix. Before OnLoad there
            // is no link, and the send is skipped; the result of Send is not checked.
            WriteLine(">> " + msg);
            if (_core != null) _core.Send(msg);
        }

        /// <summary>
        /// Строка в окно и в файл журнала (из любого потока)
        /// </summary>
        public void WriteLine(string message)
        {
            // The file is written on the calling thread.
            if (_log != null) _log.Info(message);

            // BeginInvoke queues the append on the UI thread without waiting for it.
            if (InvokeRequired)
                BeginInvoke(new Action<string>(appendLine), message);
            else
                appendLine(message);
        }

        private void appendLine(string message)
        {
            _text.AppendText(message + Environment.NewLine);
        }

        public void OnConnected(object sender, EventArgs args)
        {
            WriteLine(GuiRes.IntellectConnectedString);
        }

        public void OnDisconnected(object sender, EventArgs args)
        {
            WriteLine(GuiRes.IntellectDisconnectedString);
        }

        /// <summary>
        /// Runs on the core link's background thread, so CreateClient, SetupClient and
        /// OnDeleteClient are also called there, not on the UI thread.
        /// </summary>
        public void OnMessage(object sender, DrarerexMessageEventArgs args)
        {
            Msg msg = args.Msg;
            WriteLine("<< " + msg);

            IITVClient client = Clients.GetClient(msg.SourceId);
            switch (msg.Action)
            {
                case SETUP_ACTION:
                    // A repeated SETUP for a known id only passes the new settings to the existing
                    // client.
                    if (client == null)
                    {
                        client = CreateClient(msg);
                        // When the subclass declines to create a client, nothing is registered and
                        // setup is skipped.
                        if (client == null) return;
                        Clients.AddClient(msg.SourceId, client);
                    }
                    SetupClient(client, msg);
                    break;

                case DELETE_ACTION:
                    // DELETE for an unknown id is ignored.
                    if (client == null) return;
                    // The subclass sees the client before it leaves the registry.
                    OnDeleteClient(client);
                    Clients.RemoveClient(msg.SourceId);
                    break;

                default:
                    WriteLine(String.Format("{0}: {1}", GuiRes.UnknownEventString, msg));
                    break;
            }
        }

        /// <summary>
        /// Video frames are ignored.
        /// </summary>
        public void OnVideoFrame(object sender, DrarerexVideoFrameEventArgs args)
        {
        }
    }
}
