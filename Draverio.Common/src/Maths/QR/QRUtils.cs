using System;
using System.Collections.Generic;

namespace Draverio.Common.Maths.QR {
    /// <summary>
    /// The fixed rules of the QR symbol the encoder follows: pad bytes, length field widths,
    /// alignment pattern centres, BCH-coded format and version information, mask patterns, and
    /// the GF(256) exp and log tables (primitive polynomial x^8 + x^4 + x^3 + x^2 + 1).
    /// </summary>
    public static class QRUtils {
        public const int PAD0 = 0xEC;
        public const int PAD1 = 0x11;

        private const int G15 = 0x537;      // x^10 + x^8 + x^5 + x^4 + x^2 + x + 1
        private const int G18 = 0x1F25;     // x^12 + x^11 + x^10 + x^9 + x^8 + x^5 + x^2 + 1
        private const int G15_MASK = 0x5412;

        private static readonly int[] exptable = new int[256];
        private static readonly int[] logtable = new int[256];

        static QRUtils() {
            int x = 1;
            for (int i = 0; i < 255; i++) {
                exptable[i] = x;
                logtable[x] = i;
                x <<= 1;
                if ((x & 0x100) != 0) x ^= 0x11D;
            }
            exptable[255] = exptable[0];
        }

        /// <summary>
        /// alpha^n; any n, taken modulo 255.
        /// </summary>
        public static int GExp(int n) {
            n %= 255;
            if (n < 0) n += 255;
            return exptable[n];
        }

        /// <summary>
        /// The n with alpha^n = value; zero has no logarithm.
        /// </summary>
        public static int GLog(int value) {
            if (value < 1 || value > 255) throw new ArgumentOutOfRangeException(nameof(value));
            return logtable[value];
        }

        /// <summary>
        /// The width of the character count field.
        /// </summary>
        public static int GetLengthInBits(QRMode mode, int version) {
            int range = version < 10 ? 0 : (version < 27 ? 1 : 2);
            switch (mode) {
                case QRMode.Number: return new[] { 10, 12, 14 }[range];
                case QRMode.Alpha_Num: return new[] { 9, 11, 13 }[range];
                case QRMode.Bit8_Byte: return new[] { 8, 16, 16 }[range];
                case QRMode.Kanji: return new[] { 8, 10, 12 }[range];
                default: throw new ArgumentException("mode");
            }
        }

        /// <summary>
        /// The row and column coordinates of the alignment pattern centres; none for version 1.
        /// </summary>
        public static int[] GetPatternPosition(int version) {
            if (version < 2) return new int[0];
            int count = version / 7 + 2;
            int size = version * 4 + 17;
            int step = (version == 32) ? 26 : (version * 4 + count * 2 + 1) / (count * 2 - 2) * 2;
            int[] pos = new int[count];
            pos[0] = 6;
            for (int i = count - 1, p = size - 7; i >= 1; i--, p -= step) pos[i] = p;
            return pos;
        }

        /// <summary>
        /// 15 bits of format information: the 5 data bits, their BCH check bits, then the mask.
        /// </summary>
        public static int GetBCHTypeInfo(int data) {
            int d = data << 10;
            while (GetBCHDigit(d) - GetBCHDigit(G15) >= 0) d ^= G15 << (GetBCHDigit(d) - GetBCHDigit(G15));
            return ((data << 10) | d) ^ G15_MASK;
        }

        /// <summary>
        /// 18 bits of version information: the 6-bit version and its BCH check bits.
        /// </summary>
        public static int GetBCHNumberInfo(int data) {
            int d = data << 12;
            while (GetBCHDigit(d) - GetBCHDigit(G18) >= 0) d ^= G18 << (GetBCHDigit(d) - GetBCHDigit(G18));
            return (data << 12) | d;
        }

        private static int GetBCHDigit(int data) {
            int digit = 0;
            for (; data != 0; data >>= 1) digit++;
            return digit;
        }

        /// <summary>
        /// Whether mask pattern 0-7 inverts the module at row i, column j.
        /// </summary>
        public static bool GetMask(int pattern, int i, int j) {
            switch (pattern) {
                case 0: return (i + j) % 2 == 0;
                case 1: return i % 2 == 0;
                case 2: return j % 3 == 0;
                case 3: return (i + j) % 3 == 0;
                case 4: return (i / 2 + j / 3) % 2 == 0;
                case 5: return (i * j) % 2 + (i * j) % 3 == 0;
                case 6: return ((i * j) % 2 + (i * j) % 3) % 2 == 0;
                case 7: return ((i * j) % 3 + (i + j) % 2) % 2 == 0;
                default: throw new ArgumentException("pattern");
            }
        }
    }
}
