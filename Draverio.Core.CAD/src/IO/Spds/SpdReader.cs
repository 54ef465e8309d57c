/*
 * Loads a whole spd file at construction, using BinaryFormatter with MC.MitarixProBinder, then
 * hands out one CAD object per Read call, in stored order. GetObject maps each record to a CAD
 * shape by its type. If loading fails, the exception message goes to MW.ShowUnder through
 * MW.DispatcherInvoke and the reader stays empty, so the first Read returns null.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.Shapes;
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// Spd读取器
    /// </summary>
    public class SpdReader : CADReader
    {
        private SpdFile file;

        private int cadidx = 0;

        public SpdReader(string filename)
        {
            var stream = default(System.IO.Stream);
            try
            {
                // FileShare.None keeps others from opening the file while it is read; the finally
                // closes it after both success and failure.
                stream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                var binf = new BinaryFormatter();
                binf.Binder = MC.MitarixProBinder;
                file = (SpdFile)binf.Deserialize(stream);
            }
            catch (Exception exce)
            {
                MW.DispatcherInvoke(() =>
                {
                    MW.ShowUnder(exce.Message);
                });
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// The caller's stream is read from its current position and left open; closing it stays
        /// the caller's job.
        /// </summary>
        public SpdReader(System.IO.Stream s)
        {
            try
            {
                var binf = new BinaryFormatter();
                binf.Binder = MC.MitarixProBinder;
                file = (SpdFile)binf.Deserialize(s);
            }
            catch (Exception exce)
            {
                MW.DispatcherInvoke(() =>
                {
                    MW.ShowUnder(exce.Message);
                });
            }
        }

        public static ICADObject GetObject(ISpdShapeInfo info)
        {
            if (info == null)
                return null;
            // Ellipse, elliptical arc and arc all become a CADArc; any other type, such as
            // Sequence, gives null.
            switch (info.Type)
            {
                case SpdShapeType.Line:
                    return CADLine.CreateFromSpd(info);
                case SpdShapeType.PolyLine:
                    return CADSequence.CreateFromSpd(info);
                case SpdShapeType.Ellipse:
                case SpdShapeType.EllipticalArc:
                case SpdShapeType.Arc:
                    return CADArc.CreateFromSpd(info);
                case SpdShapeType.Bezier:
                    return CADBezier.CreateFromSpd(info);
                case SpdShapeType.Spline:
                    return CADBSpline.CreateFromSpd(info);
                case SpdShapeType.Text:
                    return CADText.CreateFromSpd(info);
                case SpdShapeType.Image:
                    return CADImage.CreateFromSpd(info);
                case SpdShapeType.FormulaCurve:
                    return CADFormulaCurve.CreateFromSpd(info);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Empties the record list; if the load failed there is no list and this does nothing.
        /// </summary>
        public override void Dispose()
        {
            file.Clear();
        }

        /// <summary>
        /// cadidx grows on every call, even past the end, so after the last record each call
        /// returns null.
        /// </summary>
        public override ICADObject Read()
        {
            return GetObject(file.GetInfo(cadidx++));
        }
    }


}
