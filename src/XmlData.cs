/*
 * Holds the application's settings as strings, each with a default, in a shape XmlSerializer can
 * read and write. XmlSerializer writes only public read/write properties, so the property names
 * are the element names in the file, and renaming one breaks older files. On reading, the
 * serializer constructs the object first, so the field initializers act as defaults for any
 * element the file lacks. The settings cover three anemometer inputs, a gyro input and a GPS
 * input, each with a use flag, address, port, input type and telegram header. They also include
 * the serial output and a few general options.
 */
using System;
using System.Text;

namespace PreciseWind
{
    public class XmlData
    {
        /// <summary>
        /// A byte array, which XmlSerializer stores as base64 text.
        /// </summary>
        public byte[] chckr
        {
            get { return this._chckr; }
            set { this._chckr = value; }
        }
        public String coginuse
        {
            get { return this._coginuse; }
            set { this._coginuse = value; }
        }
        public String dataloggingwindow
        {
            get { return this._dataloggingwindow; }
            set { this._dataloggingwindow = value; }
        }
        public String Wind_Unit
        {
            get { return this._Wind_Unit; }
            set { this._Wind_Unit = value; }
        }
        public String ANEM1_inuse
        {
            get { return this._ANEM1_inuse; }
            set { this._ANEM1_inuse = value; }
        }
        public String ANEM1_ip
        {
            get { return this._ANEM1_ip; }
            set { this._ANEM1_ip = value; }
        }
        public String ANEM1_port
        {
            get { return this._ANEM1_port; }
            set { this._ANEM1_port = value; }
        }
        public String ANEM1_inputtype
        {
            get { return this._ANEM1_inputtype; }
            set { this._ANEM1_inputtype = value; }
        }
        public String ANEM1_HEADER
        {
            get { return this._ANEM1_HEADER; }
            set { this._ANEM1_HEADER = value; }
        }
        public String ANEM2_inuse
        {
            get { return this._ANEM2_inuse; }
            set { this._ANEM2_inuse = value; }
        }
        public String ANEM2_ip
        {
            get { return this._ANEM2_ip; }
            set { this._ANEM2_ip = value; }
        }
        public String ANEM2_port
        {
            get { return this._ANEM2_port; }
            set { this._ANEM2_port = value; }
        }
        public String ANEM2_inputtype
        {
            get { return this._ANEM2_inputtype; }
            set { this._ANEM2_inputtype = value; }
        }
        public String ANEM2_HEADER
        {
            get { return this._ANEM2_HEADER; }
            set { this._ANEM2_HEADER = value; }
        }
        public String ANEM3_inuse
        {
            get { return this._ANEM3_inuse; }
            set { this._ANEM3_inuse = value; }
        }
        public String ANEM3_ip
        {
            get { return this._ANEM3_ip; }
            set { this._ANEM3_ip = value; }
        }
        public String ANEM3_port
        {
            get { return this._ANEM3_port; }
            set { this._ANEM3_port = value; }
        }
        public String ANEM3_inputtype
        {
            get { return this._ANEM3_inputtype; }
            set { this._ANEM3_inputtype = value; }
        }
        public String ANEM3_HEADER
        {
            get { return this._ANEM3_HEADER; }
            set { this._ANEM3_HEADER = value; }
        }
        public String GYRO_inuse
        {
            get { return this._GYRO_inuse; }
            set { this._GYRO_inuse = value; }
        }
        public String GYRO_ip
        {
            get { return this._GYRO_ip; }
            set { this._GYRO_ip = value; }
        }
        public String GYRO_port
        {
            get { return this._GYRO_port; }
            set { this._GYRO_port = value; }
        }
        public String GYRO_inputtype
        {
            get { return this._GYRO_inputtype; }
            set { this._GYRO_inputtype = value; }
        }
        public String GYRO_HEADER
        {
            get { return this._GYRO_HEADER; }
            set { this._GYRO_HEADER = value; }
        }
        public String GPS_inuse
        {
            get { return this._GPS_inuse; }
            set { this._GPS_inuse = value; }
        }
        public String GPS_ip
        {
            get { return this._GPS_ip; }
            set { this._GPS_ip = value; }
        }
        public String GPS_port
        {
            get { return this._GPS_port; }
            set { this._GPS_port = value; }
        }
        public String GPS_inputtype
        {
            get { return this._GPS_inputtype; }
            set { this._GPS_inputtype = value; }
        }
        public String GPS_HEADER
        {
            get { return this._GPS_HEADER; }
            set { this._GPS_HEADER = value; }
        }
        public String SERIALbaudrate
        {
            get { return this._SERIALbaudrate; }
            set { this._SERIALbaudrate = value; }
        }
        public String SERIALportname
        {
            get { return this._SERIALportname; }
            set { this._SERIALportname = value; }
        }
        public String SERIALinsue
        {
            get { return this._SERIALinsue; }
            set { this._SERIALinsue = value; }
        }

        //defaults
        byte[] _chckr = Encoding.ASCII.GetBytes("false");
        String _coginuse = "1";
        String _dataloggingwindow = "1 s";
        /// <summary>
        /// A single-letter code; "m" is one of the codes ConvertToKnots accepts, and there it means
        /// metres per second.
        /// </summary>
        String _Wind_Unit = "m";
        /// <summary>
        /// Every input is on by default ("1"), and so is the serial output.
        /// </summary>
        String _ANEM1_inuse = "1";
        /// <summary>
        /// Every input defaults to the loopback address with its own port from 9991 to 9995, so the
        /// default endpoints of the five inputs are all distinct.
        /// </summary>
        String _ANEM1_ip = "127.0.0.1";
        String _ANEM1_port = "9991";
        String _ANEM1_inputtype = "TCP";
        /// <summary>
        /// Headers are compared with the first comma field of each package after the '$' split in
        /// TCPcomSingle, so they are stored without the '$'. The three anemometers share WIMWV and
        /// differ only by port.
        /// </summary>
        String _ANEM1_HEADER = "WIMWV";
        String _ANEM2_inuse = "1";
        String _ANEM2_ip = "127.0.0.1";
        String _ANEM2_port = "9992";
        String _ANEM2_inputtype = "TCP";
        String _ANEM2_HEADER = "WIMWV";
        String _ANEM3_inuse = "1";
        String _ANEM3_ip = "127.0.0.1";
        String _ANEM3_port = "9993";
        String _ANEM3_inputtype = "TCP";
        String _ANEM3_HEADER = "WIMWV";
        String _GYRO_inuse = "1";
        String _GYRO_ip = "127.0.0.1";
        String _GYRO_port = "9994";
        String _GYRO_inputtype = "TCP";
        /// <summary>
        /// HEHDT for the gyro and GPVTG for GPS match the layouts parsed in InputPulling: heading
        /// in field 1, and track in field 1 with speed in knots in field 5.
        /// </summary>
        String _GYRO_HEADER = "HEHDT";
        String _GPS_inuse = "1";
        String _GPS_ip = "127.0.0.1";
        String _GPS_port = "9995";
        String _GPS_inputtype = "TCP";
        String _GPS_HEADER = "GPVTG";
        /// <summary>
        /// Stored as text, like the baudrate string in SerialcomSingle, which is parsed with
        /// int.Parse when its port opens.
        /// </summary>
        String _SERIALbaudrate = "9600";
        /// <summary>
        /// Empty by default, so no port is preselected.
        /// </summary>
        String _SERIALportname = "";
        String _SERIALinsue = "1";
    }
}
