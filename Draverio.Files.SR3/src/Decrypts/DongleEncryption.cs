/*
 * Loads dongle records from a stream into a dictionary keyed by id. The stream holds a 32-bit
 * little-endian count, then four length-prefixed fields for each record: id, serial and comment as
 * UTF-8 strings, then raw bytes. DongleData holds one record's serial, its comment and its own
 * copy of those bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draverio.Files.SR3.Decrypts
{
    public class DongleEncryption
    {
        public class DongleData
        {
            private byte[] data;
            private string comment;
            private string serial;

            public byte[] EncryptedSerectData
            {
                get { return data; }
            }

            /// <summary>
            /// 备注
            /// </summary>
            public string Comment
            {
                get { return comment; }
                set { comment = value; }
            }

            /// <summary>
            /// 序列号
            /// </summary>
            public string SerialNumber
            {
                get { return serial; }
            }

            public DongleData(string _serial, byte[] _data)
            {
                comment = string.Empty;
                serial = _serial;
                // Cloning means later changes to the caller's array don't alter the record.
                data = (byte[])_data.Clone();
            }

            public DongleData Clone()
            {
                // The array is cloned here and again in the constructor, so the copy shares no
                // array with this record.
                DongleData dd = new DongleData(serial, (byte[])data.Clone());
                dd.Comment = comment;
                return dd;
            }
        }

        public DongleEncryption()
        {
            dict = new Dictionary<string, DongleData>();
            secretdata = new byte[32];
        }

        /// <summary>
        /// Keyed by record id and filled only by Read.
        /// </summary>
        private Dictionary<string, DongleData> dict;
        /// <summary>
        /// Allocated as 32 bytes here, but Read sets it to null.
        /// </summary>
        private byte[] secretdata;

        public void Read(Stream s)
        {
            // Read adds to whatever dict already holds and does not clear it first.
            secretdata = null;
            int count = ReadInt(s);
            int i = 0;
            string id, serial, comment;
            byte[] date;
            DongleData dt;
            for (; i < count; i++)
            {
                id = ReadString(s);

                serial = ReadString(s);

                comment = ReadString(s);

                // Record bytes come last, after the three strings, each with its own length
                // prefix.
                date = ReadData(s);

                dt = new DongleData(serial, date);
                dt.Comment = comment;

                // A repeated id is skipped, so the first record seen with that id is kept,
                // including one added by an earlier Read.
                if (!dict.ContainsKey(id))
                    dict.Add(id, dt);
            }
        }

        private int ReadInt(Stream s)
        {
            var b = new byte[4];
            s.Read(b, 0, b.Length);
            // Little-endian, so bytes 01 00 00 00 give 1 and bytes 00 01 00 00 give 256.
            return b[0] | (b[1] << 8) | (b[2] << 16) | (b[3] << 24);
        }

        private string ReadString(Stream s)
        {
            // The length prefix comes first, and a zero length yields an empty string.
            var arr = new byte[ReadInt(s)];
            s.Read(arr, 0, arr.Length);
            return UTF8Encoding.UTF8.GetString(arr);
        }

        private byte[] ReadData(Stream s)
        {
            // Same layout as ReadString, but the bytes are returned as they are, with no decoding.
            var arr = new byte[ReadInt(s)];
            s.Read(arr, 0, arr.Length);
            return arr;
        }

    }
}
