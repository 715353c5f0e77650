/*
 * Checks that a failed download raises a plain Exception with a resource-based message, and that
 * the form reports parse errors and fetches the expected tiles.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;
using Xunit;

namespace TileDownloader
{
    public class Tests
    {
        [Fact]
        public void FailedDownloadThrowsNoInternet()
        {
            var resourceManager = new ResourceManager(typeof(MainForm));
            var client = new WebClient();
            // Assert.Throws requires the exact type, so throwing any subclass of Exception fails
            // this test.
            var error = Assert.Throws<Exception>(() => Layer.GetLayerOSM().Download(ref client, new ZoomGPS { Zoom = 0, X = 1, Y = 0 }));
            Assert.Equal(resourceManager.GetString("internetMissed.Title") + " " + resourceManager.GetString("internetMissed.Down"), error.Message);
        }

        [Fact]
        public void DownloadButtonFetchesTheAreaOfTheChosenLayer()
        {
            var form = new MainForm();
            form.Show();
            form.download.PerformClick();
            // With every field empty the first parse throws, so the status must show that
            // FormatException's message.
            Assert.Equal(Assert.Throws<FormatException>(() => double.Parse("")).Message, form.status.Text);

            form.layers.SelectedIndex = 2;
            form.zoom.Value = 2;
            form.north.Text = "60";
            form.west.Text = "-100";
            form.south.Text = "10";
            form.east.Text = "20";
            form.download.PerformClick();
            // At zoom 2 these corners map to X 0 through 2 and Y 1, so exactly three tile files
            // are expected.
            Assert.Equal(new[] { "0", "1", "2" }.Select(x => Path.Combine("BicycleMap", "2", x, "1.png")),
                Directory.GetFiles("BicycleMap", "*", SearchOption.AllDirectories).OrderBy(f => f));
            Assert.Equal("3 tiles downloaded.", form.status.Text);
            form.Close();
        }
    }
}
