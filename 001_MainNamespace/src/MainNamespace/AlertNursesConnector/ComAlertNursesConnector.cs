/*
 * Connects a serial port to callers through a background worker. Put queues byte commands and
 * signals the worker, which writes them one at a time and can pause CommandInterval milliseconds
 * after each; bytes arriving on the port are passed to OnDataReceived. Start launches the worker,
 * which retries opening the port every 5000 ms until it opens or Stop signals exit. The port is
 * created, closed and written only under _syncPort, and the queue is used only while it is locked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using AlertNursesContract;
using AlertNursesSetup.Setting;
using DRAREREX.Misc;

namespace MainNamespace.AlertNursesConnector
{
    internal class ComAlertNursesConnector : IAlertNursesConnector, IDisposable
    {
        /// <summary>
        /// Milliseconds between attempts to open the port; the wait ends early if exit is
        /// signalled.
        /// </summary>
        private const int TIMEOUT_CREATE_PORT = 5000;
        private const int BW_EXIT = 0;
        private const int BW_CMD_PUSHED = 1;

        /// <summary>
        /// Exit sits at index 0 because WaitAny returns the lowest signalled index, so an exit
        /// beats pending commands. The push event is manual-reset and stays set until sendCommand
        /// empties the queue, so each wakeup sends one command and the loop returns for the next.
        /// </summary>
        private EventWaitHandle[] _bwEvents = new EventWaitHandle[] { new AutoResetEvent(false), new ManualResetEvent(false) };
        private EventWaitHandle PushEvent { get { return _bwEvents[BW_CMD_PUSHED]; } }
        private EventWaitHandle ExitEvent { get { return _bwEvents[BW_EXIT]; } }

        private Queue<Byte[]> _command = new Queue<Byte[]>();

        private BackgroundWorker _worker;
        private ComPortSetting _setting;

        private SerialPort _port;

        /// <summary>
        /// Serializes createPort, closePort and sendCommand, which run both on the worker and on
        /// the thread that calls Stop.
        /// </summary>
        private Object _syncPort = new Object();

        public bool IsEmpty { get; protected set; }
        /// <summary>
        /// Start sets this as soon as the worker launches, before the port opens; Stop raises
        /// OnStopped only while it is true.
        /// </summary>
        public bool IsConnected { get; private set; }

        public int CommandInterval { get; set; }

        public ComAlertNursesConnector(ComPortSetting setting)
        {
            _setting = setting;
        }

        /// <summary>
        /// Enqueue and Set share the lock the worker holds while dequeuing and resetting, so a
        /// command added just after a reset signals the event again.
        /// </summary>
        public void Put(byte[] command)
        {
             lock (_command)
            {
                _command.Enqueue(command);

                //Fire event
                PushEvent.Set();
            }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool isFinish = false;

            CSU.Call(this, OnInit);

            if (_port == null)
            {
                while (true)
                {
                    try
                    {
                        createPort();
                    }
                    catch (Exception ex)
                    {
                        // A port that failed to open must not count as started
                        closePort();
                        // Example: if the COM port is missing, each failure is reported and the
                        // next attempt comes 5000 ms later. If Stop signals exit during that wait,
                        // the loop breaks with _port null and OnStarted is never raised.
                        CSU.Call(this, OnError, ex);

                        //If signal to stop
                        if (ExitEvent.WaitOne(TIMEOUT_CREATE_PORT))
                            break;

                        continue;
                    }

                    break;
                }
            }

            if (_port != null)
            {
                CSU.Call(this, OnStarted);

                while (!isFinish)
                {
                    try
                    {
                        int reason = WaitHandle.WaitAny(_bwEvents);

                        switch (reason)
                        {
                            case BW_EXIT:
                                isFinish = true;
                                break;

                            case BW_CMD_PUSHED:
                                bool isSent;

                                // sendCommand returns true when it took a command from the queue,
                                // and false only when the port is closed.
                                lock (_command) { isSent = sendCommand(); }

                                // With CommandInterval 0 the next queued command is written
                                // straight away; an exit during the pause ends the loop.
                                if (isSent && CommandInterval > 0)
                                    isFinish = ExitEvent.WaitOne(CommandInterval);
                                break;

                            default:
                                CSU.Call(this, OnError, new NotSupportedException("Port event"));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        CSU.Call(this, OnError, ex);
                    }
                }

                // A port opened after Stop's closePort would otherwise stay open
                closePort();
            }
        }

        /// <summary>
        /// Reads only the bytes available at this moment, so one transmission can arrive over
        /// several calls.
        /// </summary>
        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = sender as SerialPort; if (port == null) return;
            int dataLen = port.BytesToRead;

            Byte[] rawData = new byte[dataLen];
            port.Read(rawData, 0, dataLen);

            CSU.Call(this, OnDataReceived, rawData);            
        }

        /// <summary>
        /// A second Start without Stop is reported as an error. CommandInterval is copied here, so
        /// later changes to the settings take effect only on the next Start.
        /// </summary>
        public void Start()
        {
            if (_setting == null)
            {
                CSU.Call(this, OnError, new NullReferenceException("setting"));
                return;
            }

            if (_worker != null)
            {
                CSU.Call(this, OnError, new Exception("Worker is already started."));
                return;
            }

            try
            {
                //Save setting
                this.CommandInterval = _setting.CommandInterval;

                // создание и запуск рабочего потока
                _worker = new BackgroundWorker();
                _worker.WorkerReportsProgress = false;
                _worker.WorkerSupportsCancellation = false;
                _worker.DoWork += _worker_DoWork;
                _worker.RunWorkerAsync();

                IsEmpty = false;
                IsConnected = true;
            }
            catch (Exception ex)
            {
                CSU.Call(this, OnError, ex);
                Stop();

                IsEmpty = true;
            }
        }

        /// <summary>
        /// Dropping the worker lets a later Start create a new one; the old worker ends after it
        /// sees the exit event.
        /// </summary>
        public void Stop()
        {
            if (_worker != null && _worker.IsBusy)
            {
                ExitEvent.Set();

                //Remove listener
                _worker.DoWork -= _worker_DoWork;
                _worker = null;
            }

            closePort();

            if (IsConnected)
            {
                CSU.Call(this, OnStopped);

                IsConnected = false;
            }
        }

        public event ContainingEventHandler<Object> OnDataReceived;

        public event ContainingEventHandler<Exception> OnError;

        public event EventHandler OnInit;

        public event EventHandler OnStarted;

        public event EventHandler OnStopped;

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// If Open throws, _port still points at the unopened port, so the caller must clear it
        /// with closePort.
        /// </summary>
        private void createPort()
        {
            lock (_syncPort)
            {
                _port = new SerialPort(_setting.ComName, _setting.BaudRate, _setting.Parity, _setting.DataBits, _setting.StopBits);
                _port.DtrEnable = _setting.DTR;
                _port.RtsEnable = _setting.RTS;

                //Attach event
                _port.DataReceived += _port_DataReceived;

                _port.Open();
            }
        }

        private void closePort()
        {
            lock (_syncPort)
            {
                if (_port == null) return;

                if (_port.IsOpen)
                    _port.Close();

                //Remove event
                _port.DataReceived -= _port_DataReceived;
                _port = null;
            }
        }

        /// <summary>
        /// A closed port returns false before dequeuing, so the command stays in the queue. Null or
        /// empty commands are dropped without a write but still count as sent, so the pause still
        /// follows.
        /// </summary>
        private bool sendCommand()
        {
            lock (_syncPort)
            {
                if (_port == null || !_port.IsOpen)
                {
                    CSU.Call(this, OnError, new InvalidOperationException("Closed comport"));
                    return false;
                }

                Byte[] cmd = _command.Dequeue();

                //Reset empty event, before a write that may throw
                if (_command.Count == 0)
                    PushEvent.Reset();

                if (cmd != null && cmd.Length > 0)
                    _port.Write(cmd, 0, cmd.Length);

                return true;
            }
        }
    }
}
