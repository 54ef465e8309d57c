using System.Collections.Generic;
using System.IO;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies
{
    /// <summary>
    /// A named block of a loaded RV32 binary, decoded into RV32 instructions (the RV32 side of
    /// DADEntry, which the upload and the emulator read through Insts).
    /// </summary>
    public class DADRV32Entry : IDADEntry_OtherASM
    {
        private string name;
        private uint address;
        private uint size;
        private byte[] rawdata;
        private List<DARV32Inst> insts = new List<DARV32Inst>();

        /// <summary>
        /// Without a size, DisasmFromBinary reads up to the first return and sets the size.
        /// </summary>
        public DADRV32Entry(string _name, uint _address, uint _size = 0)
        {
            name = _name;
            address = _address;
            size = _size;
        }

        public string Name { get { return name; } }
        public uint Address { get { return address; } }
        public uint Size { get { return size; } }
        public byte[] RawData { get { return rawdata; } set { rawdata = value; } }
        public List<DARV32Inst> Insts { get { return insts; } }

        /// <summary>
        /// Reads halfwords from the reader's position: low bits 11 mark a 4-byte instruction, any
        /// other a 2-byte compressed one. Words that no decoder takes are skipped.
        /// </summary>
        public void DisasmFromBinary(BinaryReader br)
        {
            insts.Clear();
            uint offset = 0;
            while (size == 0 || offset < size)
            {
                uint data;
                int bytes = 2;
                try
                {
                    data = br.ReadUInt16();
                    if ((data & 3) == 3)
                    {
                        data |= (uint)br.ReadUInt16() << 16;
                        bytes = 4;
                    }
                }
                catch (EndOfStreamException)
                {
                    break;
                }
                DARV32Inst inst = RV32DecodeDMT.Decode(data, bytes);
                if (inst != null)
                {
                    inst.Address = address + offset;
                    inst.MakeDetails();
                    insts.Add(inst);
                }
                offset += (uint)bytes;
                if (size == 0 && inst != null && IsReturn(inst)) break;
            }
            if (size == 0) size = offset;
        }

        private static bool IsReturn(DARV32Inst inst)
        {
            if (inst.E == Enum_DARV32Inst.RET) return true;
            if (inst.E == Enum_DARV32Inst.JR) return inst.Operands.Count == 1 && inst.Operands[0] == "ra";
            return inst.E == Enum_DARV32Inst.JALR && inst.Operands.Count == 2
                && inst.Operands[0] == "zero" && inst.Operands[1].StartsWith("[ra,");
        }

        /// <summary>
        /// The DADEntry the ladder side keeps; it carries this entry as its DataContext.
        /// </summary>
        public DADEntry ToDADEntry()
        {
            DADEntry entry = new DADEntry(name, address, size);
            entry.RawData = rawdata;
            entry.DataContext = this;
            return entry;
        }
    }
}
