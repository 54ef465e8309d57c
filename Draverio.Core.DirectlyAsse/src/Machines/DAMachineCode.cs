/*
 * Represents one encoded item of an assembled program: its source thumb, a status, an address, the
 * encoded value with its byte size, and optional raw bytes or a padding count. Create picks the
 * collection subclass for composite thumbs. Layout code assigns Address, and Write emits the
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Draverio.Common;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;


namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachineCode {
        /// <summary>
        /// Thumbs implementing IDAThumbCollection get a DAMachineCodeCollection, which builds one
        /// child code per sub-thumb; every other thumb gets a plain code.
        /// </summary>
        public static DAMachineCode Create(Assemblies.DAThumb thumb) {
            if (thumb is Assemblies.IDAThumbCollection) { return new DAMachineCodeCollection(thumb); }
            return new DAMachineCode(thumb);
        }

        private Assemblies.DADetailThumb thumb;

        private Enum_DAMachineCodeStatus status;

        private uint address;
        private uint data;
        private uint size;

        private byte[] ascii_data;
        private uint nop_bytes;

        private List<string> linkedlabels;

        public DAMachineCode(Assemblies.DAThumb _thumb) : this(Assemblies.DADetailThumb.Create(_thumb)) { }
        public DAMachineCode(Assemblies.DADetailThumb _thumb) {
            this.thumb = _thumb;
            this.status = Enum_DAMachineCodeStatus.Initial;
            this.address = 0x00000000;
            this.data = 0x00000000;
            // New codes are four bytes wide until the caller sets Size.
            this.size = 0x04;
            this.linkedlabels = new List<string>();
        }

        /// <summary>
        /// The hex width follows Size: two bytes print four digits, four bytes print eight, and any
        /// other size leaves the value out.
        /// </summary>
        public override string ToString() {
            if (this.size == 0x02) {
                return string.Format("[{0:X4}]({1}){2}", this.data, this.status, this.thumb);
            }

            if (this.size == 0x04) {
                return string.Format("[{0:X8}]({1}){2}", this.data, this.status, this.thumb);
            }

            return string.Format("({0}){1}", this.status, this.thumb);
        }

        public Assemblies.DADetailThumb Thumb { get { return this.thumb; } }

        public Enum_DAMachineCodeStatus Status {
            get { return this.status; }
            set { this.status = value; }
        }

        public virtual uint Address {
            get { return this.address; }
            set { this.address = value; }
        }

        public uint Data {
            get { return this.data; }
            set { this.data = value; }
        }

        public uint Size {
            get { return this.size; }
            set { this.size = value; }
        }

        public byte[] ASCII_Data {
            get { return this.ascii_data; }
            set { this.ascii_data = value; }
        }

        public uint NOP_Bytes {
            get { return this.nop_bytes; }
            set { this.nop_bytes = value; }
        }

        public IList<string> LinkedLabels { get { return this.linkedlabels; } }

        /// <summary>
        /// When ASCII_Data is set, it is written unchanged and takes precedence over Data;
        /// otherwise only sizes 2 and 4 produce output.
        /// </summary>
        public virtual void Write(BinaryWriter bw) {
            if (this.ascii_data != null) {
                bw.Write(this.ascii_data);
            } else if (this.size == 2) {
                bw.Write((UInt16)this.data);
            } else if (this.size == 4) {
                bw.Write((UInt16)(this.data >> 16));
                bw.Write((UInt16)(this.data));
            }
        }
    }
}
