using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace PreciseWind
{
    /// <summary>
    /// The main window. TCPcomSingle and SerialcomSingle find its log box through
    /// Application.OpenForms["MainForm"].Controls["logtxtbox"], so both names must stay.
    /// </summary>
    public partial class MainForm : Form
    {
        #region declarations
        XmlData settings;
        DataLogger dl = new DataLogger();
        /// <summary>
        /// ANEM1, ANEM2, ANEM3, GYRO and GPS, in that order.
        /// </summary>
        TCPcomSingle[] inputs = new TCPcomSingle[0];
        /// <summary>
        /// The inputs that connected and have not timed out since Start.
        /// </summary>
        List<TCPcomSingle> polled = new List<TCPcomSingle>();
        SerialcomSingle serial;
        int loggingwindow;
        int tickcount;
        String _newline = "\r\n";
        #endregion

        public MainForm()
        {
            InitializeComponent();
        }

        #region settings
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.Text = Config.AppName + " " + Config.Version;
            try
            {
                settings = XmlManager.XmlDataReader(Config.Configpath);
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                // Nothing saved yet: the defaults apply.
                settings = new XmlData();
            }
            settingsgrid.SelectedObject = settings;
            Painter.drawvessel(windpbx);
        }

        private void savebtn_Click(object sender, EventArgs e)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Config.Configpath));
            XmlManager.XmlDataWriter(settings, Config.Configpath);
            logtxtbox.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] Settings saved." + _newline);
        }
        #endregion

        #region start and stop
        private void startbtn_Click(object sender, EventArgs e)
        {
            dl.CheckFolder();
            if (settings.SERIALinsue == "1")
            {
                serial = new SerialcomSingle();
                serial.portname = settings.SERIALportname;
                serial.baudrate = settings.SERIALbaudrate;
                serial.serialOutinuse = true;
                serial.StartOUTPUTCon();
            }
            inputs = new TCPcomSingle[]
            {
                newinput("ANEM1", "anem", settings.ANEM1_inuse, settings.ANEM1_ip, settings.ANEM1_port, settings.ANEM1_HEADER),
                newinput("ANEM2", "anem", settings.ANEM2_inuse, settings.ANEM2_ip, settings.ANEM2_port, settings.ANEM2_HEADER),
                newinput("ANEM3", "anem", settings.ANEM3_inuse, settings.ANEM3_ip, settings.ANEM3_port, settings.ANEM3_HEADER),
                newinput("GYRO", "gyro", settings.GYRO_inuse, settings.GYRO_ip, settings.GYRO_port, settings.GYRO_HEADER),
                newinput("GPS", "gps", settings.GPS_inuse, settings.GPS_ip, settings.GPS_port, settings.GPS_HEADER),
            };
            inputs[4].coginuse = settings.coginuse == "1";
            polled = new List<TCPcomSingle>();
            foreach (TCPcomSingle input in inputs)
            {
                // A failed connection has already been logged by StartInputCon.
                if (input.StartInputCon())
                {
                    polled.Add(input);
                }
            }
            // "1 s" or "10 min": one reading a second, so the window in seconds is the number of
            // readings.
            loggingwindow = int.Parse(settings.dataloggingwindow.Split(' ')[0]) * (settings.dataloggingwindow.EndsWith("min") ? 60 : 1);
            tickcount = 0;
            startbtn.Enabled = false;
            stopbtn.Enabled = true;
            polltimer.Start();
        }

        private static TCPcomSingle newinput(string conname, string instrumenttype, string inuse, string ip, string port, string header)
        {
            TCPcomSingle input = new TCPcomSingle();
            input.conname = conname;
            input.instrumenttype = instrumenttype;
            input.inuse = inuse == "1";
            input.ip = ip;
            input.portno = int.Parse(port);
            input.header = header;
            return input;
        }

        private void stopinputs()
        {
            polltimer.Stop();
            foreach (TCPcomSingle input in inputs)
            {
                input.StopInputCon();
            }
            if (serial != null && serial.connected)
            {
                serial.StopOUTPUTCon();
            }
            startbtn.Enabled = true;
            stopbtn.Enabled = false;
        }

        private void stopbtn_Click(object sender, EventArgs e)
        {
            stopinputs();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            stopinputs();
        }
        #endregion

        #region polling
        /// <summary>
        /// Once a second: polls every input, redraws the picture and the numbers, logs a record at
        /// the end of each logging window and sends the true wind on the serial output.
        /// </summary>
        internal void polltimer_Tick(object sender, EventArgs e)
        {
            // With COG off the GPS input takes its track from its own copy of the gyro heading.
            inputs[4].lastgyro_data = inputs[3].lastgyro_data;
            foreach (TCPcomSingle input in polled.ToArray())
            {
                // -1 means the input has logged why it stopped: it is polled no more until Start.
                if (input.InputPulling() == -1)
                {
                    input.StopInputCon();
                    polled.Remove(input);
                }
            }
            Painter.drawvessel(windpbx);
            if (!polled.Exists(input => input.instrumenttype == "anem"))
            {
                windlbl.Text = "";
                return;
            }
            Wind_data wind = computewind(1);
            Painter.drawwind(wind.apparentradangle, Color.Blue, Color.LightSkyBlue, windpbx, true);
            Painter.drawwind(wind.trueradangle, Color.DarkGreen, Color.LimeGreen, windpbx, true);
            windlbl.Text = "TW " + speedtext(wind.truespeed) + " " + settings.Wind_Unit + " " + angletext(wind.trueradangle, "0") + "°  AW "
                + speedtext(wind.apparentspeed) + " " + settings.Wind_Unit + " " + angletext(wind.apparentradangle, "0") + "°";
            tickcount++;
            if (tickcount % loggingwindow == 0)
            {
                Wind_data logwind = computewind(loggingwindow);
                dl.WriteInLogFile(DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + ";" + speedtext(logwind.truespeed) + ";" + angletext(logwind.trueradangle, "0") + ";"
                    + speedtext(logwind.apparentspeed) + ";" + angletext(logwind.apparentradangle, "0") + _newline, settings.Wind_Unit);
            }
            if (serial != null && serial.connected)
            {
                serial.serialport.Write(mwvsentence(wind));
            }
        }
        #endregion

        #region wind computation
        /// <summary>
        /// Averages the last readings of every anemometer still polled as vectors, then adds the
        /// vessel's own velocity (latest GPS reading, relative to the gyro heading) for the true
        /// wind. Speeds are in knots; angles are where the wind blows from, relative to the bow, in
        /// radians in [0, 2π).
        /// </summary>
        private Wind_data computewind(int readings)
        {
            double ax = 0d;
            double ay = 0d;
            int count = 0;
            foreach (TCPcomSingle input in polled.FindAll(input => input.instrumenttype == "anem"))
            {
                for (int i = 1; i <= readings; i++)
                {
                    Wind_data reading = input.Wind_Data_Buffer_Array[bufferslot(input, i)];
                    ax += reading.apparentwindx;
                    ay += reading.apparentwindy;
                    count++;
                }
            }
            ax /= count;
            ay /= count;
            Gps_data gpsdata = inputs[4].GPS_Data_Buffer_Array[bufferslot(inputs[4], 1)];
            double d = gpsdata.track_made_good - inputs[3].lastgyro_data.true_radheading;
            double tx = ax + Math.Sin(d) * gpsdata.sog_knots;
            double ty = ay + Math.Cos(d) * gpsdata.sog_knots;
            return new Wind_data(fromangle(ax, ay), "R", Math.Sqrt(ax * ax + ay * ay), "N", "A", null,
                tx, ty, fromangle(tx, ty), Math.Sqrt(tx * tx + ty * ty), ax, ay);
        }

        /// <summary>
        /// The buffer slot that holds the reading made back polls ago; 1 is the latest.
        /// </summary>
        private static int bufferslot(TCPcomSingle input, int back)
        {
            int length = Config.Windbufferlength;
            return ((input.Circularindex - back) % length + length) % length;
        }

        /// <summary>
        /// The vector points the way the air moves, so the wind comes from the opposite side.
        /// </summary>
        private static double fromangle(double x, double y)
        {
            return (Math.Atan2(x, y) + Math.PI) % (2 * Math.PI);
        }
        #endregion

        #region output text
        private string speedtext(double knots)
        {
            return (knots / TCPcomSingle.ConvertToKnots(1, settings.Wind_Unit)).ToString("0.0", CultureInfo.InvariantCulture);
        }

        private static string angletext(double radangle, string format)
        {
            return (radangle * 180 / Math.PI).ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The true wind as an NMEA 0183 MWV sentence; the checksum is the XOR of every character
        /// between '$' and '*'.
        /// </summary>
        private string mwvsentence(Wind_data wind)
        {
            string body = "WIMWV," + angletext(wind.trueradangle, "0.0") + ",T," + speedtext(wind.truespeed) + ","
                + settings.Wind_Unit.ToUpper() + ",A";
            int checksum = 0;
            foreach (char c in body)
            {
                checksum ^= c;
            }
            return "$" + body + "*" + checksum.ToString("X2") + _newline;
        }
        #endregion
    }
}
