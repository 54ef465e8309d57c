using System;
using System.IO;

namespace Draverio.Common.IO
{
    public static class FileExtensions
    {
        /// <summary>
        /// Deletes the file when it is there. A missing file, or one that cannot be deleted now
        /// (in use, read-only, no rights), is left as it is without an error.
        /// </summary>
        public static void SafeDelete(this string filename)
        {
            try
            {
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                    File.Delete(filename);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
        /// <summary>
        /// Deletes the folder with everything in it, on the same terms as SafeDelete.
        /// </summary>
        public static void SafeDeleteDirectory(this string dirname)
        {
            try
            {
                if (!string.IsNullOrEmpty(dirname) && Directory.Exists(dirname))
                    Directory.Delete(dirname, true);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
