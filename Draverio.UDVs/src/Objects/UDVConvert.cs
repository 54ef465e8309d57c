/*
 * Wraps a source value of type T0 and exposes it as type T1, converting on every read and
 * converting back on every write to the source. Convert chooses a route by checking runtime types.
 * Anything can become a string, a string is parsed into numbers or bool, and numbers or bool pass
 * through a double or a long by way of ConvertF64 and ConvertI64. The source's "Value"
 * notifications are raised again as this object's "Value" change, so listeners see converted
 * updates without polling. Equals, GetHashCode and Clone use only the source, which is the only
 * state.
 */
using System;
using System.Text;
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;


namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV转换器。
    /// 用于实现一个UDV的类型转换功能。
    /// </summary>
    public class UDVConvert<T0, T1> : IUDVConvert<T0, T1>
    {
        // ----------------------------

        /// <summary>
        /// 输出 (Type)Source
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the source type T0 in parentheses followed by the source's text, for example
            // (Int32) and then the source; a null source leaves only the type part.
            return string.Format("({0}){1}",
                typeof(T0).Name, this.Source);
        }

        /// <summary>
        /// 判定全等。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The exact runtime type must match, so UDVConvert<int,string> never equals
            // UDVConvert<int,double> over the same source; after that only Source is compared,
            // using its own Equals.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            UDVConvert<T0, T1> objm = (UDVConvert<T0, T1>)obj;
            
            // 判定属性。
            if (this.Source == null && objm.Source != null)
            {
                return false;
            }
            if (this.Source != null && objm.Source == null)
            {
                return false;
            }
            if (this.Source != null && objm.Source != null)
            {
                if (object.Equals(this.Source, objm.Source) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设定哈希模板。
        /// 这里实际上仅仅使用了值的哈希，显然不可行。
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A null source hashes to 0; otherwise the source's hash is used, which agrees with
            // Equals because Source is all that Equals compares.
            if (this.Source == null)
            {
                return 0;
            }
            return this.Source.GetHashCode();
        }

        // ----------------------------

        /// <summary>
        /// UDV值
        /// </summary>
        protected IUDVValue<T0> source;
        /// <summary>
        /// UDV值
        /// </summary>
        public IUDVValue<T0> Source
        {
            set
            {
                // Routed through _SetSource so the event subscription follows the source.
                this._SetSource(value);
            }
            get
            {
                return this.source;
            }
        }
        /// <summary>
        /// UDV值
        /// </summary>
        IUDVValue IUDVConvert.Source
        {
            get
            {
                return this.Source;
            }
            set
            {
                // Uses as rather than a cast, so a value of the wrong type becomes null and clears
                // the source instead of throwing.
                this.Source = (value as IUDVValue<T0>);
            }
        }

        /// <summary>
        /// UDV值
        /// </summary>
        protected void _SetSource(IUDVValue<T0> value)
        {
            // Moves the handler from the old source to the new one, so a detached source no longer
            // raises this object's "Value" or keeps a reference to it through the handler. "Value"
            // is raised along with "Source" because the converted result depends entirely on the
            // source.
            if (source != null)
            {
                source.PropertyChanged -= OnSourcePropertyChanged;
            }
            this.source = value;
            if (source != null)
            {
                source.PropertyChanged += OnSourcePropertyChanged;
            }
            this.IvProp("Source");
            this.IvProp("Value");
        }

        // ----------------------------

        /// <summary>
        /// UDV值
        /// </summary>
        public virtual T1 Value
        {
            get
            {
                // Without a source the default of T0 is converted: with T0 int and T1 string the
                // read gives "0", and with T0 string and T1 int it gives 0 after the empty parse
                // fails.
                T0 value = default(T0);
                if (this.Source != null)
                {
                    value = this.Source.Value;
                }
                return this.Convert<T0, T1>(value);
            }
            set
            {
                // Without a source the write is dropped, and no event is raised here directly. The
                // value goes back through Convert with the type arguments swapped, so a round trip
                // can lose information: with T0 double and T1 int, reading 2.7 gives 2 and writing
                // that back stores 2.0.
                if (this.Source != null)
                {
                    this.Source.Value = this.Convert<T1, T0>(value);
                }
            }
        }

        /// <summary>
        /// UDV值
        /// </summary>
        object IUDVValue.Value
        {
            get
            {
                return this.Value;
            }
            set
            {
                // Throws when T1 is a value type and the object is null or of another type.
                this.Value = (T1)value;
            }
        }

        /// <summary>
        /// 将T0的值转换为T1.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public _T1 Convert<_T0, _T1>(_T0 value)
        {
            // 到字符串
            if (typeof(_T1) == typeof(string))
            {
                // Checked first, so any input, a string included, becomes a string through
                // ToString; a null input gives null.
                return (_T1)(object)(value?.ToString());
            }

            // 从字符串
            if (typeof(_T0) == typeof(string))
            {
                // 从字符串到浮点
                if (typeof(_T1) == typeof(float) || typeof(_T1) == typeof(double))
                {
                    // double.TryParse uses the current culture, so the decimal separator follows
                    // it. A failed parse here, or in the bool, ulong and integer branches, falls
                    // through later checks that can't match a string source and ends at
                    // default(_T1), so "abc" to double yields 0.0.
                    double result = 0.0;
                    if (double.TryParse(value?.ToString() ?? string.Empty, out result))
                    {
                        if (typeof(_T1) == typeof(float))
                        {
                            // The double result is narrowed to float, so digits beyond float
                            // precision are lost.
                            return (_T1)(object)((float)result);
                        }
                        if (typeof(_T1) == typeof(double))
                        {
                            return (_T1)(object)((double)result);
                        }
                    }
                }

                // 从字符串到布尔
                else if (typeof(_T1) == typeof(bool))
                {
                    if (value == null)
                    {
                        return (_T1)(object)false;
                    }
                    // Ignoring case, "true", "on" and "1" map to true and "false", "off" and "0"
                    // map to false; any other text falls through to default(bool), which is false.
                    if (value.ToString().Equals("true", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (_T1)(object)true;
                    }
                    if (value.ToString().Equals("false", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (_T1)(object)false;
                    }
                    if (value.ToString().Equals("on", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (_T1)(object)true;
                    }
                    if (value.ToString().Equals("off", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (_T1)(object)false;
                    }
                    if (value.ToString().Equals("1", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (_T1)(object)true;
                    }
                    if (value.ToString().Equals("0", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (_T1)(object)false;
                    }
                }

                else if (typeof(_T1) == typeof(ulong))
                {
                    // ulong is parsed on its own because values above long.MaxValue wouldn't fit
                    // the long route used for the other integer types.
                    ulong result = 0;
                    if (ulong.TryParse(value?.ToString() ?? string.Empty, out result))
                    {
                        return (_T1)(object)result;
                    }
                }

                // 从字符串到整数
                else if (typeof(_T1) == typeof(long) ||
                    typeof(_T1) == typeof(int) || typeof(_T1) == typeof(uint) ||
                    typeof(_T1) == typeof(short) || typeof(_T1) == typeof(ushort) ||
                    typeof(_T1) == typeof(sbyte) || typeof(_T1) == typeof(byte))
                {
                    // Smaller types are parsed as long and then cast, so out-of-range text wraps
                    // instead of failing unless overflow checking is enabled: "300" to byte gives
                    // 44, and "-1" to uint gives 4294967295.
                    long result = 0;
                    if (long.TryParse(value?.ToString() ?? string.Empty, out result))
                    {
                        if (typeof(_T1) == typeof(long))
                        {
                            return (_T1)(object)result;
                        }
                        if (typeof(_T1) == typeof(int))
                        {
                            return (_T1)(object)((int)result);
                        }
                        if (typeof(_T1) == typeof(uint))
                        {
                            return (_T1)(object)((uint)result);
                        }
                        if (typeof(_T1) == typeof(short))
                        {
                            return (_T1)(object)((short)result);
                        }
                        if (typeof(_T1) == typeof(ushort))
                        {
                            return (_T1)(object)((ushort)result);
                        }
                        if (typeof(_T1) == typeof(sbyte))
                        {
                            return (_T1)(object)((sbyte)result);
                        }
                        if (typeof(_T1) == typeof(byte))
                        {
                            return (_T1)(object)((byte)result);
                        }
                    }
                }
            }

            // 从浮点类型
            if(typeof(_T0) == typeof(float) || typeof(_T0) == typeof(double))
            {
                // A float is unboxed as float and widened to double, and ConvertF64 then picks the
                // target; a string target never reaches here because it returned at the top.
                double f64 = 0.0;
                if(typeof(_T0) == typeof(float))
                {
                    f64 = (float)(object)value;
                }
                if (typeof(_T0) == typeof(double))
                {
                    f64 = (double)(object)value;
                }
                return ConvertF64<_T1>(f64);
            }

            // 从整数类型
            if(typeof(_T0) == typeof(long) || typeof(_T0) == typeof(ulong) ||
                typeof(_T0) == typeof(int) || typeof(_T0) == typeof(uint) ||
                typeof(_T0) == typeof(short) || typeof(_T0) == typeof(ushort) ||
                typeof(_T0) == typeof(sbyte) || typeof(_T0) == typeof(byte) ||
                typeof(_T0) == typeof(bool))
            {
                // Every integer source and bool is widened to long before ConvertI64. Without
                // overflow checking, a ulong above long.MaxValue becomes negative (ulong.MaxValue
                // gives -1), and bool becomes 1 or 0.
                long i64 = 0;
                if(typeof(_T0) == typeof(long))
                {
                    i64 = (long)(object)value;
                }
                if (typeof(_T0) == typeof(ulong))
                {
                    i64 = (long)(ulong)(object)value;
                }
                if (typeof(_T0) == typeof(int))
                {
                    i64 = (int)(object)value;
                }
                if (typeof(_T0) == typeof(uint))
                {
                    i64 = (uint)(object)value;
                }
                if (typeof(_T0) == typeof(short))
                {
                    i64 = (short)(object)value;
                }
                if (typeof(_T0) == typeof(ushort))
                {
                    i64 = (ushort)(object)value;
                }
                if (typeof(_T0) == typeof(sbyte))
                {
                    i64 = (sbyte)(object)value;
                }
                if (typeof(_T0) == typeof(byte))
                {
                    i64 = (byte)(object)value;
                }
                if (typeof(_T0) == typeof(bool))
                {
                    i64 = ((bool)(object)value) ? 1 : 0;
                }
                return ConvertI64<_T1>(i64);
            }
            // Any other source type, such as decimal or DateTime, converts to default(_T1) unless
            // the target was string.
            return default(_T1);
        }

        /// <summary>
        /// 将浮点转换为指定类型
        /// </summary>
        /// <param name="f64"></param>
        /// <returns></returns>
        public _T1 ConvertF64<_T1>(double f64)
        {
            // 到浮点
            if (typeof(_T1) == typeof(float))
            {
                // Float and double targets take the value directly. Every other target is
                // truncated toward zero into a long and handed to ConvertI64, so 2.9 becomes 2,
                // -2.9 becomes -2, and 0.4 to bool becomes false.
                return (_T1)(object)((float)f64);
            }
            if(typeof(_T1) == typeof(double))
            {
                return (_T1)(object)((double)f64);
            }

            // 到整数
            return ConvertI64<_T1>((long)f64);
        }

        /// <summary>
        /// 将整数转换为指定类型
        /// </summary>
        /// <param name="i64"></param>
        /// <returns></returns>
        public _T1 ConvertI64<_T1>(long i64)
        {
            // 到浮点
            if (typeof(_T1) == typeof(float))
            {
                // Float and double targets go back through ConvertF64, which returns directly for
                // them, so the two methods call each other at most once.
                return this.ConvertF64<_T1>(i64);
            }
            if (typeof(_T1) == typeof(double))
            {
                return this.ConvertF64<_T1>(i64);
            }

            // 到整数
            if (typeof(_T1) == typeof(long))
            {
                return (_T1)(object)(i64);
            }
            if (typeof(_T1) == typeof(ulong))
            {
                // Narrowing casts wrap unless overflow checking is on: 300 to byte gives 44, and
                // -1 to ulong gives 18446744073709551615.
                return (_T1)(object)((ulong)i64);
            }
            if (typeof(_T1) == typeof(int))
            {
                return (_T1)(object)((int)i64);
            }
            if (typeof(_T1) == typeof(uint))
            {
                return (_T1)(object)((uint)i64);
            }
            if (typeof(_T1) == typeof(short))
            {
                return (_T1)(object)((short)i64);
            }
            if (typeof(_T1) == typeof(ushort))
            {
                return (_T1)(object)((ushort)i64);
            }
            if (typeof(_T1) == typeof(sbyte))
            {
                return (_T1)(object)((sbyte)i64);
            }
            if (typeof(_T1) == typeof(byte))
            {
                return (_T1)(object)((byte)i64);
            }
            if (typeof(_T1) == typeof(bool))
            {
                // Any non-zero value is true, so both 1 and -5 convert to true.
                return (_T1)(object)(i64 != 0);
            }
            // Target types outside this list, such as decimal or char, get default(_T1).
            return default(_T1);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public virtual IUDVValue<T1> Clone()
        {
            // The source is copied through its own Clone, so the copy doesn't share it. The result
            // is always a plain UDVConvert<T0,T1> with no PropertyChanged subscribers, so a
            // derived class must override this virtual method to keep its own type.
            return new UDVConvert<T0, T1>()
            {
                Source = (this.Source == null) ? null : this.Source.Clone(),
            };
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        IUDVValue IUDVValue.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 设定属性
        /// </summary>
        /// <param name="name">属性名</param>
        protected void IvProp(string name)
        {
            // Raises only when a handler is attached; with none, the event field is null.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Source的属性更新。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passes on only the source's "Value" changes, because the converted Value is the only
            // thing that depends on them.
            if (e.PropertyName.Equals("Value"))
            {
                this.IvProp("Value");
            }
        }
    }
}
