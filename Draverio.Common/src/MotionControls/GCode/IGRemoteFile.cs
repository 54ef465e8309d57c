/*
 * Remote file identified by a name, with an MD5 checksum string.
 */
namespace Draverio.Common.MotionControls.GCode
{
    public interface IGRemoteFile
    {
        string Name { get; }
        string MD5 { get; }
    }
}
