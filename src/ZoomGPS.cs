/*
 * Converts latitude and longitude at a zoom level into Web Mercator tile column and row, or holds
 * indices set directly.
 */
using System;

namespace TileDownloader
{
    class ZoomGPS
    {
        public ZoomGPS()
        {

        }
        public ZoomGPS(double latitude, double longitude, int zoom)
        {
            double phi = latitude * Math.PI / 180;
            Zoom = zoom;
            X = (int)((longitude + 180) / 360 * (1 << zoom));
            // For example, latitude 60 at zoom 2 gives Y 1.
            Y = (int)((1 - Math.Log(Math.Tan(phi) + 1 / Math.Cos(phi)) / Math.PI) / 2 * (1 << zoom));
        }

        public int Zoom { get;set; }
        public int X { get;set; }
        public int Y { get;set; }
    }
}
