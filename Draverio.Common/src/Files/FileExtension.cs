using System.IO;

namespace Draverio.Common.Files
{
    /// <summary>
    /// File operations that write what they do to the log.
    /// </summary>
    public static class FileExtension
    {
        /// <summary>
        /// Copies the file, overwriting the target, and logs the copy.
        /// </summary>
        public static void CopyAndLog(this string source, string target)
        {
            File.Copy(source, target, true);
            App.Log?.WriteDate("Copied {0} to {1}.", source, target);
        }
    }
}
