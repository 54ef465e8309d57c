/*
 * Holds a device base type, an index and a minimum and maximum of a comparable type T, and exposes
 * the base type as IValBaseType through the non-generic interface.
 */
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// 最大、最小を示す機能。
    /// インターフェイスではT型における計算というのはできない。
    /// </summary>
    public class ValLimit<T> : IValLimit<T>
        where T : IComparable<T>
    {
        private ValBaseType bas;
        private int idx;
        private T minimum;
        private T maximum;

        public ValBaseType Bas { get { return this.bas; } set { this.bas = value; } }
        public int Idx { get { return this.idx; } set { this.idx = value; } }
        public T Minimum { get { return this.minimum; } set { this.minimum = value; } }
        public T Maximum { get { return this.maximum; } set { this.maximum = value; } }

        IValBaseType IValLimit.Bas { get { return this.bas; } }
    }
}
