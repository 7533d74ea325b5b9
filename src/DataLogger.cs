/*
 * Writes two semicolon-separated text logs that rotate every hour: one for wind readings and one
 * for events, each in its own folder. Before each write, the current hour and date are compared
 * with those recorded when the file was opened; on a change, the old stream is closed and a new
 * hour-named file is started with a header. CheckFolder must run first so both folders exist.
 */
using System;
using System.IO;
using System.Text;

namespace PreciseWind
{
    internal class DataLogger
    {
        /// <summary>
        /// Read from Config once, when the class is first used; events go in a subfolder of it.
        /// </summary>
        private static string datalogpath = Config.Datalogpath;
        private static string eventlogpath = Config.Datalogpath + @"\Events";
        FileStream logstream;
        DateTime logginghour;
        FileStream eventstream;
        DateTime eventlogginghour;
        string _newline = "\r\n";
        /// <summary>
        /// CreateDirectory does nothing for a folder that already exists, so repeated calls are
        /// harmless.
        /// </summary>
        public void CheckFolder()
        {
            Directory.CreateDirectory(datalogpath);
            Directory.CreateDirectory(eventlogpath);
        }

        public void CreateNewLogFile(string windunit)
        {
            DateTime today = DateTime.Now;
            // The hour-level name makes every write within one clock hour go to the same file.
            string todayname = today.ToString("yyyyMMddHH");
            if (logstream != null)
            {
                logstream.Flush();
                logstream.Close();
                logstream.Dispose();
                logstream = null;
            }
            logstream = new FileStream(datalogpath + @"\" + todayname + ".txt", FileMode.OpenOrCreate);

            string headertext = "Time" + ";" + "TW Magnitude(" + windunit + ")" + ";" + "TW Angle" + ";" + "AW Magnitude(" + windunit + ")" + ";" + "AW Angle" + _newline;
            byte[] headerbyte = new UTF8Encoding(true).GetBytes(headertext);
            logstream.Write(headerbyte, 0, headerbyte.Length);
            logginghour = today;
        }
        public void WriteInLogFile(string writethis, string windunit)
        {
            DateTime today = DateTime.Now;
            // On the first call logginghour is the default DateTime, whose date never matches
            // today, so a file is always opened. The date check makes the same hour on a later day
            // rotate too.
            if ((today.Hour != logginghour.Hour) || (today.Date != logginghour.Date))
            {
                CreateNewLogFile(windunit);
            }

            byte[] writetext = new UTF8Encoding(true).GetBytes(writethis);
            // After the header write the position is not at the end of a reopened file, so seeking
            // there appends after its earlier content.
            logstream.Seek(0, SeekOrigin.End);
            logstream.Write(writetext, 0, writetext.Length);
            // Flushing each entry puts it on disk immediately.
            logstream.Flush();
        }

        public void CreateNewEventFile()
        {
            DateTime today = DateTime.Now;
            string todayname = today.ToString("yyyyMMddHH");
            if (eventstream != null)
            {
                eventstream.Flush();
                eventstream.Close();
                eventstream.Dispose();
                eventstream = null;
            }
            eventstream = new FileStream(eventlogpath + @"\" + todayname + @"_Events.txt", FileMode.OpenOrCreate);

            string headertext = "Time" + ";" + "Event" + _newline;
            byte[] headerbyte = new UTF8Encoding(true).GetBytes(headertext);
            eventstream.Write(headerbyte, 0, headerbyte.Length);
            eventlogginghour = today;
        }
        public void WriteEventInFile(string writethis)
        {
            DateTime today = DateTime.Now;
            // Same rotation rule as the data log, using the event file's own opening hour.
            if ((today.Hour != eventlogginghour.Hour) || (today.Date != eventlogginghour.Date))
            {
                CreateNewEventFile();
            }

            byte[] writetext = new UTF8Encoding(true).GetBytes(writethis);
            eventstream.Seek(0, SeekOrigin.End);
            eventstream.Write(writetext, 0, writetext.Length);
            eventstream.Flush();
        }
    }
}
