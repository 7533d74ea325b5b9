/*
 * Opens and closes one outgoing serial port using the port name and baud rate held in its
 * properties, and logs failures to the main form's log box. Set portname before calling
 * StartOUTPUTCon, since the default name is empty; StopOUTPUTCon can be called at any time.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace PreciseWind
{
    class SerialcomSingle
    {
        public SerialPort serialport
        {
            get { return _serialport; }
            set { _serialport = value; }
        }
        public string portname
        {
            get { return _portname; }
            set { _portname = value; }
        }
        public string baudrate
        {
            get { return _baudrate; }
            set { _baudrate = value; }
        }
        public bool connected
        {
            get { return _connected; }
            set { _connected = value; }
        }
        public bool serialOutinuse
        {
            get { return _serialOutinuse; }
            set { _serialOutinuse = value; }
        }
        public int timeoutcount
        {
            get { return _timeoutcount; }
            set { _timeoutcount = value; }
        }

        #region Open port

        public bool StartOUTPUTCon()
        {
            // The lookup needs an open form named MainForm with a direct child control named
            // logtxtbox; otherwise the lookup or the first AppendText throws.
            TextBox logtxtbox = Application.OpenForms["MainForm"].Controls["logtxtbox"] as TextBox;
            try
            {
                // The port opens at baudrate, no parity, 8 data bits and one stop bit.
                _serialport = new SerialPort(_portname, int.Parse(_baudrate), Parity.None, 8, StopBits.One);
                _serialport.Open();
            }
            catch (UnauthorizedAccessException ex)
            {
                logtxtbox.AppendText("COM port access denied. " + DateTime.Now.ToString("HH:mm:ss tt") + _newline);
                logtxtbox.AppendText(ex.Message);
                return false;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is System.IO.IOException)
            {
                logtxtbox.AppendText("Invalid COM port. " + DateTime.Now.ToString("HH:mm:ss tt") + _newline);
                logtxtbox.AppendText(ex.Message);
                return false;
            }
            catch (InvalidOperationException ex)
            {
                logtxtbox.AppendText("COM port already in use. " + DateTime.Now.ToString("HH:mm:ss tt") + _newline);
                logtxtbox.AppendText(ex.Message);
                return false;
            }

            // connected turns true only after Open returns; each failure path leaves it unchanged.
            _connected = true;
            return true;
        }
        #endregion

        #region Close
        public void StopOUTPUTCon()
        {
            // Dispose also closes the port. Before any start there is no port to close.
            if (_serialport != null)
            {
                _serialport.Dispose();
            }
            // connected is cleared even when no port was ever created.
            _connected = false;
        }
        #endregion
        #region declarations
        SerialPort _serialport;
        bool _connected;
        bool _serialOutinuse;
        int _timeoutcount;
        string _portname = "";
        /// <summary>
        /// The baud rate is kept as a string and parsed with int.Parse when the port opens, so a
        /// non-numeric value fails at that point.
        /// </summary>
        string _baudrate = "9600";
        String _newline = "\r\n";
        #endregion
    }
}
