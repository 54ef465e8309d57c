using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.MarkDown.ImageRedraws
{
    /// <summary>
    /// スタンプの配置: one stamp on one image at Location, in the image's own pixels.
    /// </summary>
    public class MMDStampTo : INotifyPropertyChanged
    {
        private MMDImageRedrawer redrawer;
        private MMDStamp stamp;
        // Location kept as its four numbers.
        private double x, y, width, height;

        /// <summary>
        /// A new stamp starts at the top-left corner at its own size (64 x 64 when its image
        /// can't be read).
        /// </summary>
        public MMDStampTo(MMDImageRedrawer _redrawer, MMDStamp _stamp)
        {
            redrawer = _redrawer;
            stamp = _stamp;
            var src = stamp?.Source;
            width = src != null ? src.Width : 64.0;
            height = src != null ? src.Height : 64.0;
        }

        public MMDStampTo(MMDImageRedrawer _redrawer, XElement xe)
        {
            redrawer = _redrawer;
            Load(xe);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public MMDImageRedrawer Redrawer { get { return redrawer; } }
        public MMDStamp Stamp { get { return stamp; } }

        /// <summary>
        /// 配置
        /// </summary>
        public Rect Location
        {
            get { return new Rect(x, y, width, height); }
            set
            {
                x = value.X;
                y = value.Y;
                width = value.Width;
                height = value.Height;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Location"));
            }
        }

        /// <summary>
        /// XML操作: the stamp's path and the location.
        /// </summary>
        public void Save(XElement xe)
        {
            xe.SetV("Stamp", stamp?.Url ?? string.Empty);
            xe.SetV("X", x.ToString(CultureInfo.InvariantCulture));
            xe.SetV("Y", y.ToString(CultureInfo.InvariantCulture));
            xe.SetV("Width", width.ToString(CultureInfo.InvariantCulture));
            xe.SetV("Height", height.ToString(CultureInfo.InvariantCulture));
        }

        public void Load(XElement xe)
        {
            var url = xe.GetV("Stamp");
            stamp = string.IsNullOrEmpty(url) ? null : new MMDStamp(url);
            double.TryParse(xe.GetV("X"), NumberStyles.Float, CultureInfo.InvariantCulture, out x);
            double.TryParse(xe.GetV("Y"), NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            double.TryParse(xe.GetV("Width"), NumberStyles.Float, CultureInfo.InvariantCulture, out width);
            double.TryParse(xe.GetV("Height"), NumberStyles.Float, CultureInfo.InvariantCulture, out height);
        }
    }
}
