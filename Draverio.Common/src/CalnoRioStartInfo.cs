namespace Draverio.Common
{
    /// <summary>
    /// What the IDE was started with on its own: the file named on the command line, if any.
    /// </summary>
    public class CalnoRioStartInfo
    {
        public string OpennedFilename { get; set; }
    }
}
