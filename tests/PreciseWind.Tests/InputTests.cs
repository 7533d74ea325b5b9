/*
 * Tests the input connections against loopback Instrument listeners, in two ways. Some tests drive
 * a TCPcomSingle directly through StartInputCon and InputPulling and check its buffers. Others go
 * through the window's Start button and timer tick and read the label, the log box and the event
 * file. Each sentence is sent, which waits 100 ms, before the poll that should read it. Every test
 * opens the window first, because the inputs find their log box through Application.OpenForms.
 */
using System;
using PreciseWind;
using Xunit;

namespace PreciseWind.Tests
{
    public class InputTests : BridgeTest
    {
        /// <summary>
        /// Sets the same fields as MainForm.newinput, and fails the test at once if the connection
        /// is refused.
        /// </summary>
        static TCPcomSingle Connect(Instrument instrument, string instrumenttype, string header)
        {
            TCPcomSingle input = new TCPcomSingle();
            input.conname = instrumenttype;
            input.instrumenttype = instrumenttype;
            input.inuse = true;
            input.ip = "127.0.0.1";
            input.portno = int.Parse(instrument.Port);
            input.header = header;
            Assert.True(input.StartInputCon());
            return input;
        }

        static double LatestTrack(TCPcomSingle input)
        {
            // Takes the slot just before Circularindex as the newest, like bufferslot(input, 1),
            // but without wrapping, so it holds only while Circularindex is at least 1.
            return input.GPS_Data_Buffer_Array[input.Circularindex - 1].track_made_good;
        }

        [Fact]
        public void Mwv_in_metres_a_second_gives_knots_and_radians_and_hdt_the_heading()
        {
            Bridge.Open();
            using (Instrument anemometer = new Instrument())
            using (Instrument gyrocompass = new Instrument())
            {
                TCPcomSingle anem = Connect(anemometer, "anem", "WIMWV");
                TCPcomSingle gyro = Connect(gyrocompass, "gyro", "HEHDT");
                anemometer.Send("WIMWV,090.0,R,5.0,M,A");
                gyrocompass.Send("HEHDT,180.0,T");

                Assert.Equal(1, anem.InputPulling());
                Assert.Equal(1, gyro.InputPulling());

                Wind_data wind = anem.Wind_Data_Buffer_Array[anem.Circularindex - 1];
                // 5 m/s divided by 0.514444 m/s per knot gives about 9.719 knots.
                Assert.Equal(5.0 / 0.514444, wind.apparentspeed, 6);
                // 090° relative to the bow becomes π/2 radians, and the 180° heading below becomes
                // π.
                Assert.Equal(Math.PI / 2, wind.apparentradangle, 6);
                Assert.Equal(Math.PI, gyro.lastgyro_data.true_radheading, 6);
            }
        }

        [Fact]
        public void A_poll_before_the_first_reading_leaves_the_buffer_to_be_filled_by_it()
        {
            Bridge.Open();
            using (Instrument anemometer = new Instrument())
            {
                TCPcomSingle anem = Connect(anemometer, "anem", "WIMWV");
                // An empty poll still returns 1, so nothing has run out yet.
                Assert.Equal(1, anem.InputPulling());
                anemometer.Send("WIMWV,090.0,R,10.0,N,A");
                anem.InputPulling();

                // Slot Windbufferlength - 1 is where bufferslot(input, 1) points while
                // Circularindex is 0, so the reading after the empty poll is expected there. A
                // value already in knots ("N") passes through unchanged.
                Assert.Equal(10.0, anem.Wind_Data_Buffer_Array[Config.Windbufferlength - 1].apparentspeed);
            }
        }

        [Fact]
        public void Vtg_track_is_field_1_with_cog_on_and_the_gyro_heading_with_cog_off()
        {
            Bridge.Open();
            using (Instrument receiver = new Instrument())
            {
                TCPcomSingle gps = Connect(receiver, "gps", "GPVTG");
                // This heading, in radians, stands in for the gyro heading that polltimer_Tick
                // copies into the GPS input each tick.
                gps.lastgyro_data = new Gyro_data(1.0);

                gps.coginuse = true;
                receiver.Send("GPVTG,090.0,T,,M,10.0,N,18.5,K,A");
                gps.InputPulling();
                // With COG on, the true track 090° becomes π/2, and speed over ground comes from
                // the knots field, 10.0.
                Assert.Equal(Math.PI / 2, LatestTrack(gps), 6);
                Assert.Equal(10.0, gps.GPS_Data_Buffer_Array[gps.Circularindex - 1].sog_knots);

                gps.coginuse = false;
                receiver.Send("GPVTG,090.0,T,,M,10.0,N,18.5,K,A");
                gps.InputPulling();
                // With COG off, the track ignores the sentence and equals the stored gyro heading
                // of 1.0 exactly.
                Assert.Equal(1.0, LatestTrack(gps));
                gps.coginuse = true;
            }
        }

        [Fact]
        public void ConvertToKnots_rejects_an_unknown_unit()
        {
            // 18.52 km/h divided by 1.852 km/h per knot gives 10 knots.
            Assert.Equal(10.0, TCPcomSingle.ConvertToKnots(18.52, "K"), 6);
            Assert.Throws<ArgumentException>(() => TCPcomSingle.ConvertToKnots(1, "x"));
        }

        // The vessel makes good its heading, 030.
        [Theory]
        [InlineData("WIMWV,000.0,R,10.0,N,A", "GPVTG,030.0,T,,M,10.0,N,18.5,K,A", "TW 0.0 n")]
        [InlineData("WIMWV,030.0,R,12.3,N,A", "GPVTG,030.0,T,,M,0.0,N,0.0,K,A", "TW 12.3 n 30°  AW 12.3 n 30°")]
        [InlineData("WIMWV,045.0,R,14.14,N,A", "GPVTG,030.0,T,,M,10.0,N,18.5,K,A", "TW 10.0 n 90°  AW 14.1 n 45°")]
        public void True_wind_is_the_apparent_wind_plus_the_vessel_motion(string mwv, string vtg, string expected)
        {
            MainForm form = Bridge.Open();
            using (Instrument anemometer = new Instrument())
            using (Instrument gyrocompass = new Instrument())
            using (Instrument receiver = new Instrument())
            {
                Bridge.Settings(form).Wind_Unit = "n";
                Bridge.Start(form, anemometer, gyrocompass, receiver);
                anemometer.Send(mwv);
                gyrocompass.Send("HEHDT,030.0,T");
                receiver.Send(vtg);
                form.polltimer_Tick(null, EventArgs.Empty);

                Assert.StartsWith(expected, Bridge.Text(form, "windlbl"));
            }
        }

        [Fact]
        public void Start_polls_the_inputs_that_connect_and_Stop_and_Start_reconnect()
        {
            MainForm form = Bridge.Open();
            using (Instrument anemometer = new Instrument())
            {
                XmlData settings = Bridge.Settings(form);
                settings.ANEM2_inuse = "1";
                // The listener stops when disposed, so ANEM2 is pointed at a closed port and its
                // connection must fail.
                using (Instrument closed = new Instrument())
                {
                    settings.ANEM2_port = closed.Port;
                }
                Bridge.Start(form, anemometer);
                // Only the failed input is logged; ANEM1 still connects and is polled.
                Assert.Contains("Please check the ANEM2connection.", Bridge.Text(form, "logtxtbox"));
                anemometer.Send("WIMWV,045.0,R,10.0,M,A");
                form.polltimer_Tick(null, EventArgs.Empty);
                Assert.StartsWith("TW 10.0 m 45°  AW 10.0 m 45°", Bridge.Text(form, "windlbl"));

                Bridge.Click(form, "stopbtn");
                // A read of 0 bytes means the instrument saw its connection closed by Stop.
                Assert.Equal(0, anemometer.Client.GetStream().Read(new byte[1], 0, 1));
            }
            using (Instrument restarted = new Instrument())
            {
                // Start builds fresh inputs, so the same window connects to a new listener.
                Bridge.Start(form, restarted);
                restarted.Send("WIMWV,090.0,R,10.0,M,A");
                form.polltimer_Tick(null, EventArgs.Empty);
                Assert.StartsWith("TW 10.0 m 90°", Bridge.Text(form, "windlbl"));
            }
        }

        [Fact]
        public void A_malformed_sentence_and_silence_are_misses_that_stop_the_input_once()
        {
            MainForm form = Bridge.Open();
            using (Instrument anemometer = new Instrument())
            using (Instrument gyrocompass = new Instrument())
            using (Instrument receiver = new Instrument())
            {
                Bridge.Start(form, anemometer, gyrocompass, receiver);
                // "ten" cannot be a speed, so this sentence counts as a miss, like the silence
                // that follows.
                anemometer.Send("WIMWV,045.0,R,ten,M,A");
                // Tcptimeout - 1 ticks must pass with nothing logged for ANEM1.
                for (int i = 1; i < Config.Tcptimeout; i++)
                {
                    form.polltimer_Tick(null, EventArgs.Empty);
                }
                Assert.DoesNotContain("ANEM1", Bridge.Text(form, "logtxtbox"));

                form.polltimer_Tick(null, EventArgs.Empty);
                // By the second extra tick the input is expected to have stopped. It is then out
                // of the polled list, so "ANEM1" must appear in the log only once.
                form.polltimer_Tick(null, EventArgs.Empty);
                string log = Bridge.Text(form, "logtxtbox");
                Assert.Contains("ANEM1 Signal lost.", log);
                Assert.Equal(log.IndexOf("ANEM1"), log.LastIndexOf("ANEM1"));
                // With no anemometer left in the polled list, the tick clears the label and
                // returns.
                Assert.Equal("", Bridge.Text(form, "windlbl"));
                // All three time out in one tick and share the hour's event file.
                string[] events = Bridge.ReadLines(Config.Datalogpath + "\\Events\\" + DateTime.Now.ToString("yyyyMMddHH") + "_Events.txt");
                // ANEM1, GYRO and GPS are polled in that order, so ANEM1's event is third from the
                // end and GPS's is last.
                Assert.EndsWith("] ANEM1Nothing to read.", events[events.Length - 3]);
                Assert.EndsWith("] GPSNothing to read.", events[events.Length - 1]);
            }
        }
    }
}
