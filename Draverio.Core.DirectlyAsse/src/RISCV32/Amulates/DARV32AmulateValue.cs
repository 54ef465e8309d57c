/*
 * A symbolic value in the emulation. Its kind is Zero, an Integer constant, a StackAddress offset,
 * or an Operation node that applies an instruction kind to child Items. Plus folds constants and
 * stack offsets where it can and otherwise builds an ADD node from clones, so its operands are
 * never changed. ToDADValue converts a value tree into the disassembler's values: it maps the
 * operator onto the Thumb instruction enum and caches each converted node for its instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;

namespace Draverio.Core.DirectlyAsse.RISCV32.Amulates
{
    public class DARV32AmulateValue
    {
        //
        // 构造函数
        //
        public DARV32AmulateValue()
        {
            // With no arguments the value is the Zero kind with a 4-byte size. Plus treats Zero as
            // its identity.
            this.e = Enum_DADAmulateValue.Zero;
            this.enumoper = Enum_DARV32Inst.UNDEFINED;
            this.binary = 0;
            this.size = 4;
            this.callname = string.Empty;
            this.items = new List<DARV32AmulateValue>();
            this.vfps = new List<DARV32AmulateValue>();
        }
        public DARV32AmulateValue(uint _binary)
        {
            this.e = Enum_DADAmulateValue.Integer;
            this.enumoper = Enum_DARV32Inst.UNDEFINED;
            this.binary = _binary;
            this.size = 4;
            this.callname = string.Empty;
            this.items = new List<DARV32AmulateValue>();
            this.vfps = new List<DARV32AmulateValue>();
        }
        /// <summary>
        /// The params array is copied into a new list, so later changes to the caller's array do
        /// not reach this value.
        /// </summary>
        public DARV32AmulateValue(Enum_DARV32Inst _enumoper, params DARV32AmulateValue[] _items)
        {
            this.e = Enum_DADAmulateValue.Operation;
            this.enumoper = _enumoper;
            this.binary = 0;
            this.size = 4;
            this.callname = string.Empty;
            this.items = _items.ToList();
            this.vfps = new List<DARV32AmulateValue>();
        }
        /// <summary>
        /// A negative offset is kept as its unsigned bits, so -8 is stored as 0xFFFFFFF8. Adding
        /// Integer 4 in Plus wraps this to 0xFFFFFFFC, which reads back as -4 when cast to int.
        /// </summary>
        public static DARV32AmulateValue StackAddress(int _offset)
        {
            return new DARV32AmulateValue()
            {
                e = Enum_DADAmulateValue.StackAddress,
                binary = (uint)_offset,
            };
        }

        //
        // 属性
        //

        private Enum_DADAmulateValue e;
        /// <summary>
        /// Only meaningful for the Operation kind. Other kinds keep UNDEFINED unless it is set.
        /// </summary>
        private Enum_DARV32Inst enumoper;
        private uint binary;
        private int size;
        private string callname;
        private List<DARV32AmulateValue> items;
        private List<DARV32AmulateValue> vfps;

        public Enum_DADAmulateValue E { get { return this.e; } set { this.e = value; } }
        public Enum_DARV32Inst EnumOper { get { return this.enumoper; } set { this.enumoper = value; } }
        public uint Binary { get { return this.binary; } set { this.binary = value; } }
        public int Size { get { return this.size; } set { this.size = value; } }

        public string CallName { get { return this.callname; } set { this.callname = value; } }

        public List<DARV32AmulateValue> Items { get { return this.items; } }
        public List<DARV32AmulateValue> VFPs { get { return this.vfps; } }

        //
        // 方法
        //
        public DARV32AmulateValue Clone()
        {
            // Items are cloned recursively, but VFPs are not copied, so the clone starts with an
            // empty VFPs list.
            var result = new DARV32AmulateValue();
            result.e = this.e;
            result.enumoper = this.enumoper;
            result.binary = this.binary;
            result.size = this.size;
            result.callname = this.callname;
            foreach (var item in this.items) { result.items.Add(item.Clone()); }
            return result;
        }
        public DARV32AmulateValue Plus(uint binary)
        {
            // Adding 0 still returns a copy, so callers always get a new object, never this one.
            if (binary == 0) { return this.Clone(); }
            return this.Plus(new DARV32AmulateValue(binary));
        }
        /// <summary>
        /// The rules are checked in order. If either side is Zero, the result is a copy of the
        /// other side. If the right side is Integer 0, the result is a copy of this. Integer plus
        /// Integer adds with uint wraparound, so 0xFFFFFFFF + 2 gives 1. StackAddress plus Integer
        /// shifts the offset. The order matters: Integer plus StackAddress is not folded and
        /// becomes an ADD node.
        /// </summary>
        public DARV32AmulateValue Plus(DARV32AmulateValue that)
        {
            if (this.E == Enum_DADAmulateValue.Zero) { return that.Clone(); }
            if (that.E == Enum_DADAmulateValue.Zero) { return this.Clone(); }
            if (that.E == Enum_DADAmulateValue.Integer && that.Binary == 0) { return this.Clone(); }
            if (this.E == Enum_DADAmulateValue.Integer && that.E == Enum_DADAmulateValue.Integer)
            {
                var result = this.Clone();
                result.Binary = result.Binary + that.Binary;
                return result;
            }
            if (this.E == Enum_DADAmulateValue.StackAddress && that.E == Enum_DADAmulateValue.Integer)
            {
                var result = this.Clone();
                result.Binary = result.Binary + that.Binary;
                return result;
            }
            // Items has no setter, so the collection initializer adds both clones to the new list.
            // The node's size is the larger of the two operand sizes.
            return new DARV32AmulateValue()
            {
                E = Enum_DADAmulateValue.Operation,
                EnumOper = Enum_DARV32Inst.ADD,
                Size = Math.Max(this.Size, that.Size),
                Items = { this.Clone(), that.Clone() },
            };
        }

        //
        // 转换成反汇编结果
        //
        private static ConditionalWeakTable<DARV32AmulateValue, DADAmulateValue> _Instance2DADs = new ConditionalWeakTable<DARV32AmulateValue, DADAmulateValue>();
        /// <summary>
        /// An RV32 operator whose enum name matches a Thumb member maps directly by name. Only OR,
        /// XOR, SLL, SRL and SRA have renamed counterparts, and every other operator gives
        /// UNDEFINED.
        /// </summary>
        public virtual Enum_DAThumb ToDADEnumOper()
        {
            var result = Enum_DAThumb.UNDEFINED;
            if (Enum.TryParse(this.EnumOper.ToString(), out result)) { return result; }
            switch (this.EnumOper)
            {
            case Enum_DARV32Inst.OR: return Enum_DAThumb.ORR;
            case Enum_DARV32Inst.XOR: return Enum_DAThumb.EOR;
            case Enum_DARV32Inst.SLL: return Enum_DAThumb.LSL;
            case Enum_DARV32Inst.SRL: return Enum_DAThumb.LSR;
            case Enum_DARV32Inst.SRA: return Enum_DAThumb.ASR;
            default: return Enum_DAThumb.UNDEFINED;
            }
        }
        public virtual DADAmulateValue ToDADValue()
        {
            DADAmulateValue result = null;
            // The cache is keyed by reference and holds its keys weakly, so an entry goes away once
            // its value is no longer reachable. Values that are cloned often
            // create new entries on every conversion.
            if (DARV32AmulateValue._Instance2DADs.TryGetValue(this, out result)) { return result; }
            // Kind, binary, size and call name are copied, and children are converted recursively
            // through the same cache. A child object shared by two parents therefore maps to a
            // single converted object.
            DARV32AmulateValue._Instance2DADs.Add(this, result = new DADAmulateValue(this.ToDADEnumOper()));
            result.DataContext = this;
            result.E = this.E;
            result.Binary = this.Binary;
            result.Size = this.Size;
            result.CallName = this.CallName;
            result.Items.Clear();
            result.Items.AddRange(this.Items.Select(_item => _item?.ToDADValue()));
            result.VFPs.Clear();
            result.VFPs.AddRange(this.VFPs.Select(_vfp => _vfp?.ToDADValue()));
            return result;
        }
    }
}
