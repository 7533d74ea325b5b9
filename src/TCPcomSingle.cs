/*
 * Reads comma-separated telegrams for one instrument from a TCP socket and keeps the readings in a
 * ring buffer. The caller sets ip, portno, header, instrumenttype and inuse, calls StartInputCon,
 * then calls InputPulling once per cycle and StopInputCon at the end. InputPulling splits incoming
 * text at '$'. It parses the first package whose first field equals header, choosing the parser by
 * instrumenttype ("anem", "gyro" or "gps"), and stores the result through an update method. When
 * nothing usable arrives, timeoutcheck repeats the last reading into the buffer and returns -1
 * once the miss count reaches the configured limit.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Globalization;

namespace PreciseWind
{
    /// <summary>
    /// The three buffers share Circularindex and firstrun. Each update path is chosen by
    /// instrumenttype, so one instance fills just one of the buffers.
    /// </summary>
    public class TCPcomSingle
    {
        //Generic variables
        string _conname;
        string _instrumenttype;
        int _portno;
        string _ip;
        string _header;
        /// <summary>
        /// Starts as an unconnected client so that StartInputCon has something to dispose before
        /// its first connection.
        /// </summary>
        TcpClient _tcpclient = new TcpClient();
        NetworkStream _networkstream;
        int _timeoutcount;
        bool _inuse;
        bool _connected;
        //wind sensor char data related variables
        Wind_data _internWind_Data;
        /// <summary>
        /// _lastwind_data holds the latest parsed wind reading and is the value timeoutcheck
        /// repeats. The _intern fields are only read and written through their properties.
        /// </summary>
        Wind_data _lastwind_data;
        /// <summary>
        /// Raw text of the latest accepted wind package, without its leading '$'.
        /// </summary>
        public string lastwindtelegram;
        //array for frequency analysis
        Wind_data[] _Wind_Data_Buffer_Array = new Wind_data[windbufferlength];
        //Gyro structure
        Gyro_data _internGyro_Data;
        Gyro_data _lastgyro_data;
        public string lastgyrotelegram;
        //array for frequency analysis
        Gyro_data[] _Gyro_Data_Buffer_Array = new Gyro_data[windbufferlength];
        //gps structure
        Gps_data _internGPS_Data;
        Gps_data _lastgps_data;
        public string lastgpstelegram;
        //array for frequency analysis
        Gps_data[] _GPS_Data_Buffer_Array = new Gps_data[windbufferlength];
        //variable for circular index - don't want to loose wind data :)
        int _circularindex;
        //common variables
        bool firstrun = true;
        String _newline = "\r\n";
        /// <summary>
        /// One event logger for every input: each holds the hour's event file open.
        /// </summary>
        static DataLogger dl = new DataLogger();
        /// <summary>
        /// Static, so the coginuse property reads and writes one value shared by every instance.
        /// </summary>
        static bool _coginuse = true;
        /// <summary>
        /// Read from Config once, when the type is first used; it sizes every buffer and is the
        /// point where Circularindex wraps.
        /// </summary>
        static int windbufferlength = Config.Windbufferlength;//10 min
        /// <summary>
        /// Number of consecutive missed cycles after which timeoutcheck returns -1.
        /// </summary>
        static int _maxtimeoutcount = Config.Tcptimeout;
        public bool coginuse
        {
            get { return _coginuse; }
            set { _coginuse = value; }
        }
        public Gyro_data lastgyro_data
        {
            get { return _lastgyro_data; }
            set { _lastgyro_data = value; }
        }

        public string instrumenttype
        {
            get { return _instrumenttype; }
            set { _instrumenttype = value; }
        }
        public string conname
        {
            get { return _conname; }
            set { _conname = value; }
        }

        public bool connected
        {
            get { return _connected; }
            set { _connected = value; }
        }
        public int portno
        {
            get { return _portno; }
            set { _portno = value; }
        }
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        public string header
        {
            get { return _header; }
            set { _header = value; }
        }

        public TcpClient tcpclient
        {
            get { return _tcpclient; }
            set { _tcpclient = value; }
        }

        public NetworkStream networkstream
        {
            get { return _networkstream; }
            set { _networkstream = value; }
        }

        public int timeoutcount
        {
            get { return _timeoutcount; }
            set { _timeoutcount = value; }
        }

        public bool inuse
        {
            get { return _inuse; }
            set { _inuse = value; }
        }

        public Wind_data InternWind_Data
        {
            get { return _internWind_Data; }
            set { _internWind_Data = value; }
        }

        public Wind_data[] Wind_Data_Buffer_Array
        {
            get { return _Wind_Data_Buffer_Array; }
            set { _Wind_Data_Buffer_Array = value; }
        }

        public Gyro_data internGyro_Data
        {
            get { return _internGyro_Data; }
            set { _internGyro_Data = value; }
        }

        public Gyro_data[] Gyro_Data_Buffer_Array
        {
            get { return _Gyro_Data_Buffer_Array; }
            set { _Gyro_Data_Buffer_Array = value; }
        }

        public Gps_data internGPS_Data
        {
            get { return _internGPS_Data; }
            set { _internGPS_Data = value; }
        }

        public Gps_data[] GPS_Data_Buffer_Array
        {
            get { return _GPS_Data_Buffer_Array; }
            set { _GPS_Data_Buffer_Array = value; }
        }

        /// <summary>
        /// Shared write position for all three buffers; each update method advances it by one.
        /// </summary>
        public int Circularindex
        {
            get { return _circularindex; }
            set { _circularindex = value; }
        }
        #region open wind connection
        /// <summary>
        /// When inuse is off, this only clears connected and returns false. Otherwise it disposes
        /// the previous client and builds a new one with the TcpClient(host, port) constructor,
        /// which connects before returning, so the endpoint must be reachable right now.
        /// </summary>
        public bool StartInputCon()
        {
            TextBox logtxtbox = Application.OpenForms["MainForm"].Controls["logtxtbox"] as TextBox;
            if (_inuse)
            {
                try
                {
                    _tcpclient.Dispose();
                    // A null ip raises ArgumentNullException, and an unreachable host or refused
                    // port raises SocketException; each is logged and returns false.
                    _tcpclient = new TcpClient(_ip, _portno);
                    _networkstream = _tcpclient.GetStream();
                }
                catch (ArgumentNullException ex)
                {
                    logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + ex.Message + _newline);
                    return false;
                }
                catch (SocketException)
                {
                    logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + "Please check the " + _conname + "connection." + _newline);
                    return false;
                }
                catch (FormatException)
                {
                    logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + "Invalid TPC port format. Please verify the " + _conname + " port number." + _newline);
                    return false;
                }
                _connected = true;
                return true;
            }
            else
            {
                _connected = false;
                return false;
            }
        }
        #endregion
        #region close wind connection
        /// <summary>
        /// Acts only when the instance is marked connected and has a stream; errors during disposal
        /// are ignored.
        /// </summary>
        public void StopInputCon()
        {
            if (_connected && _networkstream != null)
            {
                try
                {
                    _tcpclient.Dispose();
                    _networkstream.Dispose();
                    _connected = false;
                }
                catch { }
            }
        }

        /// <summary>
        /// Converts a speed to knots from a one-letter unit code, ignoring case: 'm' is metres per
        /// second, 'k' is kilometres per hour and 'n' is knots. Example: 10 with "M" gives 10 /
        /// 0.514444 ≈ 19.44, and 18.52 with "k" gives 10. Any other code throws ArgumentException,
        /// and a null code throws on ToLower.
        /// </summary>
        public static double ConvertToKnots(double windSpeed, string windUnit)
        {
            double windSpeedKnots;

            // Realiza a conversão com base na unidade de entrada
            switch (windUnit.ToLower()) // Converte para minúsculas para evitar problemas de maiúsculas/minúsculas
            {
                case "m": // Metros por segundo
                    windSpeedKnots = windSpeed / 0.514444; // 1 nó = 0.514444 m/s
                    break;
                case "k": // Quilômetros por hora
                    windSpeedKnots = windSpeed / 1.852; // 1 nó = 1.852 km/h
                    break;
                case "n": // Nós
                    windSpeedKnots = windSpeed; // Já está em nós
                    break;
                default:
                    throw new ArgumentException($"Unidade inválida: '{windUnit}'. Use 'n', 'm' ou 'k'.");
            }

            return windSpeedKnots;
        }
        #endregion
        #region pull data and convert to int
        /// <summary>
        /// Returns 1 when bytes were read, whether or not a package matched; otherwise it returns
        /// the result of timeoutcheck, which is -1 once misses reach the limit. Parse errors, short
        /// packages and unknown units are caught and counted as one miss.
        /// </summary>
        public int InputPulling()
        {
            int success = 1;//positive on success
            TextBox logtxtbox = Application.OpenForms["MainForm"].Controls["logtxtbox"] as TextBox;
            // The && short-circuits, so _networkstream is not touched until a connection exists.
            if (_connected && _networkstream.CanRead)
            {
                // Checking Available first keeps the Read in packagereceiver from blocking when no
                // bytes are waiting.
                if (_tcpclient.Available > 0)
                {
                    //reset time on valid message recognition
                    _timeoutcount = 0;
                    //outside the loop objects
                    String[] telegramarray;
                    String line;
                    try
                    {
                        //boller-blade for internet signals
                        line = packagereceiver();
                        // A telegram such as $WIMWV,045.0,R,10.0,N,A*hh becomes the package
                        // WIMWV,045.0,R,10.0,N,A*hh; the empty text before the first '$' matches
                        // no header.
                        String[] packages = line.Split('$');
                        foreach (String package in packages)
                        {
                            //split telegram into array of values
                            telegramarray = package.Split(',');
                            //MWV wind speed
                            if (telegramarray[0] == _header && _instrumenttype == "anem")
                            {
                                //reset struct
                                _lastwind_data = new Wind_data();
                                //initiates linear variables
                                _lastwind_data.speedunit = telegramarray[4];
                                _lastwind_data.apparentspeed = ConvertToKnots(
                                    Double.Parse(telegramarray[3], CultureInfo.InvariantCulture), _lastwind_data.speedunit);
                                _lastwind_data.apparentradangle = Double.Parse(
                                    telegramarray[1], CultureInfo.InvariantCulture) * Math.PI / 180;
                                _lastwind_data.reference = telegramarray[2];
                                _lastwind_data.checksum = telegramarray[5];
                                // Adding π reverses the vector. Example: angle 45 and speed 10
                                // knots give apparentradangle ≈ 0.785, and sin and cos of 225°
                                // times 10 give x ≈ -7.07 and y ≈ -7.07.
                                _lastwind_data.apparentwindx = Math.Sin(_lastwind_data.apparentradangle + Math.PI) * _lastwind_data.apparentspeed;
                                _lastwind_data.apparentwindy = Math.Cos(_lastwind_data.apparentradangle + Math.PI) * _lastwind_data.apparentspeed;
                                //updates array values and periodically update the instant of connection
                                updatewindlist(_lastwind_data);
                                //update on lastmmwvtelegram to avoid AIS misreading
                                lastwindtelegram = package;
                                // Returns on the first matching package, so any later packages in
                                // the same read are not parsed.
                                return success;
                            }
                            else if (telegramarray[0] == _header && _instrumenttype == "gyro")
                            {
                                //reset structure fields
                                _lastgyro_data = new Gyro_data();
                                //initiates linear variables
                                //gyro telegram has be converted to radians
                                _lastgyro_data.true_radheading = Double.Parse(
                                    telegramarray[1], CultureInfo.InvariantCulture) * Math.PI / 180;
                                //updates array values and periodically update the instant of connection
                                updategyrolist(_lastgyro_data);
                                //update on lastgyrotelegram to avoid AIS misreading
                                lastgyrotelegram = package;
                                // A gyro package contributes just field [1], the heading in
                                // degrees, converted to radians above.
                                return success;
                            }
                            else if (telegramarray[0] == _header && _instrumenttype == "gps")
                            {
                                //reset structure fields
                                _lastgps_data = new Gps_data();
                                //initiates linear variables
                                _lastgps_data.sog_knots = Double.Parse(telegramarray[5], CultureInfo.InvariantCulture);
                                // When coginuse is off, the track is copied from this instance's
                                // _lastgyro_data heading, already in radians, so a gps instance
                                // needs that heading supplied through the lastgyro_data property.
                                if (coginuse)
                                {
                                    _lastgps_data.track_made_good = Double.Parse(
                                        telegramarray[1], CultureInfo.InvariantCulture) * Math.PI / 180;
                                }
                                else
                                {
                                    _lastgps_data.track_made_good = _lastgyro_data.true_radheading;
                                }
                                //updates array values and periodically update the instant of connection
                                updategpslist(_lastgps_data);
                                //update on lastgpstelegram to avoid AIS misreading
                                lastgpstelegram = package;
                                return success;
                            }
                        }
                        // Reached when bytes arrived but no package matched; the miss count stays
                        // at zero.
                        return success;
                    }
                    catch (Exception ex)
                    {
                        // A failed read or parse counts as one miss; the error is logged only when
                        // that miss reaches the limit.
                        int te = timeoutcheck();
                        if (te == -1)
                        {
                            logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + conname + " communication error. Please, check the input signal and restart the connection." + _newline);
                            logtxtbox.AppendText(ex.Message + ex.StackTrace + _newline);
                            dl.WriteEventInFile("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + _conname + "Exception: " + ex.Message + _newline);
                        }
                        return te;
                    }

                }
                else
                {
                    int te = timeoutcheck();
                    if (te == -1)
                    {
                        logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + _conname + " Signal lost. Please check the connection and restart the connection." + _newline);
                        dl.WriteEventInFile("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + _conname + "Nothing to read." + _newline);
                    }
                    return te;
                }
            }
            else
            {
                // Being unconnected or having an unreadable stream also counts as a miss, so
                // polling an unconnected instance returns -1 once the limit is reached.
                int te = timeoutcheck();
                if (te == -1)
                {
                    logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + _conname + " connection lost. Please restart this process. " + _newline);
                    dl.WriteEventInFile("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + _conname + "Not connected and/or can't read" + _newline);
                }
                return te;
            }
        }
        #endregion
        #region timout
        /// <summary>
        /// Counts one missed cycle. Repeating the last reading keeps the ring buffer advancing
        /// through brief losses; before the first reading there is nothing to repeat. The result
        /// becomes -1 once the count reaches _maxtimeoutcount.
        /// Example: with a limit of 5, the fifth consecutive miss returns -1, and the count keeps
        /// rising until a packet arrives.
        /// </summary>
        private int timeoutcheck()
        {
            int success = 1;//positive on the end of the day till proven wrong ;)
            timeoutcount = _timeoutcount + 1;
            if (timeoutcount < _maxtimeoutcount && !firstrun)
            {
                if (_instrumenttype == "anem")
                {
                    updatewindlist(_lastwind_data);
                }
                else if (_instrumenttype == "gyro")
                {
                    updategyrolist(_lastgyro_data);
                }
                else if (_instrumenttype == "gps")
                {
                    updategpslist(_lastgps_data);
                }
            }
            // At or past the limit the last reading is still repeated, so the buffer keeps
            // advancing while -1 is returned on every cycle.
            if (timeoutcount >= _maxtimeoutcount)
            {
                if (!firstrun && _instrumenttype == "anem")
                {
                    updatewindlist(_lastwind_data);
                }
                else if (!firstrun && _instrumenttype == "gyro")
                {
                    updategyrolist(_lastgyro_data);
                }
                else if (!firstrun && _instrumenttype == "gps")
                {
                    updategpslist(_lastgps_data);
                }
                success = -1;
            }
            return success;
        }
        #endregion

        #region wind data computation
        /// <summary>
        /// The first call fills every slot with the reading so that no slot keeps a default entry;
        /// that call and every later one then advance Circularindex. Example with a length of 4:
        /// the first reading fills slots 0 to 3 and the index becomes 1. The next readings go into
        /// slots 1, 2 and 3, and the one written at slot 3 wraps the index to 0.
        /// </summary>
        private void updatewindlist(Wind_data new_data)
        {
            //copy old measurements
            if (firstrun)
            {
                firstrun = false;
                //copy the data if is the first run
                for (int i = 0; i < Wind_Data_Buffer_Array.Length; i++)
                {
                    _Wind_Data_Buffer_Array[i] = new_data;
                }
            }
            else
            {
                _Wind_Data_Buffer_Array[Circularindex] = new_data;
            }
            //estimate average wind speed
            Circularindex++;
            // The wrap uses windbufferlength rather than the array's Length, so any array assigned
            // through the property must be at least that long.
            if (Circularindex >= windbufferlength)
            {
                Circularindex = 0;
            }
        }
        /// <summary>
        /// Same scheme as updatewindlist, applied to gyro readings, using the same index and
        /// firstrun flag.
        /// </summary>
        private void updategyrolist(Gyro_data new_data)
        {
            //copy old measurements
            if (firstrun)
            {
                firstrun = false;
                //copy the data if is the first run
                for (int i = 0; i < Gyro_Data_Buffer_Array.Length; i++)
                {
                    _Gyro_Data_Buffer_Array[i] = new_data;
                }
            }
            else
            {
                _Gyro_Data_Buffer_Array[Circularindex] = new_data;
            }
            //estimate average wind speed
            Circularindex++;
            if (Circularindex >= windbufferlength)
            {
                Circularindex = 0;
            }
        }
        /// <summary>
        /// Same scheme as updatewindlist, applied to GPS readings, using the same index and
        /// firstrun flag.
        /// </summary>
        private void updategpslist(Gps_data new_data)
        {
            //copy old measurements
            if (firstrun)
            {
                firstrun = false;
                //copy the data if is the first run
                for (int i = 0; i < GPS_Data_Buffer_Array.Length; i++)
                {
                    _GPS_Data_Buffer_Array[i] = new_data;
                }
            }
            else
            {
                _GPS_Data_Buffer_Array[Circularindex] = new_data;
            }
            //estimate average wind speed
            Circularindex++;
            if (Circularindex >= windbufferlength)
            {
                Circularindex = 0;
            }
        }
        #endregion
        #region Signal processing
        /// <summary>
        /// Reads once into a 1024-byte buffer and returns just those bytes decoded as UTF-8.
        /// </summary>
        private string packagereceiver()
        {
            Byte[] bytes1 = new Byte[1024];//temporary holder for first overload
            Byte[] bytes2;//remainder of limited buffer array
            int i = 0, remainder = 0;
            i = _networkstream.Read(bytes1, 0, bytes1.Length);
            String data = System.Text.Encoding.UTF8.GetString(bytes1, 0, i);
            remainder = _tcpclient.Available - i;
            if (remainder > 0)
            {
                bytes2 = new Byte[remainder];
                _networkstream.Read(bytes2, 0, remainder);
            }
            return data;
        }
        #endregion
    }
}
