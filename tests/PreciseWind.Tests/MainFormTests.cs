/*
 * Checks that the window sets up its log box, title and hull drawing, and that settings round-trip
 * through the settings file. An absent file yields the defaults, and a saved change is read back
 * by a new window.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PreciseWind;
using Xunit;

namespace PreciseWind.Tests
{
    public class MainFormTests : BridgeTest
    {
        [Fact]
        public void The_window_holds_the_log_box_the_connections_use_and_draws_the_hull()
        {
            MainForm form = Bridge.Open();

            // This is the exact lookup the connection classes use to reach the log box.
            Assert.IsType<TextBox>(Application.OpenForms["MainForm"].Controls["logtxtbox"]);
            Assert.Equal(Config.AppName + " " + Config.Version, form.Text);
            PictureBox windpbx = (PictureBox)form.Controls["windpbx"];
            // The form's Load has drawn the vessel, so the centre pixel of the picture is expected
            // to be the hull colour.
            Color centre = ((Bitmap)windpbx.Image).GetPixel(windpbx.Width / 2, windpbx.Height / 2);
            Assert.Equal(Color.DarkOrange.ToArgb(), centre.ToArgb());
        }

        [Fact]
        public void Saved_settings_are_read_back_and_an_absent_file_gives_the_defaults()
        {
            // The test deletes the real settings file, so any existing content is kept here and
            // written back in finally.
            string kept = File.Exists(Config.Configpath) ? File.ReadAllText(Config.Configpath) : null;
            File.Delete(Config.Configpath);
            try
            {
                MainForm form = new MainForm();
                form.Show();
                // With no file, Load falls back to new XmlData(), so every value is a default.
                Assert.Equal(new XmlData().ANEM1_port, Bridge.Settings(form).ANEM1_port);
                Bridge.Settings(form).Wind_Unit = "k";
                Bridge.Click(form, "savebtn");
                Assert.Contains("Settings saved.", Bridge.Text(form, "logtxtbox"));
                form.Close();

                // A second window reads the file that Save wrote, and the change made before
                // saving must survive.
                MainForm reopened = new MainForm();
                reopened.Show();
                Assert.Equal("k", Bridge.Settings(reopened).Wind_Unit);
            }
            finally
            {
                File.Delete(Config.Configpath);
                if (kept != null)
                {
                    File.WriteAllText(Config.Configpath, kept);
                }
            }
        }
    }
}
