/*
 * Places, links, checks and emits machine-code programs and other assembly blocks kept in four
 * lists. The located lists hold blocks whose addresses are already fixed, and Arrange packs the
 * unlocated ones after them. The expected order starts with Arrange. Relink comes next and
 * registers every entry name in the shared function map before it resolves any symbolic operand.
 * Check then logs unfinished codes, and Write lays the image out relative to a start address.
 * Clear empties all four lists between runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Common;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Funcs;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Vars;

namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachineMapper
    {
        public IList<DAMachineCodeProgram> LocatedPrograms { get { return locatedprograms; } }
        public IList<DAMachineCodeProgram> Programs { get { return programs; } }
        public IList<IDAOtherASMData> LocatedOtherASMs { get { return locatedotherasms; } }
        public IList<IDAOtherASMData> OtherASMs { get { return otherasms; } }
        /// <summary>
        /// The located lists only feed the end address in Arrange; their own addresses are never
        /// changed here.
        /// </summary>
        private List<DAMachineCodeProgram> locatedprograms = new List<DAMachineCodeProgram>();
        private List<DAMachineCodeProgram> programs = new List<DAMachineCodeProgram>();
        private List<IDAOtherASMData> locatedotherasms = new List<IDAOtherASMData>();
        private List<IDAOtherASMData> otherasms = new List<IDAOtherASMData>();

        public void Clear()
        {
            locatedprograms.Clear();
            programs.Clear();
            locatedotherasms.Clear();
            otherasms.Clear();
        }
        /// <summary>
        /// Returns the first 4-aligned address after every block. An unaligned start is rounded up,
        /// so 0x1001 becomes 0x1004, while 0x1004 stays as it is.
        /// </summary>
        public uint Arrange(uint startaddress)
        {
            if ((startaddress & 3) != 0)
            {
                startaddress = startaddress & ~(uint)3;
                startaddress = startaddress + 4;
            }
            foreach (var prog in locatedprograms)
            {
                // Max keeps located blocks that end below the start from pulling it back: a start
                // of 0x100 with a block at 0x80 of size 0x40 stays 0x100.
                startaddress = Math.Max(startaddress, prog.Address + prog.Size);
                if ((startaddress & 3) != 0)
                {
                    startaddress = startaddress & ~(uint)3;
                    startaddress = startaddress + 4;
                }
            }
            foreach (var proi in locatedotherasms)
            {
                startaddress = Math.Max(startaddress, (uint)(proi.Address + proi.Size));
                if ((startaddress & 3) != 0)
                {
                    startaddress = startaddress & ~(uint)3;
                    startaddress = startaddress + 4;
                }
            }
            foreach (var prog in programs)
            {
                // Unlocated programs follow one another, each at the aligned end of the previous
                // one; ManageAddress runs right after the new address is set.
                prog.Address = startaddress;
                prog.ManageAddress();
                startaddress += prog.Size;
                if ((startaddress & 3) != 0)
                {
                    startaddress = startaddress & ~(uint)3;
                    startaddress = startaddress + 4;
                }
            }
            foreach (var proi in otherasms)
            {
                proi.Address = startaddress;
                proi.ManageAddress();
                startaddress = (uint)(startaddress + proi.Size);
                if ((startaddress & 3) != 0)
                {
                    startaddress = startaddress & ~(uint)3;
                    startaddress = startaddress + 4;
                }
            }
            return startaddress;
        }
        /// <summary>
        /// Registering all four lists before any relinking lets an operand name a block from any
        /// list, regardless of order.
        /// </summary>
        public void Relink()
        {
            locatedprograms.ForEach(RegisterFuncMap);
            programs.ForEach(RegisterFuncMap);
            locatedotherasms.ForEach(RegisterFuncMap);
            otherasms.ForEach(RegisterFuncMap);
            locatedprograms.ForEach(Relink);
            programs.ForEach(Relink);
            locatedotherasms.ForEach(Relink);
            otherasms.ForEach(Relink);
        }
        public void Check()
        {
            locatedprograms.ForEach(Check);
            programs.ForEach(Check);
            locatedotherasms.ForEach(Check);
            otherasms.ForEach(Check);
        }
        /// <summary>
        /// An entry already registered under the same name is kept, so a duplicate name resolves to
        /// the first block registered. Any exception during lookup or insertion is caught and
        /// dropped.
        /// </summary>
        public void RegisterFuncMap(DAMachineCodeProgram program) 
        {
            var DAS = (DASystem)App.DAS;
            var funcadd = new DAFuncAddress();
            try
            {
                if (!DAS.FuncMap.Addresses.TryGetValue(program.EntryName, out funcadd))
                {
                    funcadd = DAFuncAddress.Create(program.EntryName, program.Address, program.Size);
                    DAS.FuncMap.Addresses.Add(program.EntryName, funcadd);
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void RegisterFuncMap(IDAOtherASMData program) 
        {
            var DAS = (DASystem)App.DAS;
            var funcadd = new DAFuncAddress();
            try
            {
                if (!DAS.FuncMap.Addresses.TryGetValue(program.EntryName, out funcadd))
                {
                    funcadd = DAFuncAddress.Create(program.EntryName, program.Address, (uint)program.Size);
                    DAS.FuncMap.Addresses.Add(program.EntryName, funcadd);
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void Relink(DAMachineCodeProgram program)
        {
            foreach (var code in program.Codes)
            {
                // Collection items are relinked one by one, and the collection is then refreshed
                // with Update.
                if (code is DAMachineCodeCollection)
                {
                    DAMachineCodeCollection col = (DAMachineCodeCollection)code;
                    foreach (var sub in col.Items)
                    {
                        Relink(sub);
                    }
                    col.Update();
                    continue;//无需收到下面影响
                }
                Relink(code);
            }
        }
        /// <summary>
        /// Operands with no parsed item and non-empty text are taken as symbol names, optionally
        /// with a "+offset" suffix. WORD operands become absolute decimal addresses, with the Thumb
        /// bit added for functions. Other instructions get "#" and a displacement from the code's
        /// address plus 4. Example: code at 0x200, a function at 0x300 and offset 0 give #252.
        /// </summary>
        public void Relink(DAMachineCode code)
        {
            var thumb = code.Thumb;
            var DAS = (DASystem)App.DAS;
            DAFuncAddress funcadd = null;
            DAVarsAddress varsadd = null;
            bool isfix = false;
            for (int i = 0; i < thumb.Operands.Count(); i++)
            {
                var op = thumb.Operands[i];
                var item = thumb.Items[i];
                string name = op;
                int offset = 0;
                int ind = -1;
                if (item == null && !string.IsNullOrEmpty(name))
                {
                    if ((ind = name.IndexOf('+')) >= 0)
                    {
                        int.TryParse(name.SafeSub(ind + 1), out offset);
                        name = name.SafeSub(0, ind);
                    }
                    // Functions, including the EABI fallback, take precedence over variables of
                    // the same name.
                    if (DAS.FuncMap.Addresses.TryGetValue(name, out funcadd)||
                        DAS.TryRelinkEabi(name, out funcadd))
                    {
                        if (thumb.E == Enum_DAThumb.WORD)
                        {
                            thumb.Operands[i] = string.Format("{0}", funcadd.Address + offset + 1);
                            isfix = true;
                        }
                        else
                        {
                            int val = (int)((funcadd.Address - code.Address - 4) + offset);
                            thumb.Operands[i] = string.Format("#{0}", val);
                            isfix = true;
                        }
                    }
                    else if (DAS.VarsMap.Addresses.TryGetValue(name, out varsadd))
                    {
                        if (thumb.E == Enum_DAThumb.WORD)
                        {
                            thumb.Operands[i] = string.Format("{0}", varsadd.Address + offset);
                            isfix = true;
                        }
                        else
                        {
                            int val = (int)((varsadd.Address - code.Address - 4) + offset);
                            thumb.Operands[i] = string.Format("#{0}", val);
                            isfix = true;
                        }
                    }
                }
            }
            // After any rewrite the instruction text is re-analyzed and DetermineKeepSize runs on
            // the code; codes that were not rewritten skip both.
            if (isfix)
            {
                var coder = new DAMachineCoder();
                thumb.Analyze();
                coder.DetermineKeepSize(code);
            }
        }
        public void Relink(IDAOtherASMData program)
        {
            var DAS = (DASystem)App.DAS;
            program.Relink(DAS);
        }

        /// <summary>
        /// Only top-level codes are inspected; items inside a collection are not checked one by
        /// one. Nothing is logged when every code is finished.
        /// </summary>
        public void Check(DAMachineCodeProgram program)
        {
            List<DAMachineCode> uncomplete = new List<DAMachineCode>();
            foreach (var code in program.Codes)
            {
                if (code.Status != Enum_DAMachineCodeStatus.Finished)
                    uncomplete.Add(code);
            }
            if (uncomplete.Count() > 0)
            {
                App.Log.WriteLine("============ 未通过机器码在程序段 {0}：", program.EntryName);
                foreach (var code in uncomplete)
                {
                    App.Log.WriteLine(code.ToString());
                }
            }
        }

        public void Check(IDAOtherASMData program) 
        {
            program.Check();
        }

        /// <summary>
        /// Writes the image into the stream from position 0, treating startaddress as offset 0.
        /// </summary>
        public void Write(uint startaddress,BinaryWriter bw)
        {
            int n = 0;
            foreach (var prog in locatedprograms.Concat(programs))
            {
                // n is the furthest block end past startaddress. For example, a start of
                // 0x08000000 and a block at 0x08000010 of size 0x20 give at least 0x30 filler
                // bytes.
                n = Math.Max(n, (int)(prog.Address + prog.Size - startaddress));
            }
            foreach (var proi in locatedotherasms.Concat(otherasms))
            {
                n = Math.Max(n, (int)(proi.Address + proi.Size - startaddress));
            }
            bw.BaseStream.Position = 0;
            for (int i = 0; i < n; i++)
            {
                bw.Write((byte)0xff);//确保无效区域指令有效
            }
            foreach (var prog in locatedprograms.Concat(programs))
            {
                // Each block lands at its address minus startaddress (0x10 in the example) and
                // overwrites the filler; gaps between blocks keep 0xFF.
                bw.BaseStream.Position = prog.Address - startaddress;
                prog.Write(bw);
            }
            foreach (var proi in locatedotherasms.Concat(otherasms))
            {
                bw.BaseStream.Position = proi.Address - startaddress;
                proi.Write(bw);
            }
        }
    }
}
