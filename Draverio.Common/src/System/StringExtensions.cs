/*
 * Offers string helpers: encoding to bytes, truncation to a display width ending in "~", substring
 * variants that return an empty string instead of throwing on bad bounds, and a mutable
 * IList<char> view. AsciiInside and StringIListFace rely on SafeSub for their bounds handling.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

namespace System
{
    public static class StringExtensions
    {
        /// <summary>
        /// Encodes through Encoding.Default, so the number of bytes per character follows that
        /// encoding.
        /// </summary>
        public static byte[] ToAscii(this string s)
        {
            Encoding asciiEncoding = Encoding.Default;
            return asciiEncoding.GetBytes(s);
        }

        /// <summary>
        /// Counts a character above 0xFF as width 2 and any other as width 1. When the running
        /// width passes length, it returns a shortened prefix plus "~"; otherwise it returns the
        /// whole string. Example: "abcdef" with length 3 overflows at i=3 with a prior width of 3,
        /// so the count is i-2=1 and the result is "a~".
        /// </summary>
        public static string AsciiInside(this string s, int length)
        {
            if (string.IsNullOrEmpty(s) || length <= 0) return string.Empty;
            int str_t = 0, str_t2 = 0;
            for (int i = 0; i < s.Length; i++)
            {
                str_t2 = str_t;
                str_t += (((s[i]) & 0xFF00) != 0) ? 2 : 1;
                if (str_t > length)
                {
                    // A zero or negative count here makes SafeSub return empty, so the result is
                    // just "~".
                    return string.Format("{0}~", SafeSub(s, 0, (str_t2 + 1 <= length) ? i - 1 : i - 2));
                }
            }
            return s;
        }

        /// <summary>
        /// Clamps index into 0..Length-1 instead of rejecting it: "hello" with index 10 and count 3
        /// gives "o".
        /// </summary>
        public static string SafeSub(this string s, int index, int count)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;

            index = Math.Max(index, 0);
            index = Math.Min(index, s.Length - 1);
            count = Math.Min(count, s.Length - index);
            if (count <= 0) return string.Empty;

            return s.Substring(index, count);
        }

        /// <summary>
        /// A negative index, or one at or past Length, returns empty rather than being clamped.
        /// </summary>
        public static string SafeSub(this string s, int index)
        {
            if(string.IsNullOrEmpty(s)) return string.Empty;
            if(index < 0) return string.Empty;

            int count = s.Length - index;
            if (count <= 0) return string.Empty;

            return s.Substring(index, count);
        }

        /// <summary>
        /// end is inclusive: start 1 and end 3 take 3 characters.
        /// </summary>
        public static string SafeSubE(this string s, int start, int end)
        {
            return SafeSub(s, start, end - start + 1);
        }

        /// <summary>
        /// Advances index by reference while func accepts characters, leaving it on the first
        /// rejected position or at Length. Null or empty input returns empty and leaves index
        /// untouched.
        /// </summary>
        public static string SafeSubC(this string s, ref int index, Func<char, bool> func)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;

            StringBuilder sb = new StringBuilder();

            while(index >= 0 && index < s.Length)
            {
                if (func(s[index]) == false) break;
                sb.Append(s[index++]);
            }

            return sb.ToString();
        }

        public static IList<char> ToIList(this string s)
        {
            return new StringIListFace(s);
        }
    }

    /// <summary>
    /// Each change builds a new string in the field and leaves the caller's string unchanged.
    /// Out-of-range reads give '\0', and out-of-range writes, inserts and removals do nothing.
    /// </summary>
    public class StringIListFace : IList<char>
    {
        string s;

        public StringIListFace(string _s) { s = _s; }

        public char this[int index]
        {
            get { return (index < 0 || index >= s.Length) ? '\0' : s[index]; }
            set { if(index >= 0 && index < s.Length) s = string.Format("{0}{1}{2}", s.SafeSub(0, index), value, s.SafeSub(index + 1)); }
        }

        public int Count { get { return s.Length; } }
        public bool IsReadOnly { get { return false; } }
        public void Add(char item) { s = string.Format("{0}{1}", s, item); }
        public void Clear() { s = string.Empty; }
        public bool Contains(char item) { return s.Contains(item); }
        public void CopyTo(char[] array, int arrayIndex)
        {
            if (array == null) return;
            for (int i = 0; i < Count; i++)
            {
                if (arrayIndex + i >= array.Length) return;
                array[arrayIndex + i] = s[i];
            }
        }
        public IEnumerator<char> GetEnumerator() { return s.GetEnumerator(); }
        public int IndexOf(char item) { return s.IndexOf(item); }
        public void Insert(int index, char item) { if(index >= 0 && index <= s.Length) s = string.Format("{0}{1}{2}", s.SafeSub(0, index), item, s.SafeSub(index)); }
        public bool Remove(char item) { return false; }
        public void RemoveAt(int index) { if (index >= 0 && index < s.Length) s = string.Format("{0}{1}", s.SafeSub(0, index), s.SafeSub(index + 1)); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return s.GetEnumerator(); }
    }
}
