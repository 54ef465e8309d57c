namespace Draverio.Core.CodeSys.Values
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.CodeSys.Values;

    /// <summary>
    /// A data type of the CodeSys model: a standard type, or a user block (struct or function
    /// block), with the array and pointer steps in Converters. The last converter is the outermost
    /// one: taking an address appends a pointer, dereferencing or indexing removes the last step.
    /// </summary>
    public class CsDataType : ICsDataType
    {
        /// <summary>
        /// Length of a STRING without a given length.
        /// </summary>
        public const int DefaultStringCapacity = 80;

        private Enum_CsDataType e;
        private Pou block;
        private int stringcapacity;
        private List<ICsDataTypeConverter> converters;

        /// <summary>
        /// The standard types and ANY, in the order of Enum_CsDataType.
        /// </summary>
        public static readonly IList<CsDataType> BaseTypes = Enumerable.Range((int)Enum_CsDataType.BOOL, (int)Enum_CsDataType.STRING + 1)
            .Select(i => new CsDataType((Enum_CsDataType)i))
            .Concat(new[] { new CsDataType(Enum_CsDataType.ANY) })
            .ToList();

        /// <summary>
        /// Reads the name of a standard type, in any case. Any other name gives null, so the caller
        /// can look for a user type of that name.
        /// </summary>
        public static CsDataType Parse(string text)
        {
            Enum_CsDataType parsed;
            string name = text?.Trim();
            if (string.IsNullOrEmpty(name) || !Enum.TryParse(name, true, out parsed)) { return null; }
            if (parsed < Enum_CsDataType.BOOL || parsed > Enum_CsDataType.STRING || !Enum.IsDefined(typeof(Enum_CsDataType), parsed) || char.IsDigit(name[0])) { return null; }
            return new CsDataType(parsed);
        }

        public CsDataType(Enum_CsDataType _e)
        {
            this.e = _e;
            this.stringcapacity = DefaultStringCapacity;
            this.converters = new List<ICsDataTypeConverter>();
        }

        /// <summary>
        /// The type of a user block: a struct, an enumeration or a function block.
        /// </summary>
        public CsDataType(Pou _block)
            : this(Enum_CsDataType.BLOCK)
        {
            this.block = _block;
        }

        public Enum_CsDataType E { get { return this.e; } }
        public IPou Block { get { return this.block; } }
        public int StringCapacity { get { return this.stringcapacity; } set { this.stringcapacity = value; } }
        public IList<ICsDataTypeConverter> Converters { get { return this.converters; } }

        /// <summary>
        /// Bytes the type takes: the size of the base type, then each converter from the innermost
        /// out changes it (an array multiplies it, a pointer makes it the size of an address).
        /// </summary>
        public int MemoryOccupied
        {
            get
            {
                int size = this.BaseSize();
                foreach (ICsDataTypeConverter converter in this.converters)
                {
                    size = converter.MemoryOccupyChange(size);
                }
                return size;
            }
        }

        private int BaseSize()
        {
            switch (this.e)
            {
                case Enum_CsDataType.BOOL:
                case Enum_CsDataType.BYTE:
                case Enum_CsDataType.SINT:
                case Enum_CsDataType.USINT:
                    return 1;
                case Enum_CsDataType.WORD:
                case Enum_CsDataType.INT:
                case Enum_CsDataType.UINT:
                case Enum_CsDataType.DATE:
                    return 2;
                case Enum_CsDataType.DWORD:
                case Enum_CsDataType.DINT:
                case Enum_CsDataType.UDINT:
                case Enum_CsDataType.REAL:
                case Enum_CsDataType.TIME:
                case Enum_CsDataType.TIME_OF_DAY:
                case Enum_CsDataType.DATE_AND_TIME:
                    return 4;
                case Enum_CsDataType.LWORD:
                case Enum_CsDataType.LINT:
                case Enum_CsDataType.ULINT:
                case Enum_CsDataType.LREAL:
                    return 8;
                // The characters and the closing zero.
                case Enum_CsDataType.STRING:
                    return this.stringcapacity + 1;
                case Enum_CsDataType.BLOCK:
                    return this.block?.MemoryOccupied ?? 0;
                default:
                    return 0;
            }
        }

        public ICsDataType Clone()
        {
            CsDataType clone = new CsDataType(this.e) { block = this.block, stringcapacity = this.stringcapacity };
            clone.converters.AddRange(this.converters.Select(converter => converter.Clone()));
            return clone;
        }

        #region kinds
        private bool IsPlain() { return this.converters.Count == 0; }

        public bool IsPointer() { return this.converters.LastOrDefault() is ICsDataTypePointer; }
        public bool IsArray() { return this.converters.LastOrDefault() is ICsDataTypeArray; }

        /// <summary>
        /// Level 0 is the outermost step, level 1 the step inside it, and so on.
        /// </summary>
        public bool IsArrayWithVisitLevel(int level)
        {
            int index = this.converters.Count - 1 - level;
            return index >= 0 && index < this.converters.Count && this.converters[index] is ICsDataTypeArray;
        }

        public bool IsBoolean() { return this.IsPlain() && this.e == Enum_CsDataType.BOOL; }

        public bool IsInteger()
        {
            if (!this.IsPlain()) { return false; }
            switch (this.e)
            {
                case Enum_CsDataType.BYTE:
                case Enum_CsDataType.WORD:
                case Enum_CsDataType.DWORD:
                case Enum_CsDataType.LWORD:
                case Enum_CsDataType.SINT:
                case Enum_CsDataType.USINT:
                case Enum_CsDataType.INT:
                case Enum_CsDataType.UINT:
                case Enum_CsDataType.DINT:
                case Enum_CsDataType.UDINT:
                case Enum_CsDataType.LINT:
                case Enum_CsDataType.ULINT:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The bit strings and the unsigned integers; times and dates count up from zero too.
        /// </summary>
        public bool IsUnsigned()
        {
            if (!this.IsPlain()) { return false; }
            switch (this.e)
            {
                case Enum_CsDataType.BYTE:
                case Enum_CsDataType.WORD:
                case Enum_CsDataType.DWORD:
                case Enum_CsDataType.LWORD:
                case Enum_CsDataType.USINT:
                case Enum_CsDataType.UINT:
                case Enum_CsDataType.UDINT:
                case Enum_CsDataType.ULINT:
                    return true;
                default:
                    return this.IsTime() || this.IsDate();
            }
        }

        public bool IsReal() { return this.IsPlain() && (this.e == Enum_CsDataType.REAL || this.e == Enum_CsDataType.LREAL); }
        public bool IsTime() { return this.IsPlain() && (this.e == Enum_CsDataType.TIME || this.e == Enum_CsDataType.TIME_OF_DAY); }
        public bool IsDate() { return this.IsPlain() && (this.e == Enum_CsDataType.DATE || this.e == Enum_CsDataType.DATE_AND_TIME); }
        public bool IsStruct() { return this.IsPlain() && this.e == Enum_CsDataType.BLOCK && this.block?.E == Enum_Pou.Struct; }
        public bool IsFunctionBlock() { return this.IsPlain() && this.e == Enum_CsDataType.BLOCK && this.block?.E == Enum_Pou.FunctionBlock; }
        #endregion

        /// <summary>
        /// The C type: the stdint type of the base, a block's name, then one "*" for each pointer
        /// step. Array steps add nothing here; the caller gives the element count.
        /// </summary>
        public string ToCType()
        {
            string ctype;
            switch (this.e)
            {
                case Enum_CsDataType.BOOL:
                case Enum_CsDataType.BYTE:
                case Enum_CsDataType.USINT:
                    ctype = "uint8_t"; break;
                case Enum_CsDataType.SINT:
                    ctype = "int8_t"; break;
                case Enum_CsDataType.WORD:
                case Enum_CsDataType.UINT:
                case Enum_CsDataType.DATE:
                    ctype = "uint16_t"; break;
                case Enum_CsDataType.INT:
                    ctype = "int16_t"; break;
                case Enum_CsDataType.DWORD:
                case Enum_CsDataType.UDINT:
                case Enum_CsDataType.TIME:
                case Enum_CsDataType.TIME_OF_DAY:
                case Enum_CsDataType.DATE_AND_TIME:
                    ctype = "uint32_t"; break;
                case Enum_CsDataType.DINT:
                    ctype = "int32_t"; break;
                case Enum_CsDataType.LWORD:
                case Enum_CsDataType.ULINT:
                    ctype = "uint64_t"; break;
                case Enum_CsDataType.LINT:
                    ctype = "int64_t"; break;
                case Enum_CsDataType.REAL:
                    ctype = "float"; break;
                case Enum_CsDataType.LREAL:
                    ctype = "double"; break;
                case Enum_CsDataType.STRING:
                    ctype = "char"; break;
                case Enum_CsDataType.BLOCK:
                    ctype = this.block?.Name ?? "void"; break;
                default:
                    ctype = "void"; break;
            }
            return ctype + new string('*', this.converters.Count(converter => converter is ICsDataTypePointer));
        }

        /// <summary>
        /// Orders by kind, then block, string length and converters.
        /// </summary>
        public int CompareTo(ICsDataType that)
        {
            if (that == null) { return 1; }
            int n = this.e.CompareTo(that.E);
            if (n != 0) { return n; }
            n = string.Compare(this.block?.Name, that.Block?.Name, StringComparison.OrdinalIgnoreCase);
            if (n != 0) { return n; }
            if (this.e == Enum_CsDataType.STRING)
            {
                n = this.stringcapacity.CompareTo(that.StringCapacity);
                if (n != 0) { return n; }
            }
            n = this.converters.Count.CompareTo(that.Converters.Count);
            for (int i = 0; n == 0 && i < this.converters.Count; i++)
            {
                n = this.converters[i].CompareTo(that.Converters[i]);
            }
            return n;
        }

        public override string ToString()
        {
            string text = this.e == Enum_CsDataType.BLOCK ? this.block?.Name : this.e.ToString();
            foreach (ICsDataTypeConverter converter in this.converters)
            {
                text = converter.ToString() + text;
            }
            return text;
        }
    }

    /// <summary>
    /// An array step: ARRAY[Min..Max] OF the type inside it.
    /// </summary>
    public class CsDataTypeArray : ICsDataTypeArray
    {
        public int Min { get; set; }
        public int Max { get; set; }

        public ICsDataTypeConverter Clone() { return new CsDataTypeArray() { Min = this.Min, Max = this.Max }; }

        public int MemoryOccupyChange(int unitsize) { return unitsize * Math.Max(0, this.Max - this.Min + 1); }

        /// <summary>
        /// Pointers come before arrays, then arrays by their bounds.
        /// </summary>
        public int CompareTo(ICsDataTypeConverter that)
        {
            if (!(that is ICsDataTypeArray)) { return 1; }
            ICsDataTypeArray array = (ICsDataTypeArray)that;
            int n = this.Min.CompareTo(array.Min);
            return n != 0 ? n : this.Max.CompareTo(array.Max);
        }

        public override string ToString() { return string.Format("ARRAY[{0}..{1}] OF ", this.Min, this.Max); }
    }

    /// <summary>
    /// A pointer step: POINTER TO the type inside it. An address takes 4 bytes on the controller.
    /// </summary>
    public class CsDataTypePointer : ICsDataTypePointer
    {
        public const int AddressSize = 4;

        public int Level { get; set; }

        public ICsDataTypeConverter Clone() { return new CsDataTypePointer() { Level = this.Level }; }

        public int MemoryOccupyChange(int unitsize) { return AddressSize; }

        public int CompareTo(ICsDataTypeConverter that)
        {
            if (!(that is ICsDataTypePointer)) { return -1; }
            return this.Level.CompareTo(((ICsDataTypePointer)that).Level);
        }

        public override string ToString() { return "POINTER TO "; }
    }
}
