/*
 * Maps a device, a version and a numeric message code to a file under the application's
 * Compiler/plc/bin tree and opens it for binary or text reading or writing. GetMessageCode builds
 * the code from a timestamp, GetFileName turns the three values into a path, GetStream creates the
 * directory and opens the file, and the four reader and writer methods wrap that stream. Text
 * readers and writers use the Encoding property, UTF-8 unless changed.
 */
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Devices;
using System;
using System.IO;
using System.Text;
using Version = Draverio.Common.Version;

namespace Draverio.Core.Compile
{
    public class CompileAuxFilesManager : ICompileAuxFilesManager
    {
        private Encoding encoding = System.Text.Encoding.UTF8;
        private string fileprefix, filesuffix;
        
        public CompileAuxFilesManager(string _fileprefix, string _filesuffix)
        {
            this.fileprefix = _fileprefix;
            this.filesuffix = _filesuffix;
        }

        public string FilePrefix { get { return this.fileprefix; } set { this.fileprefix = value; } }
        public string FileSuffix { get { return this.filesuffix; } set { this.filesuffix = value; } }
        public System.Text.Encoding Encoding { get { return encoding; } set { encoding = value; } }

        public ulong GetMessageCode(DateTime dt)
        {
            // Each field is shifted two decimal places before the next is added, giving the digits
            // YYYYMMDDhhmmss; for month 3, day 5, hour 14, minute 7 and second 9 the low ten
            // digits are 0305140709, with the year above them.
            return ((((((0UL + (UInt64)dt.Year) * 100UL + (UInt64)dt.Month) * 100UL + (UInt64)dt.Day) * 100UL + (UInt64)dt.Hour) * 100UL + (UInt64)dt.Minute) * 100UL + (UInt64)dt.Second);
        }

        public string GetFileName(IDevice dev, Version ver, ulong msg)
        {
            var path = Path.Combine(App.Path, "Compiler", "plc", "bin", ver.ToString(), dev.Name);
            // With prefix a, code 42 and suffix b the name is a_42.b; the prefix and suffix are
            // read from the properties on each call, so changing them changes which file later
            // calls open.
            var filename = String.Format("{0}_{1}.{2}", FilePrefix, msg, FileSuffix);
            return Path.Combine(path, filename);
        }

        public FileStream GetStream(IDevice dev, Version ver, ulong msg, char rw = 'r')
        {
            var file = GetFileName(dev, ver, msg);
            var dir = Path.GetDirectoryName(file);
            // The directory is created even when opening for reading, so a missing file shows up
            // as the exception from File.OpenRead rather than a missing-directory error.
            if (!Directory.Exists(dir))
            { Directory.CreateDirectory(dir); }
            switch (rw)
            {
                case 'r':
                    return File.OpenRead(file); //只读
                case 'w':
                    return File.Create(file); //写文件 
                default:
                    //排除空的情况，只做读和写吧
                    throw new ArgumentException(String.Format("rw = {0}", rw));
            }
        }

        public BinaryReader GetBinaryReader(IDevice dev, Version ver, ulong msg)
        {
            FileStream fs = null;
            try
            {
                fs = GetStream(dev, ver, msg);
                // The returned reader owns the stream; disposing it also closes the file.
                return new BinaryReader(fs);
            }
            catch (Exception e)
            {
                // fs stays null when GetStream itself throws, so only a stream that was actually
                // opened is closed before the exception is rethrown.
                if (fs != null) fs.Close();
                throw e;
            }
        }

        public BinaryWriter GetBinaryWriter(IDevice dev, Version ver, ulong msg)
        {
            FileStream fs = null;
            try
            {
                fs = GetStream(dev, ver, msg, 'w');
                return new BinaryWriter(fs);
            }
            catch (Exception e)
            {
                if (fs != null) fs.Close();
                throw e;
            }
        }

        public StreamReader GetStreamReader(IDevice dev, Version ver, ulong msg)
        {
            FileStream fs = null;
            try
            {
                fs = GetStream(dev, ver, msg);
                // If Encoding has been set to null the StreamReader constructor throws and the
                // catch block closes the file that was just opened.
                return new StreamReader(fs, this.encoding);
            }
            catch (Exception e)
            {
                if (fs != null) fs.Close();
                throw e;
            }
        }

        public StreamWriter GetStreamWriter(IDevice dev, Version ver, ulong msg)
        {
            FileStream fs = null;
            try
            {
                fs = GetStream(dev, ver, msg, 'w');
                return new StreamWriter(fs, this.encoding);
            }
            catch (Exception e)
            {
                if (fs != null) fs.Close();
                throw e;
            }
        }
    }
}
