/*
 * Holds a three-part version number and orders versions part by part as numbers, not as text, so
 * 1.10.0 sorts after 1.9.5. Equality, hashing and text use only those three parts. All six
 * operators go through one comparison that accepts null on either side.
 */
using System;

namespace Draverio.Common
{
    /// <summary>
    /// A three-part version (main.sub.modify) of the application, the IAP firmware or a file.
    /// Versions compare part by part, main first.
    /// </summary>
    [Serializable]
    public class Version : IComparable<Version>
    {
        public int Ver_Main { get; set; }
        public int Ver_Sub { get; set; }
        public int Ver_Modify { get; set; }

        /// <summary>
        /// A fourth number some firmware reports and the download sends back; comparisons and
        /// text leave it out.
        /// </summary>
        public int Ver_Temporary { get; set; }

        public Version()
        {
        }

        public Version(int main, int sub, int modify)
        {
            Ver_Main = main;
            Ver_Sub = sub;
            Ver_Modify = modify;
        }

        /// <summary>
        /// Reads "main.sub.modify"; missing trailing parts are 0.
        /// </summary>
        public static Version Parse(string text)
        {
            string[] parts = text.Trim().Split('.');
            Version version = new Version();
            // Throws on null text or on a part that is not an integer; "2.10" gives 2.10.0, and
            // any part after the third is ignored.
            version.Ver_Main = int.Parse(parts[0]);
            if (parts.Length > 1) version.Ver_Sub = int.Parse(parts[1]);
            if (parts.Length > 2) version.Ver_Modify = int.Parse(parts[2]);
            return version;
        }

        public int CompareTo(int main, int sub, int modify)
        {
            // The first part that differs decides: for 1.10.0 against 1.9.5, Sub is 10 against 9,
            // so the result is positive.
            if (Ver_Main != main) return Ver_Main.CompareTo(main);
            if (Ver_Sub != sub) return Ver_Sub.CompareTo(sub);
            return Ver_Modify.CompareTo(modify);
        }

        public int CompareTo(Version other)
        {
            // Any version is greater than null.
            if (other is null) return 1;
            return CompareTo(other.Ver_Main, other.Ver_Sub, other.Ver_Modify);
        }

        public override bool Equals(object obj)
        {
            // Two versions are equal when their three parts match, whatever Ver_Temporary holds.
            return obj is Version other && CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            // Equal versions give equal hashes: 1.2.3 gives 1048576 ^ 2048 ^ 3 = 1050627.
            return (Ver_Main << 20) ^ (Ver_Sub << 10) ^ Ver_Modify;
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Ver_Main, Ver_Sub, Ver_Modify);
        }

        private static int Compare(Version a, Version b)
        {
            // Null sorts below every version and two nulls are equal, so a == null is true only
            // when a is null.
            if (a is null) return b is null ? 0 : -1;
            return a.CompareTo(b);
        }

        public static bool operator ==(Version a, Version b) { return Compare(a, b) == 0; }
        public static bool operator !=(Version a, Version b) { return Compare(a, b) != 0; }
        public static bool operator <(Version a, Version b) { return Compare(a, b) < 0; }
        public static bool operator >(Version a, Version b) { return Compare(a, b) > 0; }
        public static bool operator <=(Version a, Version b) { return Compare(a, b) <= 0; }
        public static bool operator >=(Version a, Version b) { return Compare(a, b) >= 0; }
    }
}
