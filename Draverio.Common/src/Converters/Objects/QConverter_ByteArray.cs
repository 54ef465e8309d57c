/*
 * Converts between text and byte arrays as hex or decimal bytes, optionally separated by one split
 * character, with an optional '0x' prefix on output. ToTarget returns null as soon as any item
 * fails to parse. ToSource formats with the same settings, which are mutable properties read on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Common.Converters.Objects {
    public class QConverter_ByteArray : IQConverter<string, byte[]> {
        #region Data
        private bool ishex = true;
        public bool IsHex {
            get { return ishex; }
            set { ishex = value; }
        }

        private bool iswith0x = false;
        public bool IsWith0x {
            get { return iswith0x; }
            set { iswith0x = value; }
        }

        private bool issplit = true;
        public bool IsSplit {
            get { return issplit; }
            set { issplit = value; }
        }

        private char splitsymbol = ' ';
        public char SplitSymbol {
            get { return splitsymbol; }
            set { splitsymbol = value; }
        }
        #endregion

        #region Interface
        public byte[] ToTarget(string str) {
            List<byte> buffer = new List<byte>();
            // Null, empty or whitespace-only input gives null, not an empty array.
            if (string.IsNullOrWhiteSpace(str)) { return null; }

            // Split text is tokenised in either radix, but unsplit text is only accepted as hex;
            // unsplit decimal returns null.
            if (issplit) {
                // Repeated separators produce no empty items, so 'A  B' parses like 'A B'.
                string[] items = str.Split(new char[] { splitsymbol }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in items) {
                    byte b;
                    if (ishex) {
                        // One invalid token aborts the whole parse. Example: '1F 100' fails
                        // because 0x100 exceeds 255.
                        if (byte.TryParse(item, System.Globalization.NumberStyles.HexNumber, null, out b)) {
                            buffer.Add(b);
                        }
                        else { return null; }
                    }
                    else if (byte.TryParse(item, out b)) {
                        buffer.Add(b);
                    }
                    else { return null; }
                }
            }
            else if (ishex) {
                // Unsplit hex is read two characters at a time, and an odd trailing character is
                // read alone, so 'ABC' gives 0xAB, 0x0C.
                for (int i = 0; i < str.Length; i += 2) {
                    string item;
                    if (i + 1 < str.Length) {
                        item = new string(new char[] { str[i], str[i + 1] });
                    }
                    else {
                        item = str[i].ToString();
                    }
                    byte b;
                    if (byte.TryParse(item, System.Globalization.NumberStyles.HexNumber, null, out b)) {
                        buffer.Add(b);
                    }
                    else { return null; }
                }
            }
            else { return null; }
            return buffer.ToArray();
        }

        public string ToSource(byte[] data) {
            // Null or empty data gives an empty string, with no '0x' prefix.
            if (data == null || data.Length == 0) { return string.Empty; }
            StringBuilder buffer = new StringBuilder();
            bool isbegin = true;
            // The prefix appears once before the whole sequence. Example: {0x0A, 0xFF} with
            // IsWith0x set and the other defaults gives '0x0A FF'.
            if (ishex && iswith0x) {
                buffer.Append("0x");
            }
            foreach (var @byte in data) {
                // isbegin suppresses the separator before the first byte, so separators appear
                // only between bytes.
                if (issplit && !isbegin) {
                    buffer.Append(splitsymbol);
                }
                if (ishex)
                    buffer.Append(string.Format("{0:X2}", @byte));
                else buffer.Append((int)@byte);
                isbegin = false;
            }
            return buffer.ToString();
        }

        #endregion
    }
}
