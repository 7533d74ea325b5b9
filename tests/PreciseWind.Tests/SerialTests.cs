/*
 * Tests the serial output through a socat pseudo-terminal pair. SerialcomSingle writes to one end,
 * and a SerialPort opened by the test reads the other. Each test uses its own temporary folder for
 * the two links, kills socat when done and then deletes the folder. The last test needs no pair:
 * it leaves the port name at its default.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using PreciseWind;
using Xunit;

namespace PreciseWind.Tests
{
    /// <summary>
    /// Needs socat and, preloaded, the library that stubs/serialpair.sh builds.
    /// </summary>
    public class SerialTests : BridgeTest
    {
        /// <summary>
        /// A socat pseudo-terminal pair, once both links stand.
        /// </summary>
        static Process Pair(string programend, string readerend)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(programend));
            // Raw mode with echo off keeps the bytes unchanged and stops anything written from
            // being echoed back.
            Process pair = Process.Start("socat", "pty,raw,echo=0,link=" + programend + " pty,raw,echo=0,link=" + readerend);
            // Waits at most 50 × 100 ms = 5 s for socat to create the reader link, and goes on
            // even if it never appears.
            for (int i = 0; i < 50 && !File.Exists(readerend); i++)
            {
                Thread.Sleep(100);
            }
            return pair;
        }

        [Fact]
        public void The_true_wind_goes_out_as_an_mwv_sentence_with_its_checksum()
        {
            // A fresh GUID folder keeps the links of different runs apart.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string programend = Path.Combine(folder, "program");
            string readerend = Path.Combine(folder, "reader");
            using (Process pair = Pair(programend, readerend))
            using (Instrument anemometer = new Instrument())
            using (Instrument gyrocompass = new Instrument())
            using (Instrument receiver = new Instrument())
            {
                SerialPort reader = new SerialPort(readerend);
                // A five-second timeout makes missing output fail the test instead of hanging it.
                reader.ReadTimeout = 5000;
                reader.NewLine = "\r\n";
                reader.Open();
                MainForm form = Bridge.Open();
                XmlData settings = Bridge.Settings(form);
                settings.SERIALinsue = "1";
                settings.SERIALportname = programend;
                settings.Wind_Unit = "n";
                Bridge.Start(form, anemometer, gyrocompass, receiver);
                anemometer.Send("WIMWV,045.0,R,14.14,N,A");
                gyrocompass.Send("HEHDT,030.0,T");
                receiver.Send("GPVTG,030.0,T,,M,10.0,N,18.5,K,A");
                form.polltimer_Tick(null, EventArgs.Empty);

                // These are the numbers of the third true-wind case: 10 kn from 90°, formatted
                // "0.0". Wind_Unit "n" is upper-cased to N, and the checksum is the XOR of the
                // body.
                Assert.Equal("$WIMWV,90.0,T,10.0,N,A*" + Bridge.Checksum("WIMWV,90.0,T,10.0,N,A"), reader.ReadLine());
                reader.Close();
                // Disposing a Process does not end it, so socat is killed before the folder with
                // its links is deleted.
                pair.Kill();
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void The_port_opens_at_the_set_baud_rate_and_Stop_closes_it_even_before_a_start()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            using (Process pair = Pair(Path.Combine(folder, "program"), Path.Combine(folder, "reader")))
            {
                Bridge.Open();
                SerialcomSingle serial = new SerialcomSingle();
                serial.portname = Path.Combine(folder, "program");
                // The baud rate is set as text and must come out as the integer 4800.
                serial.baudrate = "4800";

                Assert.True(serial.StartOUTPUTCon());
                Assert.Equal(4800, serial.serialport.BaudRate);
                serial.StopOUTPUTCon();
                Assert.False(serial.connected);
                Assert.False(serial.serialport.IsOpen);
                // Stopping an output that never started must not throw.
                new SerialcomSingle().StopOUTPUTCon();
                pair.Kill();
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void An_empty_port_name_is_logged_as_an_invalid_com_port_and_the_inputs_run()
        {
            MainForm form = Bridge.Open();
            using (Instrument anemometer = new Instrument())
            {
                // The port name keeps its default, so opening the port fails.
                Bridge.Settings(form).SERIALinsue = "1";
                Bridge.Start(form, anemometer);
                anemometer.Send("WIMWV,045.0,R,10.0,M,A");
                form.polltimer_Tick(null, EventArgs.Empty);

                // The serial error must be the first line in the log, and the tick must still show
                // the wind.
                Assert.StartsWith("Invalid COM port.", Bridge.Text(form, "logtxtbox"));
                Assert.StartsWith("TW 10.0 m 45°", Bridge.Text(form, "windlbl"));
            }
        }
    }
}
