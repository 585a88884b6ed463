using System;
using System.IO.Ports;
using System.Xml;

namespace MELDERIX_RS232
{
    /// <summary>
    /// Serial link to the HF25 power supply. InitializeRS232Comm reads the port settings from the
    /// HF25 settings XML (PortName, BaudRate, Parity, DataBits, StopBits); Open then opens the port
    /// with them. Replies are collected as they arrive; IsBufferEnd tells when a whole line is in.
    /// </summary>
    public class RS232COMM
    {
        #region Private Members

        private static string _portName = string.Empty;
        private static int _baudRate = 9600;
        private static Parity _parity = Parity.None;
        private static int _dataBits = 8;
        private static StopBits _stopBits = StopBits.One;

        private SerialPort _port = null;
        private string _respondStatus = string.Empty;
        private readonly object _bufferLock = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the serial settings from the given XML file. Returns false when the file cannot be
        /// read or names no port.
        /// </summary>
        public static bool InitializeRS232Comm(string xmlFile)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xmlFile);

                string portName = ReadSetting(doc, "PortName", "");
                string baudRate = ReadSetting(doc, "BaudRate", "");
                if (portName.Length == 0 || baudRate.Length == 0)
                    return false;

                _portName = portName;
                _baudRate = Convert.ToInt32(baudRate);
                _parity = (Parity)Enum.Parse(typeof(Parity), ReadSetting(doc, "Parity", "None"), true);
                _dataBits = Convert.ToInt32(ReadSetting(doc, "DataBits", "8"));
                _stopBits = (StopBits)Enum.Parse(typeof(StopBits), ReadSetting(doc, "StopBits", "One"), true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        } // InitializeRS232Comm()

        /// <summary>
        /// Opens the port with the current settings. An open port stays open.
        /// </summary>
        public bool Open()
        {
            try
            {
                if (Online)
                    return true;

                if (_port != null)
                    _port.Dispose();

                _port = new SerialPort(_portName, _baudRate, _parity, _dataBits, _stopBits);
                _port.Open();
                _port.DiscardInBuffer();
                RespondStatus = string.Empty;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        } // Open()

        public void Close()
        {
            if (Online)
                _port.Close();
        }

        public void Dispose()
        {
            if (_port != null)
            {
                _port.Dispose();
                _port = null;
            }
        }

        public void Send(string sCommand)
        {
            _port.Write(sCommand);
        }

        #endregion

        #region Properties

        public bool Online
        {
            get { return _port != null && _port.IsOpen; }
        }

        /// <summary>
        /// True once the reply received so far ends a line. Reads whatever has arrived first.
        /// </summary>
        public bool IsBufferEnd
        {
            get
            {
                lock (_bufferLock)
                {
                    if (Online && _port.BytesToRead > 0)
                        _respondStatus += _port.ReadExisting();
                    return _respondStatus.EndsWith("\n");
                }
            }
        }

        /// <summary>
        /// The reply received since it was last cleared, without its line end.
        /// </summary>
        public string RespondStatus
        {
            get { lock (_bufferLock) { return _respondStatus.TrimEnd('\r', '\n'); } }
            set { lock (_bufferLock) { _respondStatus = value; } }
        }

        #endregion

        private static string ReadSetting(XmlDocument doc, string name, string defaultValue)
        {
            XmlNodeList nodes = doc.GetElementsByTagName(name);
            return nodes.Count > 0 ? nodes[0].InnerText.Trim() : defaultValue;
        }

    } // class RS232COMM

} // namespace
