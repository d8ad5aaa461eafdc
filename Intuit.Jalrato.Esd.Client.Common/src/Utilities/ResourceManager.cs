using System;
using System.Drawing;
using System.IO;
using System.Net;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// Loads the images and icons that applications name for the update dialogs, from a file or
    /// a URL.
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// An absolute URI stays as it is; a path is made absolute against the program's folder.
        /// </summary>
        public static string QualifyLocation(string location)
        {
            Uri uri;
            if (Uri.TryCreate(location, UriKind.Absolute, out uri) && !uri.IsFile)
            {
                return location;
            }
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, location));
        }

        public static Image GetImage(string location)
        {
            return Image.FromStream(Open(location));
        }

        public static Icon GetIcon(string location)
        {
            using (Stream stream = Open(location))
            {
                return new Icon(stream);
            }
        }

        private static Stream Open(string location)
        {
            string qualified = QualifyLocation(location);
            if (File.Exists(qualified))
            {
                return new MemoryStream(File.ReadAllBytes(qualified));
            }
            using (var client = new WebClient())
            {
                return new MemoryStream(client.DownloadData(qualified));
            }
        }
    }
}
