using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Maths.QR {
    /// <summary>
    /// One Reed-Solomon block of a symbol: how many codewords it has in all and how many of them
    /// are data, then the data and error-correction bytes the encoder fills in.
    /// </summary>
    public class QRRSBlock {
        /// <summary>
        /// For each version (1-40) the blocks of levels L, M, Q and H in that order; each level is
        /// a run of (block count, total codewords, data codewords) triples.
        /// </summary>
        private static readonly int[][][] table = {
            new[] { new[] { 1, 26, 19 }, new[] { 1, 26, 16 }, new[] { 1, 26, 13 }, new[] { 1, 26, 9 } },
            new[] { new[] { 1, 44, 34 }, new[] { 1, 44, 28 }, new[] { 1, 44, 22 }, new[] { 1, 44, 16 } },
            new[] { new[] { 1, 70, 55 }, new[] { 1, 70, 44 }, new[] { 2, 35, 17 }, new[] { 2, 35, 13 } },
            new[] { new[] { 1, 100, 80 }, new[] { 2, 50, 32 }, new[] { 2, 50, 24 }, new[] { 4, 25, 9 } },
            new[] { new[] { 1, 134, 108 }, new[] { 2, 67, 43 }, new[] { 2, 33, 15, 2, 34, 16 }, new[] { 2, 33, 11, 2, 34, 12 } },
            new[] { new[] { 2, 86, 68 }, new[] { 4, 43, 27 }, new[] { 4, 43, 19 }, new[] { 4, 43, 15 } },
            new[] { new[] { 2, 98, 78 }, new[] { 4, 49, 31 }, new[] { 2, 32, 14, 4, 33, 15 }, new[] { 4, 39, 13, 1, 40, 14 } },
            new[] { new[] { 2, 121, 97 }, new[] { 2, 60, 38, 2, 61, 39 }, new[] { 4, 40, 18, 2, 41, 19 }, new[] { 4, 40, 14, 2, 41, 15 } },
            new[] { new[] { 2, 146, 116 }, new[] { 3, 58, 36, 2, 59, 37 }, new[] { 4, 36, 16, 4, 37, 17 }, new[] { 4, 36, 12, 4, 37, 13 } },
            new[] { new[] { 2, 86, 68, 2, 87, 69 }, new[] { 4, 69, 43, 1, 70, 44 }, new[] { 6, 43, 19, 2, 44, 20 }, new[] { 6, 43, 15, 2, 44, 16 } },
            new[] { new[] { 4, 101, 81 }, new[] { 1, 80, 50, 4, 81, 51 }, new[] { 4, 50, 22, 4, 51, 23 }, new[] { 3, 36, 12, 8, 37, 13 } },
            new[] { new[] { 2, 116, 92, 2, 117, 93 }, new[] { 6, 58, 36, 2, 59, 37 }, new[] { 4, 46, 20, 6, 47, 21 }, new[] { 7, 42, 14, 4, 43, 15 } },
            new[] { new[] { 4, 133, 107 }, new[] { 8, 59, 37, 1, 60, 38 }, new[] { 8, 44, 20, 4, 45, 21 }, new[] { 12, 33, 11, 4, 34, 12 } },
            new[] { new[] { 3, 145, 115, 1, 146, 116 }, new[] { 4, 64, 40, 5, 65, 41 }, new[] { 11, 36, 16, 5, 37, 17 }, new[] { 11, 36, 12, 5, 37, 13 } },
            new[] { new[] { 5, 109, 87, 1, 110, 88 }, new[] { 5, 65, 41, 5, 66, 42 }, new[] { 5, 54, 24, 7, 55, 25 }, new[] { 11, 36, 12, 7, 37, 13 } },
            new[] { new[] { 5, 122, 98, 1, 123, 99 }, new[] { 7, 73, 45, 3, 74, 46 }, new[] { 15, 43, 19, 2, 44, 20 }, new[] { 3, 45, 15, 13, 46, 16 } },
            new[] { new[] { 1, 135, 107, 5, 136, 108 }, new[] { 10, 74, 46, 1, 75, 47 }, new[] { 1, 50, 22, 15, 51, 23 }, new[] { 2, 42, 14, 17, 43, 15 } },
            new[] { new[] { 5, 150, 120, 1, 151, 121 }, new[] { 9, 69, 43, 4, 70, 44 }, new[] { 17, 50, 22, 1, 51, 23 }, new[] { 2, 42, 14, 19, 43, 15 } },
            new[] { new[] { 3, 141, 113, 4, 142, 114 }, new[] { 3, 70, 44, 11, 71, 45 }, new[] { 17, 47, 21, 4, 48, 22 }, new[] { 9, 39, 13, 16, 40, 14 } },
            new[] { new[] { 3, 135, 107, 5, 136, 108 }, new[] { 3, 67, 41, 13, 68, 42 }, new[] { 15, 54, 24, 5, 55, 25 }, new[] { 15, 43, 15, 10, 44, 16 } },
            new[] { new[] { 4, 144, 116, 4, 145, 117 }, new[] { 17, 68, 42 }, new[] { 17, 50, 22, 6, 51, 23 }, new[] { 19, 46, 16, 6, 47, 17 } },
            new[] { new[] { 2, 139, 111, 7, 140, 112 }, new[] { 17, 74, 46 }, new[] { 7, 54, 24, 16, 55, 25 }, new[] { 34, 37, 13 } },
            new[] { new[] { 4, 151, 121, 5, 152, 122 }, new[] { 4, 75, 47, 14, 76, 48 }, new[] { 11, 54, 24, 14, 55, 25 }, new[] { 16, 45, 15, 14, 46, 16 } },
            new[] { new[] { 6, 147, 117, 4, 148, 118 }, new[] { 6, 73, 45, 14, 74, 46 }, new[] { 11, 54, 24, 16, 55, 25 }, new[] { 30, 46, 16, 2, 47, 17 } },
            new[] { new[] { 8, 132, 106, 4, 133, 107 }, new[] { 8, 75, 47, 13, 76, 48 }, new[] { 7, 54, 24, 22, 55, 25 }, new[] { 22, 45, 15, 13, 46, 16 } },
            new[] { new[] { 10, 142, 114, 2, 143, 115 }, new[] { 19, 74, 46, 4, 75, 47 }, new[] { 28, 50, 22, 6, 51, 23 }, new[] { 33, 46, 16, 4, 47, 17 } },
            new[] { new[] { 8, 152, 122, 4, 153, 123 }, new[] { 22, 73, 45, 3, 74, 46 }, new[] { 8, 53, 23, 26, 54, 24 }, new[] { 12, 45, 15, 28, 46, 16 } },
            new[] { new[] { 3, 147, 117, 10, 148, 118 }, new[] { 3, 73, 45, 23, 74, 46 }, new[] { 4, 54, 24, 31, 55, 25 }, new[] { 11, 45, 15, 31, 46, 16 } },
            new[] { new[] { 7, 146, 116, 7, 147, 117 }, new[] { 21, 73, 45, 7, 74, 46 }, new[] { 1, 53, 23, 37, 54, 24 }, new[] { 19, 45, 15, 26, 46, 16 } },
            new[] { new[] { 5, 145, 115, 10, 146, 116 }, new[] { 19, 75, 47, 10, 76, 48 }, new[] { 15, 54, 24, 25, 55, 25 }, new[] { 23, 45, 15, 25, 46, 16 } },
            new[] { new[] { 13, 145, 115, 3, 146, 116 }, new[] { 2, 74, 46, 29, 75, 47 }, new[] { 42, 54, 24, 1, 55, 25 }, new[] { 23, 45, 15, 28, 46, 16 } },
            new[] { new[] { 17, 145, 115 }, new[] { 10, 74, 46, 23, 75, 47 }, new[] { 10, 54, 24, 35, 55, 25 }, new[] { 19, 45, 15, 35, 46, 16 } },
            new[] { new[] { 17, 145, 115, 1, 146, 116 }, new[] { 14, 74, 46, 21, 75, 47 }, new[] { 29, 54, 24, 19, 55, 25 }, new[] { 11, 45, 15, 46, 46, 16 } },
            new[] { new[] { 13, 145, 115, 6, 146, 116 }, new[] { 14, 74, 46, 23, 75, 47 }, new[] { 44, 54, 24, 7, 55, 25 }, new[] { 59, 46, 16, 1, 47, 17 } },
            new[] { new[] { 12, 151, 121, 7, 152, 122 }, new[] { 12, 75, 47, 26, 76, 48 }, new[] { 39, 54, 24, 14, 55, 25 }, new[] { 22, 45, 15, 41, 46, 16 } },
            new[] { new[] { 6, 151, 121, 14, 152, 122 }, new[] { 6, 75, 47, 34, 76, 48 }, new[] { 46, 54, 24, 10, 55, 25 }, new[] { 2, 45, 15, 64, 46, 16 } },
            new[] { new[] { 17, 152, 122, 4, 153, 123 }, new[] { 29, 74, 46, 14, 75, 47 }, new[] { 49, 54, 24, 10, 55, 25 }, new[] { 24, 45, 15, 46, 46, 16 } },
            new[] { new[] { 4, 152, 122, 18, 153, 123 }, new[] { 13, 74, 46, 32, 75, 47 }, new[] { 48, 54, 24, 14, 55, 25 }, new[] { 42, 45, 15, 32, 46, 16 } },
            new[] { new[] { 20, 147, 117, 4, 148, 118 }, new[] { 40, 75, 47, 7, 76, 48 }, new[] { 43, 54, 24, 22, 55, 25 }, new[] { 10, 45, 15, 67, 46, 16 } },
            new[] { new[] { 19, 148, 118, 6, 149, 119 }, new[] { 18, 75, 47, 31, 76, 48 }, new[] { 34, 54, 24, 34, 55, 25 }, new[] { 20, 45, 15, 61, 46, 16 } },
        };

        /// <summary>
        /// Nothing here checks that datacount is at most totalcount; the table rows are relied on
        /// for that.
        /// </summary>
        public QRRSBlock(int totalcount, int datacount) {
            this.TotalCount = totalcount;
            this.DataCount = datacount;
        }

        public int TotalCount { get; }
        public int DataCount { get; }
        /// <summary>
        /// DataRaw and DataEc stay null until the encoder fills them in.
        /// </summary>
        public byte[] DataRaw { get; set; }
        public byte[] DataEc { get; set; }

        public static int GetMaxSupportedVersion() {
            // This follows the number of version rows in the table, so adding rows raises the
            // limit.
            return table.Length;
        }

        /// <summary>
        /// The blocks of a symbol of this version and level, in the order their data is taken.
        /// </summary>
        public static List<QRRSBlock> GetRSBlocks(int version, QRErrorCorrectLevel level) {
            // Versions run from 1 to table.Length (40), and the row index is version - 1.
            if (version < 1 || version > table.Length)
                throw new ArgumentOutOfRangeException(nameof(version));
            int[] row = table[version - 1][GetLevelIndex(level)];
            List<QRRSBlock> blocks = new List<QRRSBlock>();
            // Each level row holds one or two (count, total, data) triples, so it is read three
            // values at a time. Version 5 level Q holds {2, 33, 15, 2, 34, 16}, which gives four
            // blocks: two of 33/15 and two of 34/16.
            for (int i = 0; i < row.Length; i += 3) {
                for (int j = 0; j < row[i]; j++) {
                    // Triples are expanded in table order, so the blocks of the first group always
                    // come before those of the second. The error-correction count of a block is
                    // TotalCount - DataCount; for version 1 level L that is 26 - 19 = 7.
                    blocks.Add(new QRRSBlock(row[i + 1], row[i + 2]));
                }
            }
            return blocks;
        }

        public static int GetRSBlocksDataCount(IEnumerable<QRRSBlock> blocks) {
            // The result is the data capacity of the whole symbol, and an empty sequence gives 0.
            // Version 5 level Q gives 2 * 15 + 2 * 16 = 62.
            return blocks.Sum(_block => _block.DataCount);
        }

        private static int GetLevelIndex(QRErrorCorrectLevel level) {
            switch (level) {
                case QRErrorCorrectLevel.L: return 0;
                case QRErrorCorrectLevel.M: return 1;
                case QRErrorCorrectLevel.Q: return 2;
                // Any value other than L, M or Q maps to the H column, including values the enum
                // does not define.
                default: return 3;
            }
        }
    }
}
