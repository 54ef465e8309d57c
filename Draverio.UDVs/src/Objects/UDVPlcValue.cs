using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// A value bound to a controller register: its ladder value holds the register text, and the
    /// monitor reads and writes the register through the value's store.
    /// </summary>
    public abstract partial class UDVPlcValue : IUDVPlcValue
    {
        /// <summary>
        /// The register kinds a value is made with, one for each data type the editors offer. They
        /// belong to the open PLC project: made on first use, dropped when the project changes.
        /// </summary>
        public static ILadValType PlcValType_Bool { get; private set; }
        public static ILadValType PlcValType_Short { get; private set; }
        public static ILadValType PlcValType_Int { get; private set; }
        public static ILadValType PlcValType_UnsignedShort { get; private set; }
        public static ILadValType PlcValType_UnsignedInt { get; private set; }
        public static ILadValType PlcValType_BcdShort { get; private set; }
        public static ILadValType PlcValType_BcdInt { get; private set; }
        public static ILadValType PlcValType_Float { get; private set; }

        protected ILadVal plcvalue;
        private IValDataType datatype;

        /// <summary>Makes the ladder value for a register of the given value type.</summary>
        protected UDVPlcValue(Type valuetype)
        {
            CreatePlcValue(valuetype, ref plcvalue);
            if (plcvalue != null) plcvalue.PropertyChanged += OnPlcValuePropertyChanged;
        }

        /// <summary>Made by the ladder part, where the value kinds live (UDVPlcValue.Core.cs).</summary>
        partial void CreatePlcValue(Type valuetype, ref ILadVal value);

        public ILadVal PlcValue { get { return plcvalue; } }

        /// <summary>The screen project the value belongs to, set when that project starts running.</summary>
        internal Draverio.Common.UDVs.IUDVProject Project { get; set; }

        public IValDataType DataType
        {
            get { return datatype; }
            set { datatype = value; IvProp(nameof(DataType)); IvProp("Value"); }
        }

        public IValStore Store { get { return plcvalue?.Store; } }

        public int Tick { get; set; }

        /// <summary>The value as its own type, for the untyped interface.</summary>
        protected abstract object UntypedValue { get; set; }

        object IUDVValue.Value { get { return UntypedValue; } set { UntypedValue = value; } }

        public abstract IUDVValue Clone();

        /// <summary>"{plc D100}" or "{plc D100,DataType=...}", the text UDVValue&lt;T&gt;.Parse reads back.</summary>
        public override string ToString()
        {
            if (datatype == null)
                return string.Format("{{plc {0}}}", plcvalue?.Text);
            return string.Format("{{plc {0},DataType={1}}}", plcvalue?.Text, datatype);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType()) return false;
            UDVPlcValue that = (UDVPlcValue)obj;
            return string.Equals(plcvalue?.Text, that.plcvalue?.Text) && Equals(datatype, that.datatype);
        }

        public override int GetHashCode()
        {
            return (plcvalue?.Text ?? string.Empty).GetHashCode();
        }

        private void OnPlcValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new register text or store is a new value.
            if (e.PropertyName == "Text" || e.PropertyName == "Store")
                IvProp("Value");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised by the monitor (on the UI thread) when the register's value changed.</summary>
        public void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A register value read and written as T: the store's value converted to T, and T converted
    /// to the store's data type on writing.
    /// </summary>
    public class UDVPlcValue<T> : UDVPlcValue, IUDVPlcValue<T>
    {
        public UDVPlcValue() : base(typeof(T))
        {
        }

        public T Value
        {
            get
            {
                object v = Store?.Value;
                if (v == null) return default(T);
                if (v is T) return (T)v;
                try
                {
                    return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return default(T);
                }
            }
            set
            {
                IValStore store = Store;
                if (store == null) return;
                store.Value = value;
                // While its screen project (the main one or a plug-in's) runs, the value goes on to
                // the PLC (or the simulation), as the monitor views write a register; a string
                // register is written as its text.
                if (Project?.Status == Draverio.Common.UDVs.Enum_UDVProjectStatus.Running)
                {
                    if (value is string) Draverio.Common.App.MC.ComRunner.WriteText(store, (string)(object)value);
                    else Draverio.Common.App.MC.ComRunner.Write(store, value);
                }
                IvProp("Value");
            }
        }

        protected override object UntypedValue
        {
            get { return Value; }
            set { Value = (T)value; }
        }

        /// <summary>A value of the same kind on the same register text and data type.</summary>
        public override IUDVValue Clone()
        {
            var ret = NewOfSameKind();
            if (ret.plcvalue != null) ret.plcvalue.Text = plcvalue?.Text;
            ret.DataType = DataType;
            return ret;
        }

        protected virtual UDVPlcValue<T> NewOfSameKind()
        {
            return new UDVPlcValue<T>();
        }

        IUDVValue<T> IUDVValue<T>.Clone() => (IUDVValue<T>)Clone();
    }

    /// <summary>
    /// 字符串寄存器值，最长 MaxinumCapacity 个字符。
    /// </summary>
    public class UDVPlcString : UDVPlcValue<string>, IUDVPlcString
    {
        private int maxinumcapacity = 16;

        public int MaxinumCapacity
        {
            get { return maxinumcapacity; }
            set { maxinumcapacity = value; IvProp(nameof(MaxinumCapacity)); }
        }

        protected override UDVPlcValue<string> NewOfSameKind()
        {
            return new UDVPlcString() { MaxinumCapacity = MaxinumCapacity };
        }

        /// <summary>"{plcstring D100,Capacity=16}".</summary>
        public override string ToString()
        {
            return string.Format("{{plcstring {0},Capacity={1}}}", plcvalue?.Text, MaxinumCapacity);
        }
    }
}
