/*
 * Computes points of a curve between two endpoints by second-order differences in fixed point.
 * Each value is a pair of ints: an integer part and a non-negative fraction in units of 2^-31. The
 * private helpers convert, add, subtract, multiply and divide such pairs, carrying or borrowing
 * between the two ints. Execute turns the endpoints, start slope and count into an x step, a y
 * step and a constant change of that y step, then sums them n times into data.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    /// <summary>中点画线法二阶差分</summary>
    public class MidPointP2
    {
        // 浮点转整数
        private void Float_To_I2Real(float f, out int i0, out int i1)
        {
            // Worked example: 2.5 gives i0 2 and i1 1073741824. For -1.25, truncation gives i0 -1
            // and a negative fraction, which the branch below turns into i0 -2 with a positive i1.
            i0 = (int)f;
            i1 = (int)((f - i0) * ((long)1 << 31));
            if (i1 < 0)
            {
                i1 = i1 + int.MaxValue;
                i0 = i0 - 1;
            }
        }
        // 整数转浮点
        private void I2Real_To_Float(int i0, int i1, out float f)
        {
            f = i0;
            f = f + i1 / (float)((long)1 << 31);
        }
        // 定点负数求和
        private void I2Real_Add(ref int i0, ref int i1, int j0, int j1)
        {
            i0 = i0 + j0;
            i1 = i1 + j1;
            // A fraction sum past int.MaxValue wraps to a negative int, so a set bit 31 marks a
            // carry into the integer part. In the subtraction below it marks a borrow.
            if ((i1 & ((long)1 << 31)) != 0)
            {
                i0 = i0 + 1;
                i1 = i1 & int.MaxValue;
            }
        }
        // 定点负数求差
        private void I2Real_Sub(ref int i0, ref int i1, int j0, int j1)
        {
            i0 = i0 - j0;
            i1 = i1 - j1;
            if ((i1 & ((long)1 << 31)) != 0)
            {
                i0 = i0 - 1;
                i1 = i1 & int.MaxValue;
            }
        }
        // 定点负数乘法
        // 算法无误差
        private void I2Real_Mul(ref int i0, ref int i1, int j0, int j1)
        {
            long ata = 0;
            long atb = 0;
            // 计算 i1 * j1 时的高位
            ata += (long)i0 * j0;
            // The cross terms i0*j1 and i1*j0 are already in 2^-31 units, while i1*j1 is in 2^-62
            // units, hence its shift by 31 before it is added.
            atb += (long)i0 * j1;
            atb += (long)i1 * j0;
            atb += ((long)i1 * j1) >> 31;
            i0 = (int)(ata + (atb >> 31));
            i1 = (int)(atb & int.MaxValue);
        }
        // 定点乘整数
        // 算法无误差
        private void I2Real_Mul_I(ref int i0, ref int i1, int j)
        {
            long a = i1;
            a *= j;
            i0 = i0 * j;
            i0 = i0 + (int)(a >> 31);
            i1 = (int)(a & int.MaxValue);
        }
        // 定点负数除法
        // 禁止除数小于1
        // 算法无误差
        private unsafe void I2Real_Div(ref int i0, ref int i1, int j0, int j1)
        {
            long ata = i0;
            long atb = j0;
            if (atb == 0)
                return;
            // Both operands become single longs scaled by 2^31. The integer quotient is the
            // integer part, and the remainder, rescaled through float, is the fraction. A divisor
            // whose integer part is 0, such as 0.5, returns early and leaves the dividend
            // unchanged.
            ata <<= 31;
            ata |= (i1);
            atb <<= 31;
            atb |= (j1);
            i0 = (int)(ata / atb);
            i1 = (int)((ata % atb) * (float)((long)1 << 31) / atb);
            if (i1 < 0)
            {
                i1 = i1 + int.MaxValue;
                i0 = i0 - 1;
            }
        }
        // 定点负数除整数
        // 算法无误差
        private unsafe void I2Real_Div_I(ref int i0, ref int i1, int j)
        {
            if (j == 0)
                return;
            long a = i1;
            a += (long)i0 << 31;
            i0 = (int)(a / ((long)j << 31));
            a %= (long)j << 31;
            if (a < 0)
            {
                a += ((long)j) << 31;
                i0 = i0 - 1;
            }
            a /= j;
            i1 = (int)(a & int.MaxValue);
        }
        // 执行
        /// <summary>执行计算</summary>
        public void Execute(int x0, int y0, float k0, int x1, int y1, int n, int[] data)
        {
            int iaddr = 0;
            int dx0 = x1 - x0;
            int dx1 = 0;
            int dy0 = y1 - y0;
            int dy1 = 0;
            // dy becomes the mean slope (y1-y0)/(x1-x0); if x1 equals x0 the division is skipped
            // and dy stays y1-y0. dx then becomes the x step (x1-x0)/(n+1).
            I2Real_Div(ref dy0, ref dy1, dx0, dx1);
            I2Real_Div_I(ref dx0, ref dx1, n + 1);
            // x = (dy - k) * 2 / (n + 1)
            int vk0, vk1;
            int vx0 = dy0;
            int vx1 = dy1;
            Float_To_I2Real(k0, out vk0, out vk1);
            I2Real_Sub(ref vx0, ref vx1, vk0, vk1);
            I2Real_Mul_I(ref vx0, ref vx1, 2);
            I2Real_Div_I(ref vx0, ref vx1, n + 1);
            // k *= dx
            I2Real_Mul(ref vk0, ref vk1, dx0, dx1);
            // x *= dx
            I2Real_Mul(ref vx0, ref vx1, dx0, dx1);
            // 数据
            int px = x0;
            int px1 = 0;
            int py = y0;
            int py1 = 0;
            // Halving, adding and doubling starts the y step at the middle of the first interval.
            // Worked example: x0 0, y0 0, k0 0, x1 4, y1 4, n 3 give dx 1, a first y step of 0.25
            // and a change of 0.5, so y runs 0.25, 1, 2.25.
            I2Real_Div_I(ref vx0, ref vx1, 2);
            I2Real_Add(ref vk0, ref vk1, vx0, vx1);
            I2Real_Mul_I(ref vx0, ref vx1, 2);
            // 计算迭代
            while (n-- > 0)
            {
                // x += dx
                I2Real_Add(ref px, ref px1, dx0, dx1);
                // y += k
                I2Real_Add(ref py, ref py1, vk0, vk1);
                // Only integer parts are stored, x then y for each point, so data needs 2n
                // entries; the example writes (1,0), (2,1), (3,2). The final step to (x1,y1) is
                // not written.
                data[iaddr++] = px;
                data[iaddr++] = py;
                // k += x
                I2Real_Add(ref vk0, ref vk1, vx0, vx1);
            }
        }
    }
}
