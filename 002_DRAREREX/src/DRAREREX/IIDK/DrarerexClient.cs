/*
 * Keeps one TCP line link to the core on a background thread. run connects, publishes the writer
 * under _syncSend, and reads lines until the stream ends or fails. It then closes the link and
 * retries every five seconds until Stop sets _exit. Send shares the same lock, so it never writes
 * to a half-set or closed connection. Received lines are parsed into Msg and passed to the event
 * sink on that thread.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DRAREREX.Misc;

namespace DRAREREX.IIDK
{
    /// <summary>
    /// Канал с ядром: TCP-клиент к localhost:port, одно сообщение Msg на строку (UTF-8, CR LF).
    /// Пока связи нет, подключение повторяется каждые 5 с. События получает IIntellectConnectorEvent;
    /// Connected/Disconnected сообщаются только при смене состояния.
    /// </summary>
    public class DrarerexClient
    {
        private const int RECONNECT_TIMEOUT = 5000;

        private readonly int _port;
        private readonly IIntellectConnectorEvent _events;
        private readonly ManualResetEvent _exit = new ManualResetEvent(false);
        private readonly object _syncSend = new object();
        private Thread _thread;
        private TcpClient _tcp;
        private StreamWriter _writer;
        /// <summary>
        /// Null until the first attempt, so the first result is always reported.
        /// </summary>
        private bool? _isConnected;

        public DrarerexClient(int port, IIntellectConnectorEvent events)
        {
            _port = port;
            _events = events;
        }

        public void Start()
        {
            _thread = new Thread(run) { IsBackground = true, Name = "Core link" };
            _thread.Start();
        }

        public void Stop()
        {
            // Closing the socket ends a blocking ReadLine, so run can notice _exit and the join
            // returns.
            _exit.Set();
            closeConnection();
            // Stop before Start has no thread to join.
            if (_thread != null) _thread.Join();
        }

        /// <summary>
        /// Отправить сообщение; false, если связи нет. Можно звать из любого потока.
        /// </summary>
        public bool Send(Msg msg)
        {
            lock (_syncSend)
            {
                if (_writer == null) return false;
                try
                {
                    // The line ends in CR LF, which the reader's ReadLine also accepts.
                    _writer.Write(msg + "\r\n");
                    _writer.Flush();
                    return true;
                }
                catch (Exception) { return false; }
            }
        }

        private void run()
        {
            do
            {
                try
                {
                    TcpClient tcp = new TcpClient();
                    tcp.Connect("localhost", _port);
                    NetworkStream stream = tcp.GetStream();
                    lock (_syncSend)
                    {
                        // Stop may have run while connecting
                        if (_exit.WaitOne(0)) { tcp.Close(); return; }
                        _tcp = tcp;
                        // UTF8Encoding(false) writes no byte-order mark, so the first line sent
                        // starts with the message itself.
                        _writer = new StreamWriter(stream, new UTF8Encoding(false));
                    }
                    setConnected(true);

                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Msg msg = Msg.Parse(line);
                        // Lines that do not parse are skipped.
                        if (msg != null) _events.OnMessage(this, new DrarerexMessageEventArgs(msg));
                    }
                }
                catch (Exception) { }

                closeConnection();
                // A first failed connect turns null into false, so OnDisconnected fires once even
                // if no connection was ever made.
                setConnected(false);
            }
            while (!_exit.WaitOne(RECONNECT_TIMEOUT));
        }

        private void setConnected(bool isConnected)
        {
            // Only a change of state raises an event.
            if (_isConnected == isConnected) return;
            _isConnected = isConnected;
            if (isConnected) _events.OnConnected(this, EventArgs.Empty);
            else _events.OnDisconnected(this, EventArgs.Empty);
        }

        private void closeConnection()
        {
            lock (_syncSend)
            {
                if (_tcp != null) _tcp.Close();
                _tcp = null;
                _writer = null;
            }
        }
    }
}
