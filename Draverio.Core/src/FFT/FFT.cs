/*
 * Encodes a byte array into a longer byte array and decodes it back, with a radix-2 FFT as the
 * middle step. MagAmplifer adds a 4-byte length prefix, places each byte in the top bits above 24
 * bits of seeded noise, and runs the forward FFT. It then permutes the bits of each result's raw
 * 64-bit patterns, reorders those words under two more random seeds, and appends the seeds as a
 * trailer. MagAdjustor reads the trailer, undoes the reorder and the bit permutation, runs the
 * inverse FFT and subtracts the same noise. Decoding depends on System.Random producing the same
 * sequence for the same seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.FFT
{
    public class FFT
    {
        /// <summary>
        /// Size example: 5 input bytes become 9 with the length prefix. That gives 5 complexes plus
        /// 2 header complexes, padded to 8, so 16 words plus the trailer, or 136 output bytes.
        /// </summary>
        public static byte[] MagAmplifer(byte[] data)
        {
            return FFT_FinalAnalyzer.Exec(Exec(FFT_MagAmplifer.Exec(data), false)).ToArray();
        }
        /// <summary>
        /// Iterative radix-2 Cooley–Tukey transform on a copy of data, so the caller's list is
        /// untouched. n must be a power of two, which MagAmplifer's padding provides. invert
        /// selects the positive exponent sign and the final division by n, so Exec(Exec(x), true)
        /// returns x up to rounding.
        /// </summary>
        public static IList<FFT_Complex> Exec(IList<FFT_Complex> data, bool invert = false)
        {
            int n = data.Count;

            var ret = data.ToArray();
            // Bit-reversal reordering: j carries the bit-reversed value of i and is advanced by
            // clearing its top set bits and setting the next one. Only i < j swaps, so each pair
            // swaps once; for n = 8 this swaps positions 1↔4 and 3↔6.
            for (int i = 0, j = 0; i < n - 1; i++)
            {
                if (i < j)
                {
                    var tmp = ret[i];
                    ret[i] = ret[j];
                    ret[j] = tmp;
                }
                int k = n >> 1;
                for (; k <= j; j -= k, k >>= 1) ;
                j += k;
            }

            for (int Len = 1; Len < n; Len <<= 1)
            {
                // Len is half the butterfly span, so the twiddle step is e^(∓2πi/(2·Len)); the
                // forward transform uses the negative sign.
                double angle = (invert ? 1 : -1) * Math.PI / Len;
                FFT_Complex wn = new FFT_Complex(Math.Cos(angle), Math.Sin(angle));

                for (int i = 0; i < n; i += 2 * Len)
                {
                    FFT_Complex w = new FFT_Complex(1, 0);
                    for (int j = i; j < i + Len; j++)
                    {
                        var u = j;
                        var v = j + Len;
                        // Butterfly: u takes s + w·v and v takes s − w·v, with w advanced by wn
                        // for each position in the block.
                        var t = w * ret[v];
                        var s = ret[u];
                        ret[u] = s + t;
                        ret[v] = s - t;
                        w *= wn;
                    }
                }
            }
            // Scaling by 1/n happens only on the inverse, so a forward then inverse round trip
            // restores the inputs.
            if (invert)
            {
                for (int i = 0; i < n; i++)
                {
                    ret[i].i /= n;
                    ret[i].r /= n;
                }
            }

            return ret;
        }
        /// <summary>
        /// Reverse of MagAmplifer: it expects bytes in the layout FFT_FinalAnalyzer emits and
        /// returns only as many bytes as the decoded length prefix says.
        /// </summary>
        public static byte[] MagAdjustor(byte[] data)
        {
            return FFT_OrdinalAnalyzer.Exec(Exec(FFT_MagAdjustor.Exec(data), true)).ToArray();
        }
        public static void Print(string message, IList<byte> data)
        {
        }
        public static void Print(string message, IList<ulong> data)
        {
        }
        public static void Print(string message, IList<int> data)
        {
        }
        public static void Print(string message, IList<FFT_Complex> data)
        {
        }
    }
    /// <summary>
    /// Mutable complex value with real part r and imaginary part i; as a struct, each copy stored
    /// in an array or list is an independent value.
    /// </summary>
    public struct FFT_Complex
    {
        public double r, i;
        public FFT_Complex(double _r, double _i)
        {
            r = _r;
            i = _i;
        }
        public static FFT_Complex operator +(FFT_Complex a, FFT_Complex b) { return new FFT_Complex(a.r + b.r, a.i + b.i); }
        public static FFT_Complex operator -(FFT_Complex a, FFT_Complex b) { return new FFT_Complex(a.r - b.r, a.i - b.i); }
        public static FFT_Complex operator *(FFT_Complex a, FFT_Complex b) { return new FFT_Complex(a.r * b.r - a.i * b.i, a.r * b.i + a.i * b.r); }
    }
    public class FFT_OrdinalAnalyzer
    {
        #region public method
        /// <summary>
        /// Undoes FFT_MagAmplifer after the inverse FFT. The first two complexes hold the four seed
        /// bytes, each scaled by 2^24, and the rest hold noised bytes in r-then-i order, decoded by
        /// regenerating the same noise. Fewer than two entries throw, and a length prefix longer
        /// than the decoded bytes makes GetRange throw.
        /// </summary>
        public static IList<byte> Exec(IList<FFT_Complex> data)
        {
            List<byte> ret = new List<byte>();
            // 2^24: each byte sits above 24 bits of noise, so dividing by this and rounding
            // absorbs the FFT's floating-point error.
            double max = 0x1000000;

            uint total = 0;
            total |= (((uint)Math.Round(data[0].r / max) & 0xFF));
            total |= (((uint)Math.Round(data[0].i / max) & 0xFF) << 8);
            total |= (((uint)Math.Round(data[1].r / max) & 0xFF) << 16);
            total |= (((uint)Math.Round(data[1].i / max) & 0xFF) << 24);

            Random rnd = new Random((int)total); // 伪随机数发生器
            for (int i = 2; i < data.Count; i++)
            {
                // Noise must be drawn in the same order as FFT_MagAmplifer, xr then xi for each
                // complex. Example: byte 0x41 stored as 0x41123456 with noise 0x123456 gives
                // (0x41123456 − 0x123456) / 2^24 = 65.
                uint xr = (uint)(rnd.Next() & 0xFFFFFF);
                uint xi = (uint)(rnd.Next() & 0xFFFFFF);
                ret.Add((byte)((uint)Math.Round((data[i].r - xr) / max) & 0xFF));
                ret.Add((byte)((uint)Math.Round((data[i].i - xi) / max) & 0xFF));
            }

            // The first four decoded bytes are the length prefix written with BitConverter. Bytes
            // past that length come from the odd-byte slot and the power-of-two padding, and are
            // dropped.
            var datalen = new byte[4];
            for (int i = 0; i < 4; i++) datalen[i] = ret[i];
            int trulen = BitConverter.ToInt32(datalen, 0);

            return ret.GetRange(4, trulen);
        }
        #endregion
    }

    public class FFT_MagAdjustor
    {
        #region public method
        /// <summary>
        /// Reads the bytes as little-endian 64-bit words, treating missing bytes of a final partial
        /// word as zero. The last word is the seed trailer; the others are put back in order,
        /// bit-unpermuted and reinterpreted in pairs as the real and imaginary doubles of each
        /// complex. Empty input makes RemoveAt(-1) throw.
        /// </summary>
        public static IList<FFT_Complex> Exec(IList<byte> data)
        {
            List<ulong> ordinal = new List<ulong>();
            for (int i = 0; i < data.Count; i += 8)
            {
                ulong value = 0;
                for (int j = i + 7; j >= i; j--)
                {
                    value <<= 8;
                    if (j < data.Count)
                        value |= data[j];
                }
                ordinal.Add(value);
            }
            // dt1 (high half) seeds the bit permutation and dt2 (low half) seeds the word reorder,
            // matching how FFT_FinalAnalyzer packs them.
            uint dt1 = (uint)(ordinal.LastOrDefault() >> 32);
            uint dt2 = (uint)(ordinal.LastOrDefault());
            ordinal.RemoveAt(ordinal.Count - 1);

            // scramble index
            var rndscrable = new List<int>();
            // Replays the exact swap sequence FFT_FinalAnalyzer used, since the list length and
            // seed are the same.
            Random rnd = new Random((int)dt2); // 伪随机数发生器
            for (int i = 0; i < ordinal.Count; i++)
                rndscrable.Add(i);
            for (int i = 0; i < ordinal.Count; i++)
            {
                int id1 = i;
                int id2 = rnd.Next() % rndscrable.Count;
                int tmp = rndscrable[id1];
                rndscrable[id1] = rndscrable[id2];
                rndscrable[id2] = tmp;
            }

            // scramble
            var tmplst = ordinal.ToList();
            for (int i = 0; i < ordinal.Count; i++)
            {
                int id = rndscrable[i];
                // Inverse of the encoder's tmplst[rndscrable[i]] = ordinal[i]: word i is read back
                // from the slot it was moved to.
                tmplst[i] = ordinal[id];
            }
            ordinal = tmplst;

            // permutate index
            var prmindex = new List<int>();
            rnd = new Random((int)dt1); // 伪随机数发生器
            for (int i = 0; i < 64; i++)
                prmindex.Add(i);
            for (int i = 0; i < 64; i++)
            {
                int id1 = i;
                int id2 = rnd.Next() % 64;
                int tmp = prmindex[id1];
                prmindex[id1] = prmindex[id2];
                prmindex[id2] = tmp;
            }

            // permutate
            for (int i = 0; i < ordinal.Count; i++)
            {
                ulong ov = ordinal[i];
                ulong nv = 0;
                for (int j = 0; j < 64; j++)
                {
                    int id = prmindex[j];
                    // Inverse of the encoder's move from bit j to bit prmindex[j]: here bit
                    // prmindex[j] goes back to bit j.
                    if ((ov & (((ulong)1) << id)) != 0) nv |= ((ulong)1) << j;
                }
                ordinal[i] = nv;
            }

            // composite 2 uint64 into 1 complex[D]
            List<FFT_Complex> Converter = new List<FFT_Complex>();
            for (int i = 0; i < ordinal.Count; i += 2)
            {
                ulong v1 = ordinal[i];
                ulong v2 = 0;
                // An odd word count would leave the last imaginary part as zero bits;
                // FFT_FinalAnalyzer writes two words per complex.
                if (i + 1 < ordinal.Count) v2 = ordinal[i + 1];
                FFT_Complex val;
                unsafe
                {
                    // Reinterprets the ulong's bits as a double bit for bit, not as a numeric
                    // conversion.
                    val.r = *((double*)(&v1));
                    val.i = *((double*)(&v2));
                }
                Converter.Add(val);
            }

            return Converter;
        }
        #endregion
    }
    public class FFT_MagAmplifer
    {
        #region public method
        /// <summary>
        /// Builds the FFT input. Two header complexes carry the four bytes of a random seed total,
        /// each shifted left 24 bits. The length prefix and data bytes then each go in bits 24–31
        /// above 24 bits of noise seeded by total, paired r then i, and the list is padded with
        /// zeros to a power of two.
        /// </summary>
        public static IList<FFT_Complex> Exec(IList<byte> data)
        {
            List<FFT_Complex> ret = new List<FFT_Complex>();
            Random rnd = new Random();

            uint total = 0;
            // Only the last of the ten draws is kept.
            for (int i = 0; i < 10; i++) total = (uint)rnd.Next();

            bool odd = true;
            FFT_Complex cmpx;

            cmpx.r = (total & 0xFF) << 24;
            cmpx.i = ((total >> 8) & 0xFF) << 24;

            ret.Add(cmpx);
            cmpx.r = ((total >> 16) & 0xFF) << 24;
            cmpx.i = ((total >> 24) & 0xFF) << 24;
            ret.Add(cmpx);

            // Prepends the length so decoding can drop the trailing padding; the caller's list is
            // not modified.
            data = BitConverter.GetBytes(data.Count).Concat(data).ToArray();

            rnd = new Random((int)total);
            foreach (var d in data)
            {
                uint raw = (uint)(rnd.Next() & 0xFFFFFF);
                uint num = ((uint)d << 24) + raw;

                if (odd)
                {
                    cmpx.r = num;
                    odd = false;
                    continue;
                }
                cmpx.i = num;
                odd = true;
                ret.Add(cmpx);
            }
            // An odd number of bytes leaves a half-filled complex, so its imaginary part is zeroed
            // and it is added.
            if (!odd)
            {
                cmpx.i = 0;
                ret.Add(cmpx);
            }
            // n becomes the smallest power of two that is at least ret.Count; for example, 7
            // complexes pad to 8.
            int n = 1;
            for (; n < ret.Count; n <<= 1) ;
            while (n > ret.Count)
                ret.Add(new FFT_Complex(0, 0));

            return ret;
        }
        #endregion
    }
    public class FFT_FinalAnalyzer
    {
        #region public method
        /// <summary>
        /// Turns the transformed complexes into bytes. Each double's raw bits become a ulong (r
        /// then i), each word's 64 bits are permuted under seed dt1, and the word order is shuffled
        /// under seed dt2. The seeds are appended as a final word, and the output is 8 ×
        /// (2·data.Count + 1) bytes.
        /// </summary>
        public static IList<byte> Exec(IList<FFT_Complex> data)
        {
            List<ulong> ordinal = new List<ulong>();
            foreach (var cd in data)
            {
                unsafe
                {
                    FFT_Complex _cd = cd;
                    ordinal.Add((ulong)*((long*)(&_cd.r)));
                    ordinal.Add((ulong)*((long*)(&_cd.i)));
                }
            }

            Random rnd = new Random();
            uint dt1 = 0, dt2 = 0;
            for (int i = 0; i < 10; i++) dt1 = (uint)rnd.Next();
            for (int i = 0; i < 10; i++) dt2 = (uint)rnd.Next();

            // permutate index
            var prmindex = new List<int>();
            rnd = new Random((int)dt1); // 伪随机数发生器
            for (int i = 0; i < 64; i++)
                prmindex.Add(i);
            // Swap shuffle of 0..63 that FFT_MagAdjustor replays from the same dt1, so its draws
            // must stay in step with that method.
            for (int i = 0; i < 64; i++)
            {
                int id1 = i;
                int id2 = rnd.Next() % 64;
                int tmp = prmindex[id1];
                prmindex[id1] = prmindex[id2];
                prmindex[id2] = tmp;
            }

            // permutate
            for (int i = 0; i < ordinal.Count; i++)
            {
                ulong ov = ordinal[i];
                ulong nv = 0;
                for (int j = 0; j < 64; j++)
                {
                    int id = prmindex[j];
                    // Bit j moves to bit prmindex[j].
                    if ((ov & (((ulong)1) << j)) != 0) nv |= ((ulong)1) << id;
                }
                ordinal[i] = nv;
            }

            // scramble index
            var rndscrable = new List<int>();
            rnd = new Random((int)dt2); // 伪随机数发生器
            for (int i = 0; i < ordinal.Count; i++)
                rndscrable.Add(i);
            for (int i = 0; i < ordinal.Count; i++)
            {
                int id1 = i;
                int id2 = rnd.Next() % rndscrable.Count;
                int tmp = rndscrable[id1];
                rndscrable[id1] = rndscrable[id2];
                rndscrable[id2] = tmp;
            }

            // scramble
            var tmplst = ordinal.ToList();
            for (int i = 0; i < ordinal.Count; i++)
            {
                int id = rndscrable[i];
                // Word i moves to position rndscrable[i]; because rndscrable is a permutation,
                // every slot of tmplst is overwritten.
                tmplst[id] = ordinal[i];
            }
            ordinal = tmplst;

            ordinal.Add((((ulong)dt1) << 32) | (dt2));

            var ret = new List<byte>();
            foreach (var d in ordinal)
            {
                ulong p = d;
                // Low byte first, the order FFT_MagAdjustor reassembles.
                for (int i = 0; i < 8; i++)
                {
                    ret.Add((byte)p);
                    p >>= 8;
                }
            }

            return ret;
        }
        #endregion
    }
}
