/*
 * Read-only pair of a remote file's name and an MD5 string, both set once in the constructor.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.Core.MotionControls.GCode
{
    public class GRemoteFile : IGRemoteFile
    {
        string name;
        string md5;

        public GRemoteFile(string _name, string _md5)
        {
            name = _name;
            md5 = _md5;
        }
        public string Name { get { return name; } }
        public string MD5 { get { return md5; } }
    }
}
