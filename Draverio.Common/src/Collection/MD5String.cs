/*
 * Holds an MD5 digest of a string, possibly truncated, together with the length of that string,
 * and converts it to and from the text form length:XX-XX-.... The string constructors hash the
 * text and keep 12 bytes by default. FromDirectlyData and the byte constructor store the given
 * bytes as they are. Equality and hashing look only at the digest bytes, so values with the same
 * bytes but different recorded lengths are equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Draverio.Common.Collection
{
    public class MD5String
        : IEquatable<MD5String>
    {
        int originlength = 0;
        byte[] data = null;

        public static byte[] EncryptMD5(byte[] input, int maxdatalen)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            var ret = md5.ComputeHash(input); //ハッシュ値を計算

            // MD5 gives 16 bytes. Only the first maxdatalen are kept, and a limit of 16 or more
            // leaves the digest whole.
            if (ret.Length > maxdatalen)
            {
                var newret = new byte[maxdatalen];
                Array.Copy(ret, newret, maxdatalen);
                ret = newret;
            }

            return ret;
        }

        public static byte[] EncryptMD5(string origin, int maxdatalen)
        {
            // Text is turned into bytes with Encoding.Default, so the digest depends on the
            // runtime's default encoding.
            return EncryptMD5(Encoding.Default.GetBytes(origin), maxdatalen);
        }

        public static MD5String FromDirectlyData(byte[] data)
        {
            // Here originlength is the byte count of the data, unlike the string constructors,
            // which record the character count of the text.
            return new MD5String()
            {
                data = data,
                originlength = data.Length,
            };
        }

        /// <summary>
        /// Reads the layout ToString writes: a decimal length, a colon, then hex pairs each
        /// followed by one separator character, which is why the loop steps by 3. Example: 5:0A-FF
        /// gives length 5 and bytes 0x0A and 0xFF.
        /// </summary>
        public static MD5String Parse(string text)
        {
            int n = text.IndexOf(':');

            var ret = new MD5String();

            // Text without a colon yields an empty value with length 0.
            if (n < 0)
            {
                return ret;
            }

            var strlen = text.SafeSub(0, n);
            var strdata = text.SafeSub(n + 1);
            var datalist = new List<byte>();

            // A failed TryParse writes 0, so an unreadable length leaves 0 and an unreadable pair
            // adds a 0 byte.
            int.TryParse(strlen, out ret.originlength);
            for (n = 0; n < strdata.Length; n += 3)
            {
                byte tmp = 0;
                byte.TryParse(strdata.SafeSub(n, 2), System.Globalization.NumberStyles.HexNumber, null, out tmp);
                datalist.Add(tmp);
            }

            ret.data = datalist.ToArray();

            return ret;
        }

        public MD5String()
        {
            this.originlength = 0;
            this.data = new byte[0];
        }

        public MD5String(string origin)
            : this(origin, 12)
        { }

        public MD5String(string origin, int maxdatalen)
        {
            if (string.IsNullOrEmpty(origin))
            {
                this.originlength = 0;
                this.data = new byte[0];
                return;
            }

            // Records the character count of the text, not the byte count that was hashed.
            this.originlength = origin.Length;
            this.data = EncryptMD5(origin, maxdatalen);
        }

        public MD5String(byte[] _data, int _originlength)
        {
            this.originlength = _originlength;
            this.data = _data;
        }

        public override string ToString()
        {
            // BitConverter.ToString writes uppercase hex pairs joined by hyphens, the layout Parse
            // reads back.
            return string.Format("{0}:{1}", this.OriginLength, BitConverter.ToString(this.data));
        }

        public int OriginLength { get { return this.originlength; } }
        /// <summary>
        /// Returns the internal array itself, so changing its bytes changes both equality and the
        /// hash code.
        /// </summary>
        public byte[] Data { get { return this.data; } }

        public bool Equals(MD5String that)
        {
            return this.data.SequenceEqual(that.data);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: bytes 1 and 2 give 17*31+1 = 528, then 528*31+2 = 16370. unchecked lets
                // long data wrap around instead of throwing.
                int hash = 17;
                foreach (var b in this.data)
                {
                    hash = hash * 31 + b;
                }
                return hash;
            }
        }
    }
}
