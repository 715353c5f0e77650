/*
 * Downloads map tiles for a zoom/X/Y position from a tile server into a local folder tree, with
 * one Layer per server. Href builds the server base address and picks a random subdomain on each
 * read. Download appends Zoom/X/Y.png to both that address and Dir. On a WebException it checks
 * name resolution, swaps in a fresh WebClient through the ref parameter and retries until the
 * failure counter gives up.
 */
using System;
using System.IO;
using System.Net;
using System.Resources;

namespace TileDownloader
{
    class Layer
    {
        /// <summary>
        /// Static, so all layers share one generator for picking subdomains.
        /// </summary>
        protected static Random random = new Random();
 
        string[] subdomain;
        string href;
        int downloadError = 0;

        public Layer()
        {

        }
        public Layer(string href, string[] subdomain = null)
        {
            Href = href;
            this.subdomain = subdomain;
        }

        public string Dir
        {
            get;set;
        }

        public string Href
        {
            get
            {
                // A subdomain is chosen on every read, so successive tiles can spread across the
                // listed hosts.
                if (subdomain != null && subdomain.Length > 0)
                    return string.Format(href, subdomain[random.Next(0, subdomain.Length)]);
                else
                    return href;
            }
            set
            {
                href = value;
            }
        }

        public void
        Download(ref WebClient client, ZoomGPS gps)
        {
            try
            {
                // The folder must exist before DownloadFile writes into it.
                Directory.CreateDirectory(Path.Combine(Dir, gps.Zoom + "/" + gps.X));

                // Href ends with "/", so Zoom 5, X 10 and Y 12 give Href + "5/10/12.png", saved
                // under Dir at the same relative path.
                client.DownloadFile(Path.Combine(Href, gps.Zoom + "/" + gps.X + "/" + gps.Y + ".png"), Path.Combine(Dir, gps.Zoom + "/" + gps.X + "/" + gps.Y + ".png"));
                downloadError = 0;
            }
            catch (WebException)
            {
                CheckInternet();

                // Counts the WebExceptions in a row: the counter is reset when a tile is
                // downloaded or given up, so the eleventh failure in a row rethrows.
                if (downloadError++ >= 10)
                {
                    downloadError = 0;
                    throw;
                }
                // The caller's client is replaced through ref, so the caller keeps the new client
                // after the retry.
                client.Dispose();
                client = new WebClient();
                Download(ref client, gps);

            }
        }

        public static bool CheckInternet()
        {
            try
            {
                var ips = Dns.GetHostAddresses("www.google.com");
                if (ips[0].ToString().Length > 6)
                    return false;

                return true;
            }
            catch 
            {
                // Any failure to resolve the host is rethrown as a plain Exception with a message
                // from the main form's resources.
                var resourceManager = new ResourceManager(typeof(MainForm));
                throw new Exception(resourceManager.GetString("internetMissed.Title") + " " + resourceManager.GetString("internetMissed.Down"));
            }
        }

        public static Layer GetLayerOSM()
        {
            // Setting subdomain after Href works because the getter reads subdomain only when it
            // is called.
            return new Layer
                       {
                           Dir = @"Standard",
                           Href = "http://{0}.tile.openstreetmap.org/",
                           subdomain = new[] {"a", "b", "c"}
                       };
        }

        public static Layer GetLayerMapQuest()
        {
            return new Layer
                       {
                           Dir = @"MapQuestOpen",
                           Href = "http://otile{0}.mqcdn.com/tiles/1.0.0/osm/",
                           subdomain = new[] {"1", "2", "3", "4"}
                       };
        }

        public static Layer GetLayerBicycleMap()
        {
            return new Layer
                       {
                           Dir = @"BicycleMap",
                           Href = "http://{0}.tile.thunderforest.com/cycle/",
                           subdomain = new[] {"a", "b", "c"}
                       };
        }
    }
}
