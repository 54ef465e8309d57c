/*
 * Byte polynomial, highest-degree coefficient first, with multiplication and remainder built from
 * QRUtils.GExp and GLog, used to compute QR error correction bytes.
 */
using System;
using System.Linq;
using Draverio.Common.Collection;

namespace Draverio.Common.Maths.QR {
    public class QRPolynomial : IQList<byte> {
        private byte[] num;
        /// <summary>
        /// Product of the factors (x + GExp(j)) for j from 0 to n-1, starting from 1.
        /// </summary>
        public static QRPolynomial GetErrorCorrect(int n) {
            QRPolynomial i = new QRPolynomial(new byte[] { 0x1 }, 0);
            for (int j = 0; j < n; j++) {
                i *= new QRPolynomial(new byte[] { 0x1, (byte)(QRUtils.GExp(j)) }, 0);
            }
            return i;
        }
        /// <summary>
        /// Drops leading zero coefficients, then appends _shift zeros; [0,5,7] with shift 2 becomes
        /// [5,7,0,0].
        /// </summary>
        public QRPolynomial(byte[] _num, int _shift) {
            int offset = 0;
            for (; offset < _num.Length && _num[offset] == 0; offset++) ;
            this.num = new byte[_num.Length - offset + _shift];
            Array.Copy(_num, offset, this.num, 0, (_num.Length - offset));
        }
        public byte this[int id] {
            get { return this.num[id]; }
        }
        public int Count {
            get { return this.num.Length; }
        }
        public static QRPolynomial operator *(QRPolynomial p0, QRPolynomial p1) {
            byte[] num = new byte[p0.Count + p1.Count - 1];
            Array.Clear(num, 0, num.Length);
            for (int i = 0; i < p0.Count; i++) {
                for (int j = 0; j < p1.Count; j++) {
                    num[i + j] ^= (byte)(QRUtils.GExp(QRUtils.GLog(p0[i]) + QRUtils.GLog(p1[j])));
                }
            }
            return new QRPolynomial(num, 0);
        }
        public static QRPolynomial operator %(QRPolynomial p0, QRPolynomial p1) {
            // 几乎不做保护
            if (p0.Count - p1.Count < 0) return p0;
            // One long-division step: p1, scaled by the ratio of leading coefficients, is XORed
            // into p0's leading terms to cancel the first one, which the constructor drops;
            // recursion repeats until p0 is shorter than p1.
            int ratio = QRUtils.GLog(p0[0]) - QRUtils.GLog(p1[0]);
            byte[] num = new byte[p0.Count];
            for (int i = 0; i < p0.Count; i++) num[i] = p0[i];
            for (int i = 0; i < p1.Count; i++) {
                num[i] ^= (byte)(QRUtils.GExp(QRUtils.GLog(p1[i]) + ratio));
            }
            return new QRPolynomial(num, 0) % p1;
        }
    }
}
