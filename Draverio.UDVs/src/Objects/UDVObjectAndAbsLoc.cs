/*
 * Pairs an object with an absolute Point location and persists both as XML. Save writes the
 * location as a Location value and, when the object supports file handling, writes it into a child
 * element named by its XName. Load reads Location back and takes the first child element that
 * UDVObject.LoadXml turns into an object. The XML constructor simply runs Load.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System.Globalization;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVObjectAndAbsLoc : IUDVObjectAndAbsLoc, IUDVFileHandle
    {
        IUDVObject obj;
        Point location;
        public UDVObjectAndAbsLoc(IUDVObject _obj, Point _location)
        {
            obj = _obj;
            location = _location;
        }
        public UDVObjectAndAbsLoc(UDVFileStored _fs, XElement _xe)
        {
            Load(_fs, _xe);
        }
        public IUDVObject Object { get { return obj; } }
        public Point Location { get { return location; } }
        public string XName { get { return "UDVObjectAndAbsLoc"; } }

        /// <summary>
        /// The call is forwarded only when the wrapped object implements IUDVFileHandle; otherwise
        /// nothing happens.
        /// </summary>
        public void Counter(UDVFileStored fs)
        {
            (obj as IUDVFileHandle)?.Counter(fs);
        }
        public void Save(UDVFileStored fs, XElement xe)
        {
            // Invariant culture keeps the number format independent of the machine's culture
            // settings.
            xe.SetV("Location", location.ToString(CultureInfo.InvariantCulture));
            // An object without file handling writes no child element, so Load would then leave
            // Object null.
            if (obj is IUDVFileHandle)
            {
                var o = (IUDVFileHandle)obj;
                o.Save(fs, xe.AddC(o.XName));
            }
        }
        public void Load(UDVFileStored fs, XElement xe)
        {
            // obj is reset first, so if no child element yields an object, Object ends up null.
            // Only the first child that loads is kept.
            location = Point.Parse(xe.GetV("Location"));
            obj = null;
            foreach (var e in xe.Elements())
            {
                obj = UDVObject.LoadXml(fs, e);
                if (obj != null) break;
            }
        }
    }
}
