/*
 * Checks that a two-second logging window makes the second tick append one record to the current
 * hour's log file, holding the vector mean of both readings.
 */
using System;
using System.IO;
using PreciseWind;
using Xunit;

namespace PreciseWind.Tests
{
    public class DataLogTests : BridgeTest
    {
        [Fact]
        public void Each_logging_window_writes_one_record_of_its_mean_wind_to_the_hour_file()
        {
            string path = Config.Datalogpath + "\\" + DateTime.Now.ToString("yyyyMMddHH") + ".txt";
            // An absent file counts as one line, the header it gets on first write, so in either
            // case the one record brings the count to before + 1.
            int before = Math.Max(Bridge.ReadLines(path).Length, 1);
            MainForm form = Bridge.Open();
            using (Instrument anemometer = new Instrument())
            {
                Bridge.Settings(form).dataloggingwindow = "2 s";
                Bridge.Start(form, anemometer);
                anemometer.Send("WIMWV,000.0,R,10.0,M,A");
                form.polltimer_Tick(null, EventArgs.Empty);
                anemometer.Send("WIMWV,090.0,R,10.0,M,A");
                form.polltimer_Tick(null, EventArgs.Empty);
            }

            string[] lines = Bridge.ReadLines(path);
            Assert.Equal("Time;TW Magnitude(m);TW Angle;AW Magnitude(m);AW Angle", lines[0]);
            Assert.Equal(before + 1, lines.Length);
            // Two 10 m/s winds from 0° and 90° average to 10·cos 45° ≈ 7.07 from 45°, and with GPS
            // off the true wind is expected to equal the apparent wind.
            Assert.EndsWith(";7.1;45;7.1;45", lines[lines.Length - 1]);
        }
    }
}
