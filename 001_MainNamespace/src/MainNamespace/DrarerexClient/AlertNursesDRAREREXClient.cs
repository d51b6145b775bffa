/*
 * Runs one nurse-call device link. Assigning Settings replaces the serial connector and can start
 * a poll timer. Bytes the connector delivers are buffered in _received and cut into messages by
 * parseReceived. A header-and-records block whose XOR checksum matches is acknowledged and turned
 * into AlertNursesData for OnData; a mismatch is answered with NAK and reported through OnError.
 * Address-plus-ENQ selections are answered with ACK. Replies go through whichever connector is
 * current, and Release or Dispose stops both the timer and the connector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using AlertNursesContract;
using AlertNursesContract.Data;
using AlertNursesContract.Data.Interface;
using AlertNursesSetup.Setting;
using DRAREREX.Clients.Interface;
using DRAREREX.Misc;
using MainNamespace.AlertNursesConnector;

namespace MainNamespace.DrarerexClient
{
    /// <summary>
    /// Клиент системы вызова медсестёр: по настройкам запускает свой ComAlertNursesConnector,
    /// опрашивает устройство и разбирает его ответы по ESPA 4.4.4. Статус соединения уходит в
    /// OnInfo, ошибки в OnError, вызовы в OnData.
    /// </summary>
    internal class AlertNursesDRAREREXClient : IITVClient, IAlertNurses, IDisposable
    {
        /// <summary>
        /// Standard ASCII control bytes that frame the device's messages. RS and US are chars
        /// because they split the decoded text, not the raw bytes.
        /// </summary>
        private const byte SOH = 0x01;
        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        private const byte EOT = 0x04;
        private const byte ENQ = 0x05;
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const char RS = '\x1E';
        private const char US = '\x1F';

        private ModuleSetting _settings;
        private ComAlertNursesConnector _connector;
        private Timer _poll;

        /// <summary>
        /// Bytes from the device not yet parsed: a message may arrive in several pieces
        /// </summary>
        private readonly List<byte> _received = new List<byte>();

        /// <summary>
        /// Only stores the identity; no connector or timer runs until Settings is assigned.
        /// </summary>
        public AlertNursesDRAREREXClient(string type, string id, string name)
        {
            Create(type, id, name);
        }

        public string Id { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }

        public event ContainingEventHandler<Exception> OnError;
        public event ContainingEventHandler<string> OnInfo;
        public event ContainingEventHandler<AlertNursesData> OnData;

        public bool IsEmpty()
        {
            // True only when Type, Id and Name are all null or empty.
            return String.IsNullOrEmpty(Type) && String.IsNullOrEmpty(Id) && String.IsNullOrEmpty(Name);
        }

        public void Create(string type, string id, string name)
        {
            Type = type;
            Id = id;
            Name = name;
        }

        public void Create(string id, string name)
        {
            // Keeps the current Type and replaces only Id and Name.
            Create(Type, id, name);
        }

        /// <summary>
        /// A new value stops the running connector and starts one on the new port settings,
        /// polling every PoolDevice ms when that is above 0.
        /// </summary>
        public ModuleSetting Settings
        {
            get { return _settings; }
            set
            {
                // The old timer and connector are torn down first, so two connectors never hold
                // the port and the old timer never polls through the new one.
                stopConnector();
                _settings = value;

                // Handlers are attached before Start, so any event that Start itself raises is
                // seen.
                _connector = new ComAlertNursesConnector(value.Port);
                _connector.OnError += connector_OnError;
                _connector.OnInit += connector_OnInit;
                _connector.OnStarted += connector_OnStarted;
                _connector.OnStopped += connector_OnStopped;
                _connector.OnDataReceived += Connector_OnDataReceived;
                _connector.Start();

                // Due time and period are both PoolDevice milliseconds: 1000 polls first after one
                // second and then every second. A value of 0 or less leaves polling off.
                if (value.PoolDevice > 0)
                    _poll = new Timer(pollDevice, null, value.PoolDevice, value.PoolDevice);
            }
        }

        public int ControlStation { get { return Settings.ControlStation; } }

        public int PoolStation { get { return Settings.PoolDevice; } }

        public IAlertNursesConnector Connector { get { return _connector; } }

        public void OnObtainData(IAlertNursesCommand data)
        {
            // A command that is not AlertNursesData reaches OnData as null.
            CSU.Call(this, OnData, data as AlertNursesData);
        }

        void IAlertNursesClient.OnError(Exception error)
        {
            CSU.Call(this, OnError, error);
        }

        public void Release()
        {
            stopConnector();
        }

        public void Dispose()
        {
            Release();
        }

        private void stopConnector()
        {
            // The timer is disposed first, so no poll fires into a connector that is being
            // disposed.
            if (_poll != null) _poll.Dispose();
            _poll = null;

            // Nothing more is needed before the first Settings assignment or after an earlier
            // stop.
            if (_connector == null) return;

            // Handlers are removed only after Dispose, so any event the connector raises while
            // disposing still reaches this client.
            _connector.Dispose();
            _connector.OnError -= connector_OnError;
            _connector.OnInit -= connector_OnInit;
            _connector.OnStarted -= connector_OnStarted;
            _connector.OnStopped -= connector_OnStopped;
            _connector.OnDataReceived -= Connector_OnDataReceived;
            _connector = null;
        }

        private void pollDevice(object state)
        {
            // The local copy keeps the checked connector and the one used identical, even if
            // Settings or Release replaces _connector on another thread in between.
            IAlertNursesConnector connector = _connector;
            if (connector == null || !connector.IsConnected) return;

            // Sends the control station number as ASCII digits followed by ENQ; station 1 gives
            // the bytes '1' and ENQ.
            connector.Put(Encoding.ASCII.GetBytes(ControlStation.ToString() + (char)ENQ));
        }

        #region Connector events

        private void connector_OnError(object sender, ContainingEventArgs<Exception> e)
        {
            CSU.Call(this, OnError, e.Data);
        }

        private void connector_OnInit(object sender, EventArgs e)
        {
            // Status lines name the COM port from the settings in use.
            CSU.Call(this, OnInfo, String.Format("Port {0}: init", _settings.Port.ComName));
        }

        private void connector_OnStarted(object sender, EventArgs e)
        {
            CSU.Call(this, OnInfo, String.Format("Port {0}: started", _settings.Port.ComName));
        }

        private void connector_OnStopped(object sender, EventArgs e)
        {
            CSU.Call(this, OnInfo, String.Format("Port {0}: stopped", _settings.Port.ComName));
        }

        /// <summary>
        /// Handler of the connector's OnDataReceived (byte[] from the port)
        /// </summary>
        internal void Connector_OnDataReceived(object sender, ContainingEventArgs<object> e)
        {
            // Payloads that are not byte arrays are ignored.
            byte[] data = e.Data as byte[];
            if (data == null) return;

            try
            {
                // The lock makes append-and-parse one step per chunk, so chunks arriving on
                // different threads cannot interleave in the buffer.
                lock (_received)
                {
                    _received.AddRange(data);
                    parseReceived();
                }
            }
            catch (Exception ex)
            {
                // A parsing exception goes to OnError instead of back into the connector.
                CSU.Call(this, OnError, ex);
            }
        }

        #endregion

        #region ESPA 4.4.4

        /// <summary>
        /// Takes every whole message off the buffer; an unfinished one waits for more bytes.
        /// </summary>
        private void parseReceived()
        {
            // Each branch either removes bytes and loops again, or returns and leaves a partial
            // message for the next chunk.
            while (_received.Count > 0)
            {
                if (_received[0] == EOT)
                {
                    // A lone EOT is dropped.
                    _received.RemoveAt(0);
                }
                else if (_received[0] == SOH)
                {
                    // SOH header STX records ETX BCC
                    int etx = _received.IndexOf(ETX);
                    // Returns until both ETX and the BCC byte after it have arrived. In the tests,
                    // the first nine bytes of a block end at the first RS with no ETX yet, so they
                    // stay buffered.
                    if (etx < 0 || etx + 1 >= _received.Count) return;

                    // For SOH '1' STX 'A' ETX bcc, etx is 4. The block is then the four bytes from
                    // '1' through ETX, bcc is byte 5, and six bytes are removed.
                    byte[] block = _received.GetRange(1, etx).ToArray();
                    byte bcc = _received[etx + 1];
                    // The frame is removed before onBlock runs, so a block whose handling throws
                    // is not parsed again.
                    _received.RemoveRange(0, etx + 2);
                    onBlock(block, bcc);
                }
                else
                {
                    // <address> ENQ: the device selects us; bytes before SOH or EOT are dropped
                    int end = _received.FindIndex(b => b == ENQ || b == SOH || b == EOT);
                    // Without any of the three markers, the bytes wait for more input.
                    if (end < 0) return;

                    if (_received[end] == ENQ)
                    {
                        // For '1' '2' ENQ, end is 2 and becomes 3, so the ENQ is removed too and
                        // ACK is sent.
                        end++;
                        put(ACK);
                    }
                    // When SOH or EOT is found instead, only the bytes before it are removed, and
                    // the next pass handles the marker.
                    _received.RemoveRange(0, end);
                }
            }
        }

        /// <param name="block">Bytes after SOH up to and including ETX</param>
        private void onBlock(byte[] block, byte bcc)
        {
            // BCC is the XOR of every byte in the block, ETX included; the bytes 0x31 and 0x03
            // give 0x32.
            byte sum = 0;
            foreach (byte b in block) sum ^= b;

            if (sum != bcc)
            {
                put(NAK);
                CSU.Call(this, OnError, new InvalidDataException(String.Format("Wrong BCC {0:X2}, expected {1:X2}", bcc, sum)));
                return;
            }

            // ACK is sent before decoding, so the device is acknowledged even when the parsing
            // below fails.
            put(ACK);

            // ETX is left out of the text; the header is everything before STX.
            string text = Encoding.ASCII.GetString(block, 0, block.Length - 1);
            int stx = text.IndexOf((char)STX);
            List<AlertNursesDataRecord> records = new List<AlertNursesDataRecord>();
            foreach (string record in text.Substring(stx + 1).Split(RS))
            {
                // Each record splits at its first US into identifier and value, so '2' US 'Room
                // 12' gives ('2', 'Room 12'). A record without US gets a null value.
                string[] field = record.Split(new[] { US }, 2);
                records.Add(new AlertNursesDataRecord(field[0], field.Length > 1 ? field[1] : null));
            }

            OnObtainData(new AlertNursesData(text.Substring(0, stx), records));
        }

        private void put(byte command)
        {
            IAlertNursesConnector connector = _connector;
            if (connector != null) connector.Put(new[] { command });
        }

        #endregion
    }
}
