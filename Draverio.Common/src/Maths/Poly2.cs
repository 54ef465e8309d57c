/*
 * Solves a[0]x² + a[1]x + a[2] = 0 over the reals, yielding zero, one or two roots depending on
 * the discriminant.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Draverio.Common.Maths
{
    public class Poly2 : IDisposable
    {
        private double[] a;

        public Poly2(double[] _a)
        {
            a = _a;
        }

        /// <summary>
        /// After Dispose, enumerating Calculate throws ArgumentNullException.
        /// </summary>
        public void Dispose()
        {
            a = null;
        }

        /// <summary>
        /// As an iterator, it runs the null and length checks only when enumeration starts, not
        /// when Calculate is called. Elements past a[2] are ignored. Example: {1, -3, 2} gives
        /// discriminant 1 and yields 2, then 1. With a[0] zero the divisions give infinities or NaN
        /// instead of an exception.
        /// </summary>
        public IEnumerable<double> Calculate()
        {
            if (a == null)
            {
                throw new ArgumentNullException("参数为空。");
            }
            if (a.Length < 3)
            {
                throw new ArgumentException("至少三个参数。");
            }
            double t = a[1] * a[1] - 4 * a[0] * a[2];
            if (t < 0)
            {
                yield break;
            }
            else if (t == 0)
            {
                yield return (-a[1] / (2 * a[0]));
                yield break;
            }
            t = Math.Sqrt(t);
            yield return ((t - a[1]) / (2 * a[0]));
            yield return ((-t - a[1]) / (2 * a[0]));
        }

    }
}
