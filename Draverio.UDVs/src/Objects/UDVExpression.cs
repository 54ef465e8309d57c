/*
 * Reading Value evaluates every time by folding the operator left to right over the operands, with
 * the branch chosen by T: Not takes only the first operand, bool folds logically, string
 * concatenates, integral types fold in long and are narrowed back, and any other type folds in
 * double. The setter ignores writes. Each operand's PropertyChanged is subscribed as it joins the
 * collection, and its Value changes are re-raised, so nested expressions report changes upward.
 * ToString writes the bracket form, Equals compares the operator and the operands in order, and
 * Clone copies the operands deeply.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// UDV 通用表达式：运算符作用于所有操作数（Not 只取第一个）。布尔值按逻辑运算，整数的
    /// And/Or/Xor 按位运算，字符串的 Add 为连接。写作 "[a]+[b]" 或 "![a]"，UDVValue&lt;T&gt;.Parse 读回。
    /// </summary>
    public class UDVExpression<T> : IUDVExpression<T>
    {
        private UDVOperator op;
        private ObservableCollection<IUDVValue<T>> operands = new ObservableCollection<IUDVValue<T>>();

        public UDVExpression()
        {
            operands.CollectionChanged += OnOperandsCollectionChanged;
        }

        public UDVOperator Operator
        {
            get { return op; }
            // Value is raised too, because the result depends on the operator.
            set { op = value; IvProp(nameof(Operator)); IvProp(nameof(Value)); }
        }

        public ObservableCollection<IUDVValue<T>> Operands { get { return operands; } }

        public int Count { get { return operands.Count; } }
        public IUDVValue<T> this[int id] { get { return operands[id]; } }
        public int GetOperandCount() { return operands.Count; }
        public IUDVValue GetOperand(int id) { return operands[id]; }

        /// <summary>The result; an expression is read only, so writing does nothing.</summary>
        public T Value
        {
            get { return Evaluate(); }
            set { }
        }

        object IUDVValue.Value { get { return Value; } set { } }

        protected T Evaluate()
        {
            // No operands gives default(T): false, 0 or null.
            if (operands.Count == 0) return default(T);
            Type t = typeof(T);
            if (op == UDVOperator.Not)
            {
                // A null first operand counts as default(T).
                T v = operands[0] == null ? default(T) : operands[0].Value;
                if (t == typeof(bool)) return (T)(object)!(bool)(object)v;
                // A bitwise complement folded in long and then narrowed: for a byte, 5 becomes ~5
                // = -6, which narrows to 250. Types that are neither bool nor integral come back
                // unchanged.
                if (IsIntegral(t)) return FromLong(~Convert.ToInt64(v, CultureInfo.InvariantCulture));
                return v;
            }
            if (t == typeof(bool))
            {
                // A null or non-bool value counts as false; operators other than And, Or and Xor
                // leave the first operand as the result.
                bool r = ValueOf(operands[0]) is bool b0 && b0;
                foreach (var operand in operands.Skip(1))
                {
                    bool b = ValueOf(operand) is bool bb && bb;
                    switch (op)
                    {
                        case UDVOperator.And: r = r && b; break;
                        case UDVOperator.Or: r = r || b; break;
                        case UDVOperator.Xor: r = r ^ b; break;
                    }
                }
                return (T)(object)r;
            }
            if (t == typeof(string))
            {
                // Concatenates all operands whatever the operator; null values add nothing.
                return (T)(object)string.Concat(operands.Select(_o => ValueOf(_o) as string));
            }
            if (IsIntegral(t))
            {
                // A null value converts to 0. For byte operands, 200 + 100 folds to 300 in long,
                // and FromLong narrows that to 44.
                long r = Convert.ToInt64(ValueOf(operands[0]), CultureInfo.InvariantCulture);
                foreach (var operand in operands.Skip(1))
                {
                    long v = Convert.ToInt64(ValueOf(operand), CultureInfo.InvariantCulture);
                    switch (op)
                    {
                        case UDVOperator.Add: r += v; break;
                        case UDVOperator.Sub: r -= v; break;
                        case UDVOperator.Mul: r *= v; break;
                        // Dividing by zero gives zero rather than stopping the screen.
                        case UDVOperator.Div: r = v == 0 ? 0 : r / v; break;
                        case UDVOperator.And: r &= v; break;
                        case UDVOperator.Or: r |= v; break;
                        case UDVOperator.Xor: r ^= v; break;
                    }
                }
                return FromLong(r);
            }
            // Covers the remaining types, such as float, double and decimal; And, Or and Xor are
            // ignored here.
            try
            {
                double d = Convert.ToDouble(ValueOf(operands[0]), CultureInfo.InvariantCulture);
                foreach (var operand in operands.Skip(1))
                {
                    double v = Convert.ToDouble(ValueOf(operand), CultureInfo.InvariantCulture);
                    switch (op)
                    {
                        case UDVOperator.Add: d += v; break;
                        case UDVOperator.Sub: d -= v; break;
                        case UDVOperator.Mul: d *= v; break;
                        case UDVOperator.Div: d /= v; break;
                    }
                }
                // Dividing by zero gives Infinity, which a double keeps; converting it to decimal
                // throws, and the catch returns default(T).
                return (T)Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        private static object ValueOf(IUDVValue<T> operand)
        {
            // A null operand gives null, which the Convert calls turn into 0.
            return operand == null ? null : operand.Value;
        }

        private static bool IsIntegral(Type t)
        {
            return t == typeof(byte) || t == typeof(sbyte) || t == typeof(short) || t == typeof(ushort)
                || t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(ulong);
        }

        /// <summary>Keeps the low bits that fit T, as the controller's registers do.</summary>
        private static T FromLong(long v)
        {
            Type t = typeof(T);
            object r;
            // long falls through to the last branch unchanged; for int, 0x100000001 narrows to 1.
            if (t == typeof(byte)) r = unchecked((byte)v);
            else if (t == typeof(sbyte)) r = unchecked((sbyte)v);
            else if (t == typeof(short)) r = unchecked((short)v);
            else if (t == typeof(ushort)) r = unchecked((ushort)v);
            else if (t == typeof(int)) r = unchecked((int)v);
            else if (t == typeof(uint)) r = unchecked((uint)v);
            else if (t == typeof(ulong)) r = unchecked((ulong)v);
            else r = v;
            return (T)r;
        }

        public override string ToString()
        {
            if (op == UDVOperator.Not)
                return string.Format("![{0}]", operands.FirstOrDefault());
            string optext;
            switch (op)
            {
                case UDVOperator.Sub: optext = "-"; break;
                case UDVOperator.Mul: optext = "*"; break;
                case UDVOperator.Div: optext = "/"; break;
                case UDVOperator.And: optext = "&"; break;
                case UDVOperator.Or: optext = "|"; break;
                case UDVOperator.Xor: optext = "^"; break;
                // Add, and any operator not listed, is written as "+".
                default: optext = "+"; break;
            }
            // Sub with operands a, b and c gives "[a]-[b]-[c]"; with no operands the text is "[]".
            return "[" + string.Join("]" + optext + "[", operands) + "]";
        }

        public override bool Equals(object obj)
        {
            if (!(obj is UDVExpression<T>)) return false;
            var that = (UDVExpression<T>)obj;
            // Operands are compared in order with their own Equals.
            return op == that.op && operands.SequenceEqual(that.operands);
        }

        public override int GetHashCode()
        {
            // Equal expressions share the operator and the operand count, so this hash is
            // consistent with Equals.
            return op.GetHashCode() ^ operands.Count;
        }

        public IUDVValue<T> Clone()
        {
            var ret = new UDVExpression<T>() { Operator = Operator };
            // Null operands stay null; all others are cloned, so the copy shares no operand.
            foreach (var operand in operands) ret.Operands.Add(operand?.Clone());
            return ret;
        }

        IUDVValue IUDVValue.Clone() { return Clone(); }

        private void OnOperandsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unhooks departing operands and hooks new ones; every change then raises Value.
            if (e.OldItems != null)
                foreach (IUDVValue<T> v in e.OldItems) if (v != null) v.PropertyChanged -= OnOperandPropertyChanged;
            if (e.NewItems != null)
                foreach (IUDVValue<T> v in e.NewItems) if (v != null) v.PropertyChanged += OnOperandPropertyChanged;
            IvProp(nameof(Value));
        }

        private void OnOperandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an operand's Value change is passed on, so other property changes do not reach
            // listeners.
            if (e.PropertyName == nameof(Value)) IvProp(nameof(Value));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
