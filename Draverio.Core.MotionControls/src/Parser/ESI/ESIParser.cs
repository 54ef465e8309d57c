/*
 * Loads ESI XML files from disk into ESIFile objects, singly or for every file in a folder.
 * LoadFile switches the working directory to the file's folder, parses on a background task and
 * turns any failure into null. During a parse the static _esi_file points at the file being built,
 * so FindGroup can serve lookups from inside the loading code. Because that field and the working
 * directory are process-wide, loads must not overlap.
 */
using Draverio.Common;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    public static class ESIParser
    {
        private static ESIFile _esi_file;

        #region ( Load Methods )

        /// <summary>
        /// Looks only at files directly in the folder and awaits each before the next; files that
        /// fail to parse are dropped, and a missing folder gives an empty list.
        /// </summary>
        public static async Task<List<ESIFile>> LoadPath(string path)
        {
            List<ESIFile> files = new List<ESIFile>();
            if (Directory.Exists(path))
            {
                foreach (string filename in Directory.GetFiles(path))
                {
                    ESIFile file = await ESIParser.LoadFile(filename);
                    if (file != null)
                    {
                        files.Add(file);
                    }
                }
            }
            return files;
        }

        public static async Task<ESIFile> LoadFile(string fullname)
        {
            string curdir = Directory.GetCurrentDirectory();
            // Makes relative ImageFile16x14 paths, checked with File.Exists in TryParseImage,
            // resolve against the ESI file's own folder. This runs before the try, so an error
            // here propagates instead of giving null.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(fullname));

            try
            {
                if (!File.Exists(fullname))
                {
                    throw (new FileNotFoundException(fullname));
                }
                return await ESIParser._Parse(fullname);
            }
            catch(Exception)
            {
                return null;
            }
            finally
            {
                _esi_file = null;
                Directory.SetCurrentDirectory(curdir);
            }
        }

        private static async Task<ESIFile> _Parse(string fullname)
        {
            return await Task.Factory.StartNew(() =>
            {
                _esi_file = new ESIFile(fullname);
                // DTDs are ignored and no resolver is set, so no external resources are fetched
                // while reading.
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings()
                {
                    DtdProcessing = System.Xml.DtdProcessing.Ignore,
                    XmlResolver = null,
                };
                XDocument reader;
                using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(fullname, settings))
                {
                    reader = XDocument.Load(xr);
                }
                _esi_file.Load(reader.Root);
                return _esi_file;
            });
        }

        /// <summary>
        /// When both elements exist and the file is found, the file image replaces the embedded hex
        /// image; null when neither gives an image.
        /// </summary>
        public static BitmapImage TryParseImage(XElement ele)
        {
            BitmapImage res = null;
            XElement e = ele.Element("ImageData16x14");
            if (e != null)
            {
                res = FileHelper.ByteArrayToBitmap(new QConverter_SHex_Bytes(false, false).ToTarget(e.Value));
            }
            e = ele.Element("ImageFile16x14");
            if (e != null && File.Exists(e.Value))
            {
                res = FileHelper.LoadBitmapImage(e.Value);
            }
            return res;
        }

        #endregion

        /// <summary>
        /// Works only during a parse; outside LoadFile _esi_file is null and this throws. A missing
        /// type returns the shared Unknown instance.
        /// </summary>
        public static Group_ESI FindGroup(string name)
        {
            return _esi_file.Groups.ContainsKey(name) ? _esi_file.Groups[name] as Group_ESI : Group_ESI.Unknown;
        }

        /// <summary>
        /// "0" gives false and any other integer, such as "5", gives true; non-numeric text falls
        /// through to bool.Parse, so "True" works and "yes" throws FormatException.
        /// </summary>
        public static bool ParseStringToBool(string value)
        {
            bool res = false;
            try
            {
                res = int.Parse(value) == 0 ? false : true;
            }
            catch (Exception)
            {
                res = bool.Parse(value);
            }
            return res;
        }
    }
}
