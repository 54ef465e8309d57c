using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.MarkDown.ImageRedraws
{
    /// <summary>
    /// スタンプ: an image file that is drawn over part of another image.
    /// </summary>
    public class MMDStamp
    {
        private string url;
        private string name;
        private ImageSource source;

        public MMDStamp(string _url)
        {
            url = _url;
            name = Path.GetFileName(url);
        }

        /// <summary>
        /// スタンプの在り処
        /// </summary>
        public string Url { get { return url; } }
        /// <summary>
        /// スタンプの名前
        /// </summary>
        public string Name { get { return name; } }
        /// <summary>
        /// 画像: read from Url on first use; null when the file is missing.
        /// </summary>
        public ImageSource Source { get { return _GetSource(); } }

        protected ImageSource _GetSource()
        {
            if (source != null || !File.Exists(url))
                return source;
            using (var fs = File.OpenRead(url))
            {
                var bd = BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                bd.Frames[0].Freeze();
                source = bd.Frames[0];
            }
            return source;
        }

        /// <summary>
        /// The png, bmp and jpg files of a folder, by name; none when the folder is missing.
        /// </summary>
        public static IList<MMDStamp> LoadFolder(string folder)
        {
            if (!Directory.Exists(folder))
                return new List<MMDStamp>();
            return Directory.GetFiles(folder)
                .Where(f => f.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase)
                    || f.EndsWith(".bmp", StringComparison.CurrentCultureIgnoreCase)
                    || f.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase))
                .OrderBy(f => f)
                .Select(f => new MMDStamp(f))
                .ToList();
        }
    }
}
