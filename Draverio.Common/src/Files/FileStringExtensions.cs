namespace Draverio.Common.Files
{
    /// <summary>
    /// The text a header's string slot (sp) points to, as FileFormat.GetString reads it.
    /// </summary>
    public static class FileStringExtensions
    {
        public static string GetString(this int sp) { return FileFormat.GetString(sp); }
    }
}
