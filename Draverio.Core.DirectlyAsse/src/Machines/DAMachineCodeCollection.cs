/*
 * Makes the machine codes of a composite thumb act as one code. Reset builds a child per
 * sub-thumb. Update lays the children out after their padding and combines their size and status.
 * Write emits each child's padding followed by the child.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Draverio.Common;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;


namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachineCodeCollection : DAMachineCode {
        private Assemblies.DAThumb thumbex;

        private List<DAMachineCode> items;

        public DAMachineCodeCollection(Assemblies.DAThumb _thumbex) : base(_thumbex) {
            this.thumbex = _thumbex;
            this.items = new List<DAMachineCode>();
            // Because Reset runs here, a new collection starts with one child per sub-thumb.
            this.Reset();
        }

        public override string ToString() {
            return string.Format("MachineCodeCollection:({0})(Size={1}){2}",
                this.Status,
                this.Size,
                this.ThumbEx
                );
        }

        public Assemblies.DAThumb ThumbEx { get { return this.thumbex; } }

        public IList<DAMachineCode> Items { get { return this.items; } }

        public override uint Address {
            get { return base.Address; }
            // Places children back to back from the new address using only each child's Size;
            // Update also adds NOP_Bytes before each child.
            set {
                base.Address = value;
                var ad = value;
                foreach (var item in this.items) {
                    item.Address = ad;
                    ad += item.Size;
                }
            }
        }

        public void Reset() {
            this.items.Clear();
            if (this.thumbex is Assemblies.IDAThumbCollection) {
                foreach (var item in (this.thumbex as Assemblies.IDAThumbCollection).GetThumbs()) {
                    this.items.Add(DAMachineCode.Create(item));
                }
            }
        }

        /// <summary>
        /// With Address 0x100 and children (NOP 0, size 4) and (NOP 2, size 2), the children land
        /// at 0x100 and 0x106 and Size becomes 8. A NotAccepted child outranks WaitForRelink; with
        /// neither, or with no children, the status is Finished.
        /// </summary>
        public void Update() {
            this.Size = 0;
            this.Status = Enum_DAMachineCodeStatus.Finished;
            foreach (var item in this.items) {
                this.Size += item.NOP_Bytes;
                item.Address = this.Address + this.Size;
                this.Size += item.Size;

                if (item.Status == Enum_DAMachineCodeStatus.NotAccepted) {
                    this.Status = Enum_DAMachineCodeStatus.NotAccepted;
                } else if (item.Status == Enum_DAMachineCodeStatus.WaitForRelink && this.Status != Enum_DAMachineCodeStatus.NotAccepted) {
                    this.Status = Enum_DAMachineCodeStatus.WaitForRelink;
                }
            }
        }

        public override void Write(BinaryWriter bw) {
            foreach (var item in this.items) {
                // Each pair of padding bytes becomes the halfword 0xBF00, and an odd leftover byte
                // becomes a zero, so three padding bytes give one halfword and one zero.
                var nop = (Int32)item.NOP_Bytes;
                for (; nop >= 0x02; nop -= 0x02) {
                    bw.Write((UInt16)0xBF00);
                }
                for (; nop >= 0x01; nop -= 0x01) {
                    bw.Write((Byte)0x00);
                }

                item.Write(bw);
            }
        }
    }
}
