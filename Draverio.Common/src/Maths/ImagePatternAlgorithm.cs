/*
 * Finds every place a small template bitmap appears in a larger image and paints a replacement
 * bitmap over each one, returning the result as a new Bgra32 image. Replace turns the image into a
 * Bgra32 byte array with CopyPixelBgra32. For each task it then either reuses hit rectangles
 * cached in a named context or scans every position, testing the task's control points before the
 * full set of opaque template pixels. Hits are painted with SetBrga32Color, and the context is
 * written back to a static map keyed by name. SaveContextMap and LoadContextMap keep that map in
 * XML so later calls can skip the scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.Common.Maths
{
    using static Win32Helper;

    public class ImagePatternAlgorithm
    {
        /// <summary>
        /// Shared by every instance. Replace and LoadContextMap both put contexts here, and a
        /// context found under a name takes the place of the one passed to Replace.
        /// </summary>
        private static Dictionary<string, ImagePatternContext> ContextMap = new Dictionary<string, ImagePatternContext>();

        /// <summary>
        /// Writes each context as a Context element holding its name and one ReplaceStorage per
        /// task, with each hit as text in the form (x,y,width,height); LoadContextMap parses this
        /// same shape. Any exception is shown in a message box and not rethrown.
        /// </summary>
        public static void SaveContextMap(string filename)
        {
            try
            {
                XDocument doc = new XDocument();
                XElement cs = new XElement("Contexts");
                foreach (var kvp in ImagePatternAlgorithm.ContextMap)
                {
                    XElement c = new XElement("Context");
                    XElement rs = new XElement("ReplaceStorages");
                    c.SetV("Name", kvp.Key);
                    cs.Add(c);
                    c.Add(rs);
                    // Storages are written in list order, which is the task index Replace uses to
                    // match them up again.
                    foreach (var r in kvp.Value.ReplaceStorages)
                    {
                        XElement h = new XElement("ReplaceStorage");
                        rs.Add(h);
                        foreach (var hit in r.Hits)
                        {
                            XElement e = new XElement("Hit");
                            // Example: a hit at 10,20 of size 32x16 is written as (10,20,32,16).
                            e.SetValue(string.Format("({0},{1},{2},{3})", hit.X, hit.Y, hit.Width, hit.Height));
                            h.Add(e);
                        }
                    }
                }
                doc.Add(cs);
                doc.Save(filename);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Merges contexts from an XML file written by SaveContextMap into the static map: a
        /// context with the same name is replaced, and others already in the map are kept. Errors
        /// are shown in a message box instead of being thrown, so contexts read before the failure
        /// stay in the map.
        /// </summary>
        public static void LoadContextMap(string filename)
        {
            try
            {
                XDocument doc;
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so the reader never fetches external
                // entities or referenced files while loading.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    doc = XDocument.Load(reader);
                }
                XElement cs = doc.Root;
                foreach (var c in cs.Elements("Context"))
                {
                    var name = c.GetV("Name");
                    // Contexts without a name are skipped entirely.
                    if (!string.IsNullOrEmpty(name))
                    {
                        ImagePatternContext ctx = new ImagePatternContext(name);
                        XElement rs = c.Element("ReplaceStorages");
                        if (rs != null)
                        {
                            foreach (var r in rs.Elements("ReplaceStorage"))
                            {
                                ImagePatternReplaceStorage rp = new ImagePatternReplaceStorage();
                                // The storage is added even when none of its hits parse, so later
                                // storages keep their task index.
                                ctx.ReplaceStorages.Add(rp);
                                foreach (var h in r.Elements("Hit"))
                                {
                                    string vl = h.Value;
                                    vl = vl.Trim();
                                    if (vl.StartsWith("(") && vl.EndsWith(")"))
                                    {
                                        // Strips the surrounding parentheses; for (10,20,32,16)
                                        // this leaves 10,20,32,16.
                                        vl = vl.SafeSub(1, vl.Length - 2);
                                        string[] vs = vl.Split(new char[] { ',' });
                                        int x = 0;
                                        int y = 0;
                                        int w = 0;
                                        int z = 0;
                                        // A hit is kept only if its first four comma-separated
                                        // parts all parse as integers. Extra parts are ignored,
                                        // and any other hit is dropped without notice.
                                        if (vs.Length >= 4
                                            && int.TryParse(vs[0], out x)
                                            && int.TryParse(vs[1], out y)
                                            && int.TryParse(vs[2], out w)
                                            && int.TryParse(vs[3], out z))
                                        {
                                            Int32Rect hit = new Int32Rect(x, y, w, z);
                                            rp.Hits.Add(hit);
                                        }
                                    }
                                }
                            }
                        }
                        if (ImagePatternAlgorithm.ContextMap.ContainsKey(name))
                        {
                            ImagePatternAlgorithm.ContextMap[name] = ctx;
                        }
                        else
                        {
                            ImagePatternAlgorithm.ContextMap.Add(name, ctx);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Largest difference allowed in each of red, green and blue for IsNearlyEquals to call two
        /// colours equal. It is static, so changing it affects every search.
        /// </summary>
        public static int RGB_Fuse = 2;

        /// <summary>
        /// Fills data with the bitmap's pixels as Bgra32 rows of width*4 bytes and returns true.
        /// For any format other than Bgra32, Bgr32 and Bgr24 it returns false without copying. data
        /// must hold at least width*height*4 bytes. The bitmap is frozen first, so it can no longer
        /// be modified afterwards.
        /// </summary>
        public static bool CopyPixelBgra32(BitmapSource src, byte[] data)
        {
            int width = src.PixelWidth;
            int height = src.PixelHeight;
            int srcstride = width * 4;
            if (src.Format == PixelFormats.Bgra32 || src.Format == PixelFormats.Bgr32)
            {
                //format ready. just copy.
                src.Freeze();
                src.CopyPixels(data, srcstride, 0);
                return true;
            }
            else if (src.Format == PixelFormats.Bgr24)
            {
                src.Freeze();
                // Bgr24 rows are first copied at 3 bytes per pixel but spaced at the 4-byte
                // stride, which leaves room at the end of each row for expanding it in place.
                src.CopyPixels(data, srcstride, 0);
                //conver to bgra32
                for (int y = 0; y < height; y++)
                {
                    // Walking right to left is required: pixel x moves from offset 3x to 4x, which
                    // never lands on an unread pixel to its left. Pixel 2 moves from bytes 6-8 to
                    // 8-11 while pixel 1 still sits at 3-5.
                    for (int x = (width - 1); x >= 0; x--)
                    {
                        byte srclb = data[(y * srcstride) + (x * 3) + 0];
                        byte srclg = data[(y * srcstride) + (x * 3) + 1];
                        byte srclr = data[(y * srcstride) + (x * 3) + 2];
                        // Bgr24 has no alpha, so each expanded pixel is made fully opaque.
                        byte srca = 255;
                        data[(y * srcstride) + (x * 4) + 0] = srclb;
                        data[(y * srcstride) + (x * 4) + 1] = srclg;
                        data[(y * srcstride) + (x * 4) + 2] = srclr;
                        data[(y * srcstride) + (x * 4) + 3] = srca;
                    }
                }
                return true;
            }
            return false;
        }

        public ImagePatternAlgorithm()
        {
        }

        /// <summary>
        /// Runs the tasks in list order on one Bgra32 copy of src, so a task that scans searches an
        /// image already changed by earlier tasks. Cached hits are matched to tasks by index alone,
        /// so tasks must come in the same order each time the same context name is used.
        /// </summary>
        public BitmapSource Replace(BitmapSource src, IList<ImagePatternReplaceTask> tasks, ImagePatternContext ctx = null)
        {
            // A context stored under the same name replaces the argument, which brings in the hits
            // cached by earlier calls or by LoadContextMap.
            if (ctx != null && ContextMap.ContainsKey(ctx.Name))
            {
                ctx = ContextMap[ctx.Name];
            }
            int width = src.PixelWidth;
            int height = src.PixelHeight;
            int srcstride = width * 4;
            byte[] srcdata = new byte[srcstride * height];
            // Formats CopyPixelBgra32 cannot take are converted to Bgra32 first and copied again.
            if (!CopyPixelBgra32(src, srcdata))
            {
                CopyPixelBgra32(new FormatConvertedBitmap(src, PixelFormats.Bgra32, null, 0), srcdata);
            }
            for (int count = 0; count < tasks.Count(); count++)
            {
                ImagePatternReplaceTask task = tasks[count];
                int _width = task.src.PixelWidth;
                int _height = task.src.PixelHeight;
                int _stride = _width * 4;
                int _offset = 0;
                int loopCount = 0;
                List<Int32Rect> finded = new List<Int32Rect>();
                // A cached entry for this task index skips the scan. The image content is not
                // checked, so the cached positions are painted even if the picture has changed.
                if (ctx != null && count < ctx.ReplaceStorages.Count && ctx.ReplaceStorages[count] != null)
                {
                    finded.Clear();
                    finded.AddRange(ctx.ReplaceStorages[count].Hits);
                    Trace.WriteLine(string.Format("Got hits={0} from last context.", finded.Count));
                }
                else
                {
                    // Tries every pixel of the image as the template's top-left corner, including
                    // positions where the template runs past the edges.
                    for (int i = 0; i < height; i++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            bool isFind = true;
                            // Control points are a cheap first filter. Their colours are compared
                            // whatever their alpha, since IsNearlyEquals ignores alpha.
                            foreach (Win32Point cp in task.src_cps)
                            {
                                int _x = cp.X;
                                int _y = cp.Y;
                                int x0 = x + _x;
                                int y0 = i + _y;
                                Color c0 = GetBgra32Color(task.src_px, _stride, _offset, _x, _y);
                                // Indices past the end of the pixel array read as default(Color),
                                // all zero, so there only a black template pixel can match.
                                Color c1 = GetBgra32Color(srcdata, srcstride, 0, x0, y0);
                                if (!IsNearlyEquals(c0, c1))
                                {
                                    isFind = false;
                                    break;
                                }
                            }
                            if (isFind)
                            {
                                // Counts positions that passed the control points; it only feeds
                                // the trace line below.
                                loopCount++;
                                // Full check: every fully opaque template pixel must match within
                                // RGB_Fuse, and pixels with any transparency are ignored. The
                                // break leaves only the inner loop; the outer loop keeps running,
                                // but isFind stays false.
                                for (int j = 0; j < _height; j++)
                                {
                                    for (int y = 0; y < _width; y++)
                                    {
                                        int _x = y;
                                        int _y = j;
                                        int x0 = x + y;
                                        int y0 = i + j;
                                        Color c0 = GetBgra32Color(task.src_px, _stride, _offset, _x, _y);
                                        Color c1 = GetBgra32Color(srcdata, srcstride, 0, x0, y0);
                                        if (c0.A >= 255 && !IsNearlyEquals(c0, c1))
                                        {
                                            isFind = false;
                                            break;
                                        }
                                    }
                                }
                                if (isFind)
                                {
                                    // A hit records the template's top-left position and size;
                                    // overlapping hits are all kept.
                                    Int32Rect find = new Int32Rect(x, i, _width, _height);
                                    finded.Add(find);
                                }
                            }
                        }
                    }
                    System.Diagnostics.Trace.WriteLine(string.Format("Width={0} Height={1} LoopCount={2}", width, height, loopCount));
                    // Scan results are cached only when the context has no entry yet at this
                    // index, padding with nulls so the list index equals the task index. Example:
                    // with two stored entries and count 4, three nulls are added, indices 2 and 3
                    // stay null and index 4 gets the record.
                    if (ctx != null && count >= ctx.ReplaceStorages.Count)
                    {
                        ImagePatternReplaceStorage record = new ImagePatternReplaceStorage();
                        record.Hits.AddRange(finded);
                        while (count >= ctx.ReplaceStorages.Count)
                        {
                            ctx.ReplaceStorages.Add(null);
                        }
                        ctx.ReplaceStorages[count] = record;
                    }
                }
                // Painting uses the replacement bitmap's own size from each hit's top-left corner,
                // so it may be larger or smaller than the template.
                _width = task.dst.PixelWidth;
                _height = task.dst.PixelHeight;
                _stride = _width * 4;
                _offset = 0;
                foreach (Int32Rect find in finded)
                {
                    for (int j = 0; j < _height; j++)
                    {
                        for (int y = 0; y < _width; y++)
                        {
                            int _x = y;
                            int _y = j;
                            int x0 = find.X + y;
                            int y0 = find.Y + j;
                            Color c0 = GetBgra32Color(task.dst_px, _stride, _offset, _x, _y);
                            // Transparent replacement pixels leave the image unchanged; partly
                            // transparent ones are blended by SetBrga32Color.
                            SetBrga32Color(srcdata, srcstride, 0, x0, y0, c0);
                        }
                    }
                }
            }
            // The context is stored back under its name so the next call with that name reuses
            // these hits.
            if (ctx != null)
            {
                if (ContextMap.ContainsKey(ctx.Name))
                {
                    ContextMap[ctx.Name] = ctx;
                }
                else
                {
                    ContextMap.Add(ctx.Name, ctx);
                }
            }
            // The new bitmap is built from the modified copy; src itself is only frozen, not
            // changed.
            return BitmapSource.Create(width, height, src.DpiX, src.DpiY, PixelFormats.Bgra32, src.Palette, srcdata, srcstride);
        }

        /// <summary>
        /// Reads the pixel at (x,y) from a Bgra32 buffer at offset + y*stride + x*4. It returns
        /// default(Color), with all channels zero, when that index lies outside the array. Example:
        /// stride 40, x 2, y 1 reads bytes 48-51.
        /// </summary>
        protected Color GetBgra32Color(byte[] px, int stride, int offset, int x, int y)
        {
            int ii = offset + (y * stride) + (x * 4);
            if (ii < 0)
            {
                return default(Color);
            }
            else if (ii + 3 >= px.Length)
            {
                return default(Color);
            }
            byte b = px[ii + 0];
            byte g = px[ii + 1];
            byte r = px[ii + 2];
            byte a = px[ii + 3];
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Writes colour c at (x,y) in a Bgra32 buffer. Fully transparent colours and indices
        /// outside the array are ignored, and fully opaque colours replace the pixel. Other alphas
        /// are combined with the existing pixel in integer arithmetic.
        /// </summary>
        protected void SetBrga32Color(byte[] px, int stride, int offset, int x, int y, Color c)
        {
            if (c.A == 0)
            {
                return;
            }
            int ii = offset + (y * stride) + (x * 4);
            if (ii < 0)
            {
                return;
            }
            else if (ii + 3 >= px.Length)
            {
                return;
            }
            //获取ABC三通道色
            byte ob = px[ii + 0];
            byte og = px[ii + 1];
            byte or = px[ii + 2];
            byte oa = px[ii + 3];
            byte ab = c.B;
            byte ag = c.G;
            byte ar = c.R;
            byte aa = c.A;
            if (c.A == 255)
            {
                px[ii + 0] = c.B;
                px[ii + 1] = c.G;
                px[ii + 2] = c.R;
                px[ii + 3] = 255;
            }
            else
            {
                //计算写入底层色
                byte nb = (byte)((ob * oa + (255 - oa) * aa * ab / 255) / 255);
                byte ng = (byte)((og * oa + (255 - oa) * aa * ag / 255) / 255);
                byte nr = (byte)((oa * or + (255 - oa) * aa * ar / 255) / 255);
                byte na = (byte)((65025 - (255 - oa) * (255 - aa)) / 255);
                px[ii + 0] = nb;
                px[ii + 1] = ng;
                px[ii + 2] = nr;
                px[ii + 3] = na;
            }
        }

        /// <summary>
        /// Compares only red, green and blue, each within RGB_Fuse, and ignores alpha. With
        /// RGB_Fuse 2, red 100 matches 102 but not 103.
        /// </summary>
        protected bool IsNearlyEquals(Color c0, Color c1)
        {
            if (Math.Abs(c0.R - c1.R) > RGB_Fuse)
            {
                return false;
            }
            if (Math.Abs(c0.G - c1.G) > RGB_Fuse)
            {
                return false;
            }
            if (Math.Abs(c0.B - c1.B) > RGB_Fuse)
            {
                return false;
            }
            return true;
        }
    }
}
