/*
 * Patches a library's machine-code stream in place. RelinkCall visits each lad's init thumb infos
 * that name a target and moves the stream to the lad's init address plus the info's data offset.
 * It then overwrites either a data word with the resolved function or variable address, or a B
 * instruction with a newly encoded relative branch. Move visits the infos that have no target and
 * whose base type and block match a range, and shifts their stored word by a scaled delta. Reader
 * and writer share one stream, so the per-info overloads work at whatever position the caller has
 * set.
 */
using System;
using System.IO;
using Draverio.Common;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.Vars;
using Draverio.Core.Libraries.Ladders;
using Draverio.Core.Libraries.Values;

namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachineLibraryMapper
    {
        public void RelinkCall(Library lib)
        {
            // Both wrap lib.MachineData, so a read advances the position that the writer then
            // uses.
            BinaryReader br = new BinaryReader(lib.MachineData);
            BinaryWriter bw = new BinaryWriter(lib.MachineData);
            foreach (var lad in lib.Lads)
            {
                RelinkCall(br, bw, lad);
            }
        }

        public void RelinkCall(BinaryReader br,BinaryWriter bw, LibLad lad)
        {
            var lib = lad.Parent;
            var stream = lib.MachineData;
            foreach (var li in lad.InitThumbInfos)
            {
                if (!string.IsNullOrEmpty(li.TargetName))
                {
                    // The per-info overload takes its start position from the stream, so the
                    // position must be set here first.
                    stream.Position = lad.InitAddress + li.DataOffset;
                    RelinkCall(br, bw, li, lad, lib);
                }
            }
        }

        public void RelinkCall(BinaryReader br, BinaryWriter bw, Common.Libraries.Ladders.ILibThumbInfo thumbinfo, LibLad lad, Library lib)
        {
            if (string.IsNullOrEmpty(thumbinfo.TargetName))
                return;
            var DAS = (DASystem)App.DAS;
            DAFuncAddress funcadd = null;
            DAVarsAddress varsadd = null;
            var coder = new DAMachineCoder();
            var name = thumbinfo.TargetName;
            int oldpos = (int)br.BaseStream.Position;
            int offset = 0;
            int ind = -1;
            // A target like "foo+8" splits into the name "foo" and offset 8; an unparsable suffix
            // leaves the offset at 0.
            if ((ind = name.IndexOf('+')) >= 0)
            {
                int.TryParse(name.SafeSub(ind + 1), out offset);
                name = name.SafeSub(0, ind);
            }
            // Functions are looked up first, then through TryRelinkEabi; the variable map is tried
            // only when both fail.
            if (DAS.FuncMap.Addresses.TryGetValue(name, out funcadd) ||
                DAS.TryRelinkEabi(name, out funcadd))
            {
                if (thumbinfo.E == Common.Libraries.Ladders.Enum_LibThumbInfo.DataAddress)
                {
                    // The added 1 sets the low bit, the ARM marker for a Thumb-state target.
                    bw.Write(funcadd.Address + (uint)offset + 1);
                }
                else if (thumbinfo.E == Common.Libraries.Ladders.Enum_LibThumbInfo.OperandAddress)
                {
                    // Loading the existing instruction advances the stream, which is why oldpos
                    // was captured earlier and is restored before writing.
                    DADThumb listthumb = DADThumb.Load(br);
                    DAThumb thumb = null;
                    int val;
                    switch (listthumb.E)
                    {
                        case Enum_DAThumb.B:
                            // The displacement is relative to the instruction's absolute address
                            // plus 4. Example: StartAddress 0x08000000, oldpos 0x20, function at
                            // 0x08000100 and offset 0 give 0x100 - 0x20 - 4 = 220.
                            val = (int)(funcadd.Address - oldpos - lib.StartAddress - 4 + offset);
                            thumb = new DAThumb(listthumb);
                            thumb.Operands[0] = "#" + val.ToString();
                            break;
                    }
                    // Instruction kinds other than B leave thumb null, so their bytes stay
                    // untouched.
                    if (thumb != null)
                    {
                        var code = new DAMachineCode(thumb);
                        if (listthumb.OccupiedSize == 2)
                            coder.PassThumb(code);
                        if (listthumb.OccupiedSize == 4)
                            coder.PassArm(code);
                        // Only a fully encoded instruction overwrites the original bytes; sizes
                        // other than 2 or 4 get no encoding pass.
                        if (code.Status == Enum_DAMachineCodeStatus.Finished)
                        {
                            bw.BaseStream.Position = oldpos;
                            code.Write(bw);
                        }
                    }
                }
            }
            else if (DAS.VarsMap.Addresses.TryGetValue(name, out varsadd) &&
                thumbinfo.E == Common.Libraries.Ladders.Enum_LibThumbInfo.DataAddress)
            {
                // Variable addresses are written without the Thumb bit.
                bw.Write(varsadd.Address + (uint)offset);
            }
        }

        public void Move(Library lib, LibValRange range,int delta)
        {
            BinaryReader br = new BinaryReader(lib.MachineData);
            BinaryWriter bw = new BinaryWriter(lib.MachineData);
            foreach (var lad in lib.Lads)
            {
                Move(br, bw, lad, range, delta);
            }
        }

        public void Move(BinaryReader br, BinaryWriter bw, LibLad lad, LibValRange range,int delta)
        {
            Library lib = lad.Parent;
            var stream = lib.MachineData;
            foreach (var li in lad.InitThumbInfos)
            {
                // Calls and references into other ranges keep their words.
                if (!string.IsNullOrEmpty(li.TargetName) || li.Bas?.E != range.Bas.E || li.Block != range.Block)
                    continue;
                stream.Position = lad.InitAddress + li.DataOffset;
                Move(br, bw, li, range, delta, lib, lad);
            }
        }

        public void Move(BinaryReader br, BinaryWriter bw, Common.Libraries.Ladders.ILibThumbInfo thumbinfo,LibValRange range, int delta ,Library lib, LibLad lad)
        {
            var DAS = (DASystem)App.DAS;
            var device = lib.Device;
            int pos = (int)br.BaseStream.Position;
            // This is the stride per element in bytes; bit ranges with a nonzero block use a
            // 4-byte word instead.
            int k = range.Bas.DefaultDataType.SizeOf;
            if (range.Bas.E == Common.Programs.Values.Enum_IValBaseType.BIT && range.Block > 0)
                k = 4;
            switch (thumbinfo.E)
            {
                case Common.Libraries.Ladders.Enum_LibThumbInfo.DataAddress:
                    var val = br.ReadUInt32();
                    // On devices where CanBitBelt holds and the stored address reaches this
                    // threshold, the stride becomes 4 for BOOL data and 32 times the size
                    // otherwise.
                    if (device.CanBitBelt() && val >= 570425344)
                    {
                        if (range.Bas.DefaultDataType.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                            k = 4;
                        else
                            k *= 32;
                    }
                    // Example: stride 2 and delta 3 add 6; with the 32-fold stride the same delta
                    // adds 192.
                    val = (uint)(val + k * delta);
                    bw.BaseStream.Position = pos;
                    bw.Write(val);
                    break;
                case Common.Libraries.Ladders.Enum_LibThumbInfo.DataIndex:
                    uint val2 = br.ReadUInt32();
                    // Index words move by the raw delta, unscaled.
                    val2 = (uint)(val2 + delta);
                    bw.BaseStream.Position = pos;
                    bw.Write(val2);
                    break;
            }
        }
    }
}
