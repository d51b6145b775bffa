using System;
using System.Xml.Serialization;

namespace AlertNursesSetup.Setting
{
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor. Elements missing from the XML keep
    /// the constructor defaults.
    /// </summary>
    [Serializable]
    public class ComPortSetting
    {
        #region Implementation comm port [use replace to isolate environment in the future]

        /// <summary>
        /// Port related in Windows OS 
        /// </summary>
        public string ComName { get; set; }

        /// <summary>
        /// Port speed (Default value == 1200)
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// Amount bites of data (Default value == 7)
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// Parity of data (Default value == Parity.Even) 
        /// </summary>
        public System.IO.Ports.Parity Parity { get; set; }

        public System.IO.Ports.StopBits StopBits { get; set; }

        /// <summary>
        /// DTR property (Default value == true)
        /// </summary>
        public bool DTR { get; set; }

        /// <summary>
        /// RTS property (Default value == true)
        /// </summary>
        public bool RTS { get; set; }

        /// <summary>
        /// Period of sent command
        /// </summary>
        public int CommandInterval { get; set; }

        /// <summary>
        /// The defaults are 1200 baud, 7 data bits, even parity, two stop bits, and DTR and RTS on.
        /// ComName is empty, so opening the port fails until a name is set. CommandInterval stays
        /// 0, which means no pause between commands.
        /// </summary>
        public ComPortSetting()
        {
            // default values
            ComName = string.Empty;
            BaudRate = (int)LineSpeed.Baud_1200;
            DataBits = 7;
            Parity = System.IO.Ports.Parity.Even;
            StopBits = System.IO.Ports.StopBits.Two;
            DTR = true;
            RTS = true;
        }

        /// <summary>
        /// Each value equals its rate in baud, so casting to int gives the speed SerialPort
        /// expects.
        /// </summary>
        public enum LineSpeed
        {
            Baud_110 = 110,
            Baud_300 = 300,
            Baud_600 = 600,
            Baud_1200 = 1200,
            Baud_2400 = 2400,
            Baud_4800 = 4800,
            Baud_9600 = 9600,
            Baud_14400 = 14400,
            Baud_19200 = 19200,
            Baud_38400 = 38400,
            Baud_56000 = 56000,
            Baud_57600 = 57600,
            Baud_115200 = 115200,
            Baud_128000 = 128000,
            Baud_256000 = 256000
        }

        #endregion
    }

    /// <summary>
    /// Класс настроек модуля
    /// </summary>
    [Serializable]
    [XmlRoot("ModuleSetting", IsNullable = false)]
    public class ModuleSetting
    {
        /// <summary>
        /// Port is created here, so a message without a PortSetting element still deserializes with
        /// the port defaults. RefreshTime, ControlStation and PoolDevice default to 0.
        /// </summary>
        public ModuleSetting()
        {
            Port = new ComPortSetting();
        }
        /// <summary>
        /// Период проверки
        /// </summary>
        public Int32 RefreshTime { get; set; }
        /// <summary>
        /// Configuration port 
        /// </summary>
        [XmlElement("PortSetting")]
        public ComPortSetting Port { get; set; }
        /// <summary>
        /// Ключ управляющей станции
        /// </summary>
        [XmlElement("ControlStation")]
        public Int32 ControlStation { get; set; }
        /// <summary>
        /// Период опроса
        /// </summary>
        [XmlElement("PoolDevice")]
        public Int32 PoolDevice { get; set; }

    }
}
