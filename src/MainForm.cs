/*
 * Lets the user pick a tile layer, a zoom level and a north-west and south-east corner, converts
 * both corners to tile indices through ZoomGPS, and asks the chosen Layer to download every tile
 * in the rectangle between them. Any parse or download error ends the loop and its message
 * replaces the status text.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace TileDownloader
{
    class MainForm : Form
    {
        /// <summary>
        /// DisplayMember makes the list show each Layer's Dir property.
        /// </summary>
        internal ComboBox layers = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Dir" };
        /// <summary>
        /// The cap of 19 keeps the shift in ZoomGPS well inside int range.
        /// </summary>
        internal NumericUpDown zoom = new NumericUpDown { Maximum = 19 };
        internal TextBox north = new TextBox(), west = new TextBox(), south = new TextBox(), east = new TextBox();
        internal Button download = new Button { Text = "Download" };
        internal Label status = new Label { AutoSize = true };

        public MainForm()
        {
            Text = "TileDownloader";
            Width = 600;
            layers.Items.AddRange(new[] { Layer.GetLayerOSM(), Layer.GetLayerMapQuest(), Layer.GetLayerBicycleMap() });
            // Selecting the first layer up front keeps SelectedItem from being null on the first
            // click.
            layers.SelectedIndex = 0;
            download.Click += Download_Click;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { layers, new Label { Text = "Zoom" }, zoom,
                new Label { Text = "NW latitude" }, north, new Label { Text = "NW longitude" }, west,
                new Label { Text = "SE latitude" }, south, new Label { Text = "SE longitude" }, east,
                download, status });
            Controls.Add(panel);
        }

        void Download_Click(object sender, EventArgs e)
        {
            try
            {
                var layer = (Layer)layers.SelectedItem;
                // Parsing uses the current culture, and empty or malformed text throws
                // FormatException, which the catch below displays.
                var from = new ZoomGPS(double.Parse(north.Text), double.Parse(west.Text), (int)zoom.Value);
                var to = new ZoomGPS(double.Parse(south.Text), double.Parse(east.Text), (int)zoom.Value);
                // One client is created per click and reused for every tile in the loop.
                var client = new WebClient();
                int count = 0;
                // Both bounds are inclusive, and tile Y grows southward, so the north-west corner
                // gives the smaller indices; a reversed box runs no iterations and reports 0
                // tiles.
                for (int x = from.X; x <= to.X; x++)
                    for (int y = from.Y; y <= to.Y; y++, count++)
                        layer.Download(ref client, new ZoomGPS { Zoom = from.Zoom, X = x, Y = y });
                // This line is reached only if every tile download returned without throwing.
                status.Text = count + " tiles downloaded.";
            }
            catch (Exception ex)
            {
                status.Text = ex.Message;
            }
        }
    }
}
