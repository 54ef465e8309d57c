/*
 * Renders a QR symbol as a bitmap from data a subclass supplies through Mode, GetLength and
 * WriteData. GetImage builds the bit stream, fits it to the Reed-Solomon blocks of the version and
 * error correction level, computes each block's error correction bytes with QRPolynomial,
 * interleaves the blocks, places function patterns and then data in a bool? matrix, and scales it
 * into pixels. In the matrix null marks an unclaimed module, so the Setup methods must run before
 * MapData. GetImage may change Version and ErrorCorrectLevel when the data does not fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;

namespace Draverio.Common.Maths.QR {
    public abstract class QREncoder {
        protected int version = 4; // 1-40
        protected QRErrorCorrectLevel eclevel;
        protected QRHowToHandleOverflow afteroverflow = QRHowToHandleOverflow.RaiseVersion;
        private int imagescale = 4;
        protected int maskpat = 0; // 0-7

        public abstract QRMode Mode { get; }

        public int Version {
            get { return this.version; }
            set { this.version = value; }
        }
        public QRErrorCorrectLevel ErrorCorrectLevel {
            get { return this.eclevel; }
            set { this.eclevel = value; }
        }
        public int MaskPattern {
            get { return this.maskpat; }
            set { this.maskpat = value; }
        }
        public QRHowToHandleOverflow AfterOverflow {
            get { return this.afteroverflow; }
            set { this.afteroverflow = value; }
        }
        public int ImageScale {
            get { return this.imagescale; }
            set { this.imagescale = value; }
        }

        protected abstract int GetLength();
        protected abstract void WriteData(QRBitBuffer bb);
        /// <summary>
        /// Modules per side: version 1 gives 21, the default version 4 gives 33.
        /// </summary>
        public int Size {
            get {
                return version * 4 + 17;
            }
        }

        public ImageSource GetImage() {
            // 生成数据流
            QRBitBuffer qb = new QRBitBuffer();
            // Stream: 4-bit mode, a length field whose width depends on mode and version, the
            // data, four zero bits, then padding to a whole byte.
            qb.Add((uint)this.Mode, 4);
            qb.Add((uint)GetLength(), QRUtils.GetLengthInBits(this.Mode, this.version));
            WriteData(qb);
            qb.Add(0, 4);
            qb.FullLastByte();
            // 处理溢出并划分RS块
            var rs = QRRSBlock.GetRSBlocks(this.version, this.eclevel);
            // capacity is the number of data bytes the blocks hold, compared with the stream
            // length in bytes.
            int capacity = QRRSBlock.GetRSBlocksDataCount(rs);
            // 检测溢出
            if (capacity < qb.GetBytesCount()) {
                bool done = false;

                // ReduceErrorCorrect tries Q, M, then L and keeps the first that fits; only if
                // none does is RaiseVersion tried, with the level unchanged, from the next version
                // up to the highest supported. A success updates the public property; otherwise an
                // exception is thrown.
                if (!done && (this.AfterOverflow & QRHowToHandleOverflow.ReduceErrorCorrect) != 0) {
                    if (!done) {
                        rs = QRRSBlock.GetRSBlocks(this.version, QRErrorCorrectLevel.Q);
                        capacity = QRRSBlock.GetRSBlocksDataCount(rs);
                        if (capacity >= qb.GetBytesCount()) {
                            this.ErrorCorrectLevel = QRErrorCorrectLevel.Q;
                            done = true;
                        }
                    }
                    if (!done) {
                        rs = QRRSBlock.GetRSBlocks(this.version, QRErrorCorrectLevel.M);
                        capacity = QRRSBlock.GetRSBlocksDataCount(rs);
                        if (capacity >= qb.GetBytesCount()) {
                            this.ErrorCorrectLevel = QRErrorCorrectLevel.M;
                            done = true;
                        }
                    }
                    if (!done) {
                        rs = QRRSBlock.GetRSBlocks(this.version, QRErrorCorrectLevel.L);
                        capacity = QRRSBlock.GetRSBlocksDataCount(rs);
                        if (capacity >= qb.GetBytesCount()) {
                            this.ErrorCorrectLevel = QRErrorCorrectLevel.L;
                            done = true;
                        }
                    }
                }
                if (!done && (this.AfterOverflow & QRHowToHandleOverflow.RaiseVersion) != 0) {
                    int max = QRRSBlock.GetMaxSupportedVersion();
                    for (int ver = this.Version + 1; ver <= max; ver++) {
                        rs = QRRSBlock.GetRSBlocks(ver, this.eclevel);
                        capacity = QRRSBlock.GetRSBlocksDataCount(rs);
                        if (capacity >= qb.GetBytesCount()) {
                            this.Version = ver;
                            done = true;
                            break;
                        }
                    }
                }

                if (!done) throw new Exception("数据带发生溢出。");
            }
            // 填充数据流
            while (qb.GetBytesCount() < capacity) {
                qb.Add(QRUtils.PAD0, 8);
                if (qb.GetBytesCount() >= capacity) break;
                qb.Add(QRUtils.PAD1, 8);
                if (qb.GetBytesCount() >= capacity) break;
            }
            // 核算纠错码
            var bytes = qb.GetBytes();
            int rcka = 0;
            // Blocks take consecutive data bytes from the stream; rcka tracks the offset.
            foreach (var ri in rs) {
                byte[] rika = new byte[ri.DataCount];
                byte[] rikb = new byte[ri.TotalCount - ri.DataCount];
                Array.Copy(bytes, rcka, rika, 0, rika.Length);
                rcka += rika.Length;

                // The data polynomial is shifted by the number of error correction bytes; the
                // remainder after dividing by the generator gives those bytes.
                QRPolynomial m = new QRPolynomial(rika, rikb.Length);
                QRPolynomial g = QRPolynomial.GetErrorCorrect(rikb.Length);
                QRPolynomial r = m % g;
                // The remainder loses leading zero coefficients, so it is right-aligned and
                // zero-filled: with 10 bytes and r.Count 8, rikb[0..1] are 0 and rikb[2..9] are
                // r[0..7].
                for (int i = 0; i < rikb.Length; i++) {
                    int j = r.Count - rikb.Length + i;
                    rikb[i] = (byte)(j < 0 || j >= r.Count ? 0 : r[j]);
                }

                ri.DataRaw = rika;
                ri.DataEc = rikb;
            }
            // 合并码流
            List<byte> belt = new List<byte>();

            int rawi = 0;
            // Takes the k-th data byte of each block in turn, skipping blocks shorter than k+1,
            // and stops on the first pass that adds nothing; error correction bytes follow the
            // same way.
            for (bool ok = false; !ok; rawi++) {
                ok = true;
                foreach (var i in rs) {
                    if (rawi < i.DataRaw.Length) {
                        belt.Add(i.DataRaw[rawi]);
                        ok = false;
                    }
                }
            }
            int eci = 0;
            for (bool ok = false; !ok; eci++) {
                ok = true;
                foreach (var i in rs) {
                    if (eci < i.DataEc.Length) {
                        belt.Add(i.DataEc[eci]);
                        ok = false;
                    }
                }
            }
            // 生成图像
            var bw = new bool?[Size, Size];
            SetupPositionProbePattern(bw, 0, 0);
            SetupPositionProbePattern(bw, Size - 7, 0);
            SetupPositionProbePattern(bw, 0, Size - 7);
            SetupPositionAdjustPattern(bw);
            SetupTimingPattern(bw);
            SetupTypeInfo(bw);
            if (this.Version >= 7) SetupTypeNumber(bw);
            MapData(bw, belt);

            int w = this.ImageScale * this.Size, h = this.ImageScale * this.Size;
            WriteableBitmap wb = new WriteableBitmap(w, h, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);
            byte[] d = new byte[w * h * 4];
            for (int y = 0; y < this.Size; y++) {
                for (int x = 0; x < this.Size; x++) {
                    // Modules left null, such as those remaining when the codewords run out, are
                    // drawn light.
                    bool ok = bw[y, x] ?? false;
                    // Each module becomes an ImageScale-sided square of opaque black or white
                    // Bgra32 pixels; no margin is added around the symbol.
                    for (int my = this.ImageScale * y; my < this.ImageScale * (y + 1); my++) {
                        for (int mx = this.ImageScale * x; mx < this.ImageScale * (x + 1); mx++) {
                            d[(my * w + mx) * 4] = (byte)(ok ? 0 : 255);
                            d[(my * w + mx) * 4 + 1] = (byte)(ok ? 0 : 255);
                            d[(my * w + mx) * 4 + 2] = (byte)(ok ? 0 : 255);
                            d[(my * w + mx) * 4 + 3] = 255;
                        }
                    }
                }
            }
            wb.Lock();
            wb.WritePixels(new Int32Rect(0, 0, w, h), d, w * 4, 0);
            wb.Unlock();
            return wb;
        }

        /// <summary>
        /// Draws a 7x7 finder plus a one-module light ring, from -1 to 7 around (sy,sx), clipped at
        /// the matrix edge.
        /// </summary>
        protected void SetupPositionProbePattern(bool?[,] bw, int sy, int sx) {
            for (int i = -1; i <= 7; i++) {
                if (sy + i < 0) continue;
                if (sy + i >= bw.GetLength(0)) break;
                for (int j = -1; j <= 7; j++) {
                    if (sx + j < 0) continue;
                    if (sx + j >= bw.GetLength(1)) break;
                    if ((0 <= j && j <= 6 && (i == 0 || i == 6)) ||
                        (0 <= i && i <= 6 && (j == 0 || j == 6)) ||
                        (2 <= i && i <= 4 && 2 <= j && j <= 4)) {
                        bw[sy + i, sx + j] = true;
                    }
                    else {
                        bw[sy + i, sx + j] = false;
                    }
                }
            }
        }
        protected void SetupPositionAdjustPattern(bool?[,] bw) {
            int[] pos = QRUtils.GetPatternPosition(this.Version);
            for (int ii = 0; ii < pos.Length; ii++) {
                for (int jj = 0; jj < pos.Length; jj++) {
                    // A centre that falls on a position probe pattern is left out.
                    int d = pos[ii], f = pos[jj];
                    if (bw[d, f].HasValue) continue;
                    // 5x5 pattern: dark outer ring, light inner ring, dark centre.
                    for (int i = -2; i <= 2; i++) {
                        if (d + i < 0) continue;
                        if (d + i >= bw.GetLength(0)) break;
                        for (int j = -2; j <= 2; j++) {
                            if (f + j < 0) continue;
                            if (f + j >= bw.GetLength(1)) break;
                            if (i == -2 || i == 2 || j == -2 || j == 2) {
                                bw[d + i, f + j] = true;
                            }
                            else if (i == 0 && j == 0) {
                                bw[d + i, f + j] = true;
                            }
                            else {
                                bw[d + i, f + j] = false;
                            }
                        }
                    }
                }
            }
        }
        protected void SetupTimingPattern(bool?[,] bw) {
            // Row and column 6 alternate, dark on even indices, leaving modules other patterns
            // already claimed.
            for (int i = 8; i < Size - 8; i++) {
                if (!bw[i, 6].HasValue) {
                    bw[i, 6] = ((i & 1) == 0);
                }
            }
            for (int i = 8; i < Size - 8; i++) {
                if (!bw[6, i].HasValue) {
                    bw[6, i] = ((i & 1) == 0);
                }
            }
        }
        protected void SetupTypeInfo(bool?[,] bw) {
            // The 15-bit word from level and mask is written twice: down column 8 (rows 0-5, 7-8,
            // then the bottom seven rows) and along row 8 (the right eight columns, then column 7
            // and columns 5 to 0), both skipping the timing line at 6.
            int d = QRUtils.GetBCHTypeInfo((int)this.ErrorCorrectLevel << 3 | this.MaskPattern);
            for (int i = 0; i < 15; i++) {
                bool mod = ((d >> i) & 1) == 1;
                if (i < 6) bw[i, 8] = mod;
                else if (i < 8) bw[i + 1, 8] = mod;
                else bw[Size - 15 + i, 8] = mod;
            }
            for (int i = 0; i < 15; i++) {
                bool mod = ((d >> i) & 1) == 1;
                if (i < 8) bw[8, Size - i - 1] = mod;
                else if (i < 9) bw[8, 15 - i] = mod;
                else bw[8, 15 - i - 1] = mod;
            }
            // The dark module beside the bottom-left probe pattern is always set.
            bw[Size - 8, 8] = true;
        }
        protected void SetupTypeNumber(bool?[,] bw) {
            // 18 bits in a 6x3 block left of the top-right finder, and transposed above the
            // bottom-left finder.
            int d = QRUtils.GetBCHNumberInfo(this.Version);
            for (int i = 0; i < 18; i++) {
                bool mod = ((d >> i) & 1) == 1;
                bw[i / 3, i % 3 + Size - 8 - 3] = mod;
            }
            for (int i = 0; i < 18; i++) {
                bool mod = ((d >> i) & 1) == 1;
                bw[i % 3 + Size - 8 - 3, i / 3] = mod;
            }
        }
        protected void MapData(bool?[,] bw, List<byte> belt) {
            // Walks column pairs from the right edge, upward then downward in turn, right column
            // before left in each row; bits come high first from each byte and are XORed with the
            // mask.
            int bi = 0, bj = 7;
            int inc = -1;
            int row = Size - 1;
            for (int i = Size - 1; i > 0; i -= 2) {
                // Column 6 is the vertical timing line, so the pair shifts left: for Size 21, i
                // runs 20, 18, ..., 8, then 5, 3, 1.
                if (i == 6) i--;
                while (row >= 0 && row < Size) {
                    for (int j = 0; j < 2; j++) {
                        if (!bw[row, i - j].HasValue) {
                            // Stops filling once the codewords run out; the remaining free modules
                            // stay null.
                            if (bi >= belt.Count()) break;
                            bool d = ((belt[bi] >> bj) & 1) == 1;
                            d ^= QRUtils.GetMask(MaskPattern, row, i - j);
                            bw[row, i - j] = d;
                            if ((bj = bj - 1) < 0) {
                                bi++;
                                bj = 7;
                            }
                        }
                    }
                    row += inc;
                }

                // row has stepped one past the edge; step back and reverse for the next pair.
                row -= inc;
                inc = -inc;
            }
        }
    }
}
