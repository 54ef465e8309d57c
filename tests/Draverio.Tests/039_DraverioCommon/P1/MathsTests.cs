using System;
using System.Linq;
using Draverio.Common.Maths;
using Draverio.Common.Maths.QR;
using Xunit;

namespace Draverio.Tests.Common
{
    public class MathsTests
    {
        private static void AssertIdentity(MatrixMxN m)
        {
            for (int i = 0; i < m.M; i++)
                for (int j = 0; j < m.N; j++)
                    Assert.Equal(i == j ? 1.0 : 0.0, m[i, j], 9);
        }

        [Fact]
        public void MatrixInverseTimesMatrixIsIdentity()
        {
            var a = new MatrixMxN(new double[,] { { 4, 7, 2 }, { 3, 6, 1 }, { 2, 5, 3 } });
            AssertIdentity(a * MatrixMxN.Inverse(a));

            // Zero pivots that need a row from below, after earlier columns are reduced.
            var b = new MatrixMxN(new double[,] { { 1, 1, 0 }, { 1, 1, 1 }, { 0, 1, 0 } });
            AssertIdentity(MatrixMxN.Inverse(b) * b);

            var singular = new MatrixMxN(new double[,] { { 1, 2 }, { 2, 4 } });
            Assert.Throws<ArgumentException>(() => MatrixMxN.Inverse(singular));
            Assert.Throws<ArgumentException>(() => MatrixMxN.Inverse(new MatrixMxN(2, 3)));
        }

        [Fact]
        public void GaussLinearSolvesRowsOfCoefficientsAndConstant()
        {
            // Each row means sum(a*x) + c = 0: x + y + z = 6, 2y + 5z = -4, 2x + 5y - z = 27.
            var g = new GaussLinear(new[]
            {
                new double[] { 0, 2, 5, 4 },
                new double[] { 1, 1, 1, -6 },
                new double[] { 2, 5, -1, -27 },
            });
            double[] x = g.Caculate();
            Assert.Equal(5, x[0], 9);
            Assert.Equal(3, x[1], 9);
            Assert.Equal(-2, x[2], 9);

            var singular = new GaussLinear(2);
            singular.SetEquation(0, new double[] { 1, 2, 3 });
            singular.SetEquation(1, new double[] { 2, 4, 6 });
            Assert.All(singular.Caculate(), v => Assert.True(double.IsNaN(v)));
        }

        /// <summary>
        /// Reads the data stream QRTextEncoder writes for its text.
        /// </summary>
        private class TextStream : QRTextEncoder
        {
            public byte[] Write(out int length)
            {
                var bb = new QRBitBuffer();
                WriteData(bb);
                length = GetLength();
                return bb.GetBytes();
            }
        }

        [Fact]
        public void QRTextEncoderWritesTheTextAndTheErrorCorrectionOfItsBlock()
        {
            var ascii = new TextStream { Text = "Hi" };
            Assert.Equal(new byte[] { 0x48, 0x69 }, ascii.Write(out int len));
            Assert.Equal(2, len);
            var utf8 = new TextStream { Text = "\u4E2D" };
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF, 0xE4, 0xB8, 0xAD }, utf8.Write(out len));
            Assert.Equal(6, len);

            // Version 1-M: one block of 26 codewords, 16 of them data; the 10 error-correction
            // codewords are the remainder of data * x^10 by the generator polynomial.
            var blocks = QRRSBlock.GetRSBlocks(1, QRErrorCorrectLevel.M);
            Assert.Equal(16, QRRSBlock.GetRSBlocksDataCount(blocks));
            var bb = new QRBitBuffer();
            bb.Add((uint)QRMode.Alpha_Num, 4);
            bb.Add(11, QRUtils.GetLengthInBits(QRMode.Alpha_Num, 1));
            foreach (int pair in new[] { 17 * 45 + 14, 21 * 45 + 21, 24 * 45 + 36, 32 * 45 + 24, 27 * 45 + 21 })
                bb.Add((uint)pair, 11);
            bb.Add(13, 6);
            bb.Add(0, 4);
            bb.FullLastByte();
            while (bb.GetBytesCount() < 16)
            {
                bb.Add(QRUtils.PAD0, 8);
                if (bb.GetBytesCount() < 16) bb.Add(QRUtils.PAD1, 8);
            }
            byte[] data = bb.GetBytes();
            Assert.Equal(new byte[] { 32, 91, 11, 120, 209, 114, 220, 77, 67, 64, 236, 17, 236, 17, 236, 17 }, data);
            var rem = new QRPolynomial(data, 10) % QRPolynomial.GetErrorCorrect(10);
            Assert.Equal(new byte[] { 196, 35, 39, 119, 235, 215, 231, 226, 93, 23 }, Enumerable.Range(0, rem.Count).Select(i => rem[i]));
        }
    }
}
