/*
 * Builds an inline constant pool in the instruction stream, with a jump that skips over it. Each
 * GetSymbol call gives a distinct literal a byte offset from LabelStart, adds to the running size,
 * rewrites the jump operand and marks the zone invalid. MakeDetails computes the jump operand
 * again before encoding the jump. Write then emits optional alignment padding, the jump, and every
 * item's bytes in the order they were added, using the same size rules as GetSymbol so the offsets
 * match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DARV32ConstZone : DARV32Inst
    {
        private DARV32Inst alignednop;
        private DARV32Inst jumptoend;
        private String labelstart;
        private String labelend;
        private List<String> items = new List<String>();
        /// <summary>
        /// Maps each item to its offset, so a repeated literal reuses its first slot and is stored
        /// only once.
        /// </summary>
        private Dictionary<String, Int32> items_offset = new Dictionary<String, Int32>();
        /// <summary>
        /// Running size in bytes; because items are appended in order, the next item's offset
        /// equals this value.
        /// </summary>
        private Int32 items_totalsize = 0;

        public DARV32ConstZone()
            : base(Enum_DARV32Inst.CONST_ZONE)
        {
            this.alignednop = new DARV32Inst(Enum_DARV32Inst.NOP);
            this.jumptoend = new DARV32Inst(Enum_DARV32Inst.J);
        }

        public DARV32Inst AlignedNOP
        {
            get
            {
                return alignednop;
            }
        }

        public DARV32Inst JumpToEnd
        {
            get
            {
                return jumptoend;
            }
        }

        public String LabelStart
        {
            get
            {
                return labelstart;
            }
            set
            {
                labelstart = value;
            }
        }

        public String LabelEnd
        {
            get
            {
                return labelend;
            }
            set
            {
                labelend = value;
            }
        }

        public List<String> Items
        {
            get
            {
                return this.items;
            }
        }

        public Dictionary<String, Int32> Items_Offset
        {
            get
            {
                return this.items_offset;
            }
        }

        public Int32 Items_TotalSize
        {
            get
            {
                return this.items_totalsize;
            }
        }

        public String GetSymbol(String citem)
        {
            // Null or empty input gets no symbol and is not registered.
            if (String.IsNullOrEmpty(citem))
            {
                return null;
            }
            Int32 ofd = 0;
            // A literal that is already registered returns its existing symbol and leaves the size
            // unchanged.
            if (this.Items_Offset.TryGetValue(citem, out ofd))
            {
                return String.Format("{0}+{1}", this.LabelStart, ofd);
            }
            ofd = this.items_totalsize;

            if (citem.StartsWith("\"") && citem.EndsWith("\""))
            {
                // Quoted strings take the byte count of the text between the quotes, rounded up to
                // the next multiple of 4, always with at least one zero byte: "abc" is 3 bytes, so
                // (3/4+1)*4 = 4; "abcd" is 4 bytes and becomes 8.
                Int32 lp = System.Text.Encoding.ASCII.GetByteCount(citem.SafeSub(1, citem.Length - 2));
                lp = (lp / 4 + 1) * 4;
                this.items_totalsize += lp;
            }
            else
            {
                // Every other item takes one 4-byte word.
                this.items_totalsize += 4;
            }

            this.jumptoend.Operands.Clear();
            // Jump operand is the total item size plus 4, so two word items give "#12".
            this.jumptoend.Operands.Add("#" + (this.items_totalsize + 4).ToString());

            this.items.Add(citem);
            this.items_offset[citem] = ofd;
            // Marks the zone and its jump invalid so both are encoded again with the new size.
            this.Invalidate();
            return String.Format("{0}+{1}", this.LabelStart, ofd);
        }

        public void Invalidate()
        {
            this.Valid = false;
            this.jumptoend.Valid = false;
        }

        public override void MakeDetails()
        {
            base.MakeDetails();
            // The operand is set again here so the encoded jump matches the current total size.
            this.jumptoend.Operands.Clear();
            this.jumptoend.Operands.Add("#" + (this.items_totalsize + 4).ToString());
            this.jumptoend.MakeDetails();
        }

        public void Write(BinaryWriter bw)
        {
            // When the address plus the jump size is not a multiple of 4, a 16-bit NOP goes first,
            // so the items start word-aligned. For example, address 6 with a 4-byte jump gives 10,
            // so the NOP is written and the items begin at 12.
            if ((this.Address + this.jumptoend.Size) % 4 != 0)
            {
                bw.Write((UInt16)this.alignednop.Data);
            }
            // The jump is written as 4 or 2 bytes to match its encoded size; with any other size
            // nothing is written.
            if (this.jumptoend.Size == 4)
            {
                bw.Write(this.jumptoend.Data);
            }
            else if (this.jumptoend.Size == 2)
            {
                bw.Write((UInt16)this.jumptoend.Data);
            }
            foreach (var citem in this.items)
            {
                if (citem.StartsWith("\"") && citem.EndsWith("\""))
                {
                    String cstr = citem.SafeSub(1, citem.Length - 2);
                    Byte[] ib = System.Text.Encoding.ASCII.GetBytes(cstr);
                    Int32 ics = ib.Length;

                    // Same rounding as in GetSymbol, so the padding here fills exactly the space
                    // that was reserved.
                    ics = (ics / 4 + 1) * 4;
                    {
                        bw.Write(ib);
                        for (Int32 cx = ib.Length; cx < ics; cx++)
                        {
                            bw.Write((Byte)0);
                        }
                    }
                    continue;
                }
                Int32 cint32 = 0;
                // Plain items are tried as Int32, then UInt32 for values too large for Int32, then
                // Single; each path writes 4 bytes, matching the 4 bytes reserved.
                if (Int32.TryParse(citem, out cint32))
                {
                    bw.Write(cint32);
                    continue;
                }
                UInt32 cuint32 = 0;
                if (UInt32.TryParse(citem, out cuint32))
                {
                    bw.Write(cuint32);
                    continue;
                }
                Single csingl = 0;
                if (Single.TryParse(citem, out csingl))
                {
                    bw.Write(System.BitConverter.GetBytes(csingl));
                    continue;
                }
                // An item that fits none of these types still takes its slot, as a zero Int32
                // word.
                bw.Write(0);
            }
        }
    }
}
