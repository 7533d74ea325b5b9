using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PreciseWind;
using Xunit;

// The tests share Application.OpenForms, the settings file and the log files.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PreciseWind.Tests
{
    /// <summary>
    /// Opens the main window as Program does and works its buttons, grid and timer tick.
    /// </summary>
    internal static class Bridge
    {
        /// <summary>
        /// The window with the default settings, whatever was saved, but with every input and the
        /// serial output off and a logging window that the tests do not reach.
        /// </summary>
        public static MainForm Open()
        {
            MainForm form = new MainForm();
            form.Show();
            XmlData settings = Settings(form);
            foreach (PropertyInfo property in typeof(XmlData).GetProperties())
            {
                property.SetValue(settings, property.GetValue(new XmlData()));
            }
            settings.ANEM1_inuse = settings.ANEM2_inuse = settings.ANEM3_inuse = "0";
            settings.GYRO_inuse = settings.GPS_inuse = settings.SERIALinsue = "0";
            settings.dataloggingwindow = "10 min";
            return form;
        }

        /// <summary>
        /// Points ANEM1, GYRO and GPS at the instruments given and presses Start.
        /// </summary>
        public static void Start(MainForm form, Instrument anemometer, Instrument gyrocompass = null, Instrument receiver = null)
        {
            XmlData settings = Settings(form);
            settings.ANEM1_inuse = "1";
            settings.ANEM1_port = anemometer.Port;
            if (gyrocompass != null)
            {
                settings.GYRO_inuse = settings.GPS_inuse = "1";
                settings.GYRO_port = gyrocompass.Port;
                settings.GPS_port = receiver.Port;
            }
            Click(form, "startbtn");
        }

        public static XmlData Settings(MainForm form)
        {
            return (XmlData)((PropertyGrid)form.Controls["settingsgrid"]).SelectedObject;
        }

        public static void Click(MainForm form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        public static string Text(MainForm form, string control)
        {
            return form.Controls[control].Text;
        }

        public static string[] ReadLines(string path)
        {
            if (!File.Exists(path))
            {
                return new string[0];
            }
            // The program's loggers hold the file open.
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public static string Checksum(string body)
        {
            int checksum = 0;
            foreach (char c in body)
            {
                checksum ^= c;
            }
            return checksum.ToString("X2");
        }
    }

    /// <summary>
    /// Closes every window a test left open, so that the next test's window is the one that
    /// Application.OpenForms["MainForm"] finds.
    /// </summary>
    public abstract class BridgeTest : IDisposable
    {
        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                form.Close();
            }
        }
    }

    /// <summary>
    /// An instrument on 127.0.0.1: accepts the program's connection and sends it sentences.
    /// </summary>
    internal sealed class Instrument : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        TcpClient client;

        public Instrument()
        {
            listener.Start();
        }

        public string Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port.ToString(); }
        }

        public TcpClient Client
        {
            get { return client = client ?? listener.AcceptTcpClient(); }
        }

        /// <summary>
        /// Sends "$body*checksum" and waits for it to arrive.
        /// </summary>
        public void Send(string body)
        {
            byte[] bytes = Encoding.ASCII.GetBytes("$" + body + "*" + Bridge.Checksum(body) + "\r\n");
            Client.GetStream().Write(bytes, 0, bytes.Length);
            Thread.Sleep(100);
        }

        public void Dispose()
        {
            client?.Close();
            listener.Stop();
        }
    }
}
