using System;

namespace Draverio.Common.Files
{
    /// <summary>
    /// The version of a formatted file: main, sub and modify numbers, compared in that order.
    /// </summary>
    public class FileVersion : IComparable<FileVersion>
    {
        public int dwVersionMain;
        public int dwVersionSub;
        public int dwVersionModify;

        public FileVersion()
        {
        }

        public FileVersion(int main, int sub, int modify)
        {
            dwVersionMain = main;
            dwVersionSub = sub;
            dwVersionModify = modify;
        }

        /// <summary>
        /// Negative when this version is older than the other, zero when equal, positive when newer.
        /// A null version counts as older than any version.
        /// </summary>
        public int CompareTo(FileVersion other)
        {
            if (other == null) return 1;
            if (dwVersionMain != other.dwVersionMain) return dwVersionMain.CompareTo(other.dwVersionMain);
            if (dwVersionSub != other.dwVersionSub) return dwVersionSub.CompareTo(other.dwVersionSub);
            return dwVersionModify.CompareTo(other.dwVersionModify);
        }

        /// <summary>
        /// The same numbers as an application version.
        /// </summary>
        public Draverio.Common.Version ToAppVersion()
        {
            return new Draverio.Common.Version(dwVersionMain, dwVersionSub, dwVersionModify);
        }

        public override string ToString()
        {
            return $"{dwVersionMain}.{dwVersionSub}.{dwVersionModify}";
        }
    }
}
