/*
 * Compiles interrupt-shell ladder units into code and can read that code back from a binary image.
 * The output methods (WriteFile, GetMachinePrograms, GetMachinePrograms_OtherASM) walk the Tasks
 * list. For each ATCH unit, and for each Call item of an HSCS unit, they build a one-net Lad
 * holding an LD contact followed by a CALLP unit. Each Lad is compiled through a DALad that writes
 * to one StreamWriter. The two GetMachinePrograms methods exclude each other through
 * exectx.OtherASM: each returns an empty list in the case the other handles. DisasmFromBinary
 * works on the DATasks list instead. It decodes the code at each task's entry address as RISC-V 32
 * or Thumb, emulates it, and writes the call target and argument texts found back into the task's
 * unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.Collection;

using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Disassemblies;

using Draverio.Core.Programs.Ladders.LadExs.HSCSs;

using System.IO;
using System.Diagnostics;
using Draverio.Common;
using Draverio.Core.DirectlyAsse.Machines;
using Draverio.Core.DirectlyAsse.RISCV32.Disassemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Amulates;

namespace Draverio.Core.DirectlyAsse.ItrShells
{
    /// <summary>
    /// 程序大外壳系统
    /// 
    /// 这样称呼这个玩意类是没错的，
    /// 因为它是最大一层的引擎系统，
    /// 然后现在这个引擎已经不环绕在里面什么也没有的引擎上了，
    /// 而是环绕在一套填装了物品的引擎上
    /// 
    /// 针对 ABLJMP
    /// 
    /// </summary>
    public class ItrProgramShellSystem
    {

        #region Element

        /// <summary>
        /// Only units whose Type.E is ATCH or HSCS produce output; the three output loops skip
        /// every other entry in this list.
        /// </summary>
        private List<ItrProgramShellTask> tasks;
        /// <summary>
        /// 反汇编链表
        /// </summary>
        private List<ItrProgramShellDisasmTask> datasks;

        #endregion

        #region Constructor

        /// <summary>
        /// 构建
        /// </summary>
        public ItrProgramShellSystem()
        {
            // Both lists start empty and are filled by callers through Tasks and DATasks, which
            // return these same instances.
            tasks = new List<ItrProgramShellTask>();
            datasks = new List<ItrProgramShellDisasmTask>();
        }

        #endregion

        #region Property

        /// <summary>
        /// Returns the live list rather than a copy, so entries added here are seen by the next
        /// output call.
        /// </summary>
        public IList<ItrProgramShellTask> Tasks
        { get { return tasks; } }
        /// <summary>
        /// 反汇编链表
        /// </summary>
        public IList<ItrProgramShellDisasmTask> DATasks
        { get { return datasks; } }

        #endregion

        #region Method

        /// <summary>
        /// 构建 ATCH
        /// </summary>
        /// <returns></returns>
        protected Lad BuildATCH(ILadUnit unit)
        {
            // The 'as' cast gives null when Pro is not a Project, and that value is passed
            // straight to the Lad constructor.
            var pro = Common.App.MC.Pro as Project;

            // The generated Lad's name comes from the final C type's CallName, unless the unit's
            // type implements ILadUnitTypeCallOrAtch, in which case its AtchEntry is used.
            string astr = unit.Type.CTypeFinal.CallName;
            if (unit.Type is ILadUnitTypeCallOrAtch)
                astr = ((ILadUnitTypeCallOrAtch)unit.Type).AtchEntry;

            Lad lad = new Lad(pro, false);
            LadNet net = new LadNet(lad);

            // Nets is cleared before the new net is added, so this net with ID 0 is the only one
            // in the Lad.
            net.ID = 0;

            lad.Name = astr;
            lad.CName = astr;
            lad.Nets.Clear();
            lad.Nets.Add(net);

            // The net is 8 columns by 1 row: the LD contact sits at column 0 and the CALLP
            // directly after it, at column snd.Width.
            net.Width = 8;
            net.Height = 1;

            // The CALLP is preceded by an LD contact on operand "M8151"; BuildHSCS uses the same
            // contact.
            ILadUnit snd = LadUnit.Create(net, LadUnitType.Get(Enum_ILadUnitType.LD));
            snd.X = 0;
            snd.Y = 0;
            snd[0].Text = "M8151";
            net.Set(snd);//

            // The CALLP's first operand takes the source unit's first operand text. GetReal then
            // resolves a concrete type for that name, and the 'as' cast gives null if the result
            // is not a LadUnitType.
            ILadUnit _unit = LadUnit.Create(net, LadUnitType.Get(Enum_ILadUnitType.CALLP));
            _unit.X = snd.X + snd.Width;
            _unit.Y = 0;
            _unit[0].Text = unit[0].Text;
            _unit.Type = _unit.Type.GetReal(_unit[0].Text) as LadUnitType;

            // AtchEntry is copied from the source type only when the resolved type has none, so an
            // entry that is already set is kept.
            ILadUnitTypeCallOrAtch pu_css = unit.Type as ILadUnitTypeCallOrAtch;
            ILadUnitTypeCallOrAtch su_css = _unit.Type as ILadUnitTypeCallOrAtch;
            if (pu_css != null && su_css != null && string.IsNullOrEmpty(su_css.AtchEntry))
            {
                su_css.AtchEntry = pu_css.AtchEntry;
            }

            // When the resolved call type knows the Lad it calls, the final C type's CallName is
            // set to that Lad's CName. The direct cast throws InvalidCastException if CTypeFinal
            // is not a LadUnitCType.
            if (_unit.Type is ILadUnitTypeCallOrAtch)
            {
                ILadUnitTypeCallOrAtch csttype = (ILadUnitTypeCallOrAtch)_unit.Type;
                if (csttype.Called != null)
                {
                    ((LadUnitCType)(csttype).CTypeFinal).CallName = csttype.Called.CName;
                }
            }

            // Operands shift down by one: source index 2 goes to CALLP index 1, 3 goes to 2, and
            // so on. Source index 1 is never copied. For example, with a source Count of 5 and a
            // CALLP Count of 3, indices 2 and 3 are copied, then index 4 maps to 3, which is at
            // least 3, so the loop stops.
            for (int index = 2; index < unit.Count; index++)
            {
                if (index - 1 >= _unit.Count)
                    break;
                _unit[index - 1].Text = unit[index].Text;
            }

            // The unit is placed in the net only after all its operand texts are filled in.
            net.Set(_unit);

            return lad;
        }

        /// <summary>
        /// 构建 HSCS
        /// </summary>
        /// <returns></returns>
        protected Lad BuildHSCS(HSCSItem item)
        {
            // An item with no Call gives null. Callers put the result in a using statement, which
            // accepts null, and test for null before compiling.
            if (item.Call == null)
                return null;

            // Both Name and CName come from ToCName applied to this item, while the CALLP target
            // below comes from item.Call.Name.
            string astr = item.Call.ToCName(item);

            Lad lad = new Lad(Common.App.MC.Pro as Project, false);
            LadNet net = new LadNet(lad);

            net.ID = 0;

            lad.Name = astr;
            lad.CName = astr;
            lad.Nets.Clear();
            lad.Nets.Add(net);

            net.Width = 8;
            net.Height = 1;

            ILadUnit snd = LadUnit.Create(net, LadUnitType.Get(Enum_ILadUnitType.LD));
            snd.X = 0;
            snd.Y = 0;
            snd[0].Text = "M8151";
            net.Set(snd);//

            ILadUnit _unit = LadUnit.Create(net, LadUnitType.Get(Enum_ILadUnitType.CALLP));
            _unit.X = snd.X + snd.Width;
            _unit.Y = 0;
            _unit[0].Text = item.Call.Name;
            _unit.Type = _unit.Type.GetReal(_unit[0].Text) as LadUnitType;

            if (_unit.Type is ILadUnitTypeCallOrAtch)
            {
                ILadUnitTypeCallOrAtch csttype = (ILadUnitTypeCallOrAtch)_unit.Type;
                if (csttype.Called != null)
                {
                    ((LadUnitCType)(csttype).CTypeFinal).CallName = csttype.Called.CName;
                }
            }


            // Arguments are matched by LadArg, not by position. For each item argument, the first
            // CALLP operand from index 1 whose type maps to the same LadArg takes the value's
            // text. An argument with no matching operand is dropped.
            foreach (var arg in item.Args)
            {
                var val = arg.Val;

                for (int index = 1; index < _unit.Count; index++)
                {
                    var u = _unit[index];
                    if (u != null && u.Type is ILadValTypeToLadArg && ((ILadValTypeToLadArg)u.Type).Arg == arg.LadArg)
                    {
                        u.Text = val.Text;
                        break;
                    }
                }

            }

            net.Set(_unit);

            return lad;
        }


        /// <summary>
        /// 写进文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="exectx"></param>
        public void WriteFile(string filename, DALadExeContext exectx)
        {
            // This is a direct cast, so it throws InvalidCastException if DAS is another type; its
            // SAttrs supply the header lines.
            var das = (DASystem)Common.App.DAS;

            var fdi = System.IO.Path.GetDirectoryName(filename);
            if (!System.IO.Directory.Exists(fdi)) { System.IO.Directory.CreateDirectory(fdi); }

            StreamWriter sw = null;
            try
            {
                // The append flag is false, so an existing file is overwritten rather than
                // extended.
                sw = new StreamWriter(filename, false);

                var device = Common.App.MC.Pro.Device;

                #region Target Header

                // ".syntax unified" is written both before and after the SAttrs lines, followed by
                // a .file directive naming the full output path.
                sw.WriteLine(".syntax unified");
                foreach (var sattr in das.SAttrs)
                    sw.WriteLine(sattr);
                sw.WriteLine(".syntax unified");
                sw.WriteLine(".file   \"{0}\"", filename);

                #endregion

                #region 添加 .global 块

                // One .global line is written for each EABI name in exectx.UsedEabis, all before
                // any generated program code.
                foreach (string eabi in exectx.UsedEabis)
                {
                    sw.WriteLine(".global {0}", eabi);
                }

                #endregion

                // Each task goes through the same steps as in the other two output methods. ArgCtx
                // is built from the Lad before NoEN is set, Build runs before ExeCtx is assigned,
                // and ToCFinal writes last. Every DALad gets the result of exectx.Clone() rather
                // than exectx itself.
                foreach (var task in tasks)
                {
                    var unit = task.Unit;

                    // The two branches test different values of the same Type.E, so at most one of
                    // them runs for a task.
                    if (unit.Type.E == Enum_ILadUnitType.ATCH)
                    {
                        // The using block disposes the synthesized Lad once ToCFinal has written
                        // its code to sw.
                        using (var lad = BuildATCH(unit))
                        {
                            var dalad = new DALad(lad);
                            dalad.ArgCtx = new DALadArgContext();
                            dalad.ArgCtx.Build(lad);
                            dalad.ArgCtx.NoEN = true;

                            dalad.Build();
                            dalad.ExeCtx = exectx.Clone();
                            dalad.ToCFinal(filename, sw, false, false);
                        }
                    }

                    if (unit.Type.E == Enum_ILadUnitType.HSCS)
                    {
                        if (unit.Ex is HSCS)
                        {

                            // Each HSCS item whose operation is Call becomes its own Lad and code
                            // block, in item order; items with any other operation, or with no
                            // operation, produce nothing.
                            foreach (var item in ((HSCS)unit.Ex).Items)
                            {
                                var op = item.Operation;
                                if (op != null && op.E == Enum_HSCSOperation.Call)
                                {
                                    using (var lad = BuildHSCS(item))
                                    {
                                        if (lad != null)
                                        {
                                            var dalad = new DALad(lad);
                                            dalad.ArgCtx = new DALadArgContext();
                                            dalad.ArgCtx.Build(lad);
                                            dalad.ArgCtx.NoEN = true;

                                            dalad.Build();
                                            dalad.ExeCtx = exectx.Clone();
                                            dalad.ToCFinal(filename, sw, false, false);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and then passed on to the caller. The assembly file may be
                // left half written.
                Common.App.Log.WriteDate(e.Message);
                Common.App.Log.WriteDate(e.StackTrace);
                throw;
            }
            finally { if (sw != null)sw.Close(); }
        }

        /// <summary>
        /// 获取 机器程序 集合
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="exectx"></param>
        /// <returns></returns>
        public IList<DAMachineCodeProgram> GetMachinePrograms(string filename, DALadExeContext exectx)
        {
            // When OtherASM is set, this method returns an empty list and
            // GetMachinePrograms_OtherASM does the work instead.
            if (exectx.OtherASM != null)
                return new List<DAMachineCodeProgram>();

            StreamWriter sw = null;
            try
            {
                //先获取文件路径
                var fdi = System.IO.Path.GetDirectoryName(filename);
                //看文件夹是否存在
                if (!System.IO.Directory.Exists(fdi)) { System.IO.Directory.CreateDirectory(fdi); }

                // The directory is created before the file is opened.
                sw = new StreamWriter(filename, false);

                // Programs are added in task order, and within an HSCS unit in item order, one for
                // each compiled Lad.
                List<DAMachineCodeProgram> progs = new List<DAMachineCodeProgram>();


                var dae = new DAMachineCoder();

                var das = (DASystem)Common.App.DAS;

                var device = Common.App.MC.Pro.Device;

                foreach (var task in tasks)
                {
                    var unit = task.Unit;

                    if (unit.Type.E == Enum_ILadUnitType.ATCH)
                    {
                        using (var lad = BuildATCH(unit))
                        {
                            var dalad = new DALad(lad);
                            dalad.ArgCtx = new DALadArgContext();
                            dalad.ArgCtx.Build(lad);
                            dalad.ArgCtx.NoEN = true;

                            dalad.Build();
                            dalad.ExeCtx = exectx.Clone();
                            dalad.ToCFinal(filename, sw, false, false);
                            // MachineProgram is read only after ToCFinal has run for this DALad.
                            progs.Add(dalad.MachineProgram);
                        }
                    }

                    if (unit.Type.E == Enum_ILadUnitType.HSCS)
                    {
                        if (unit.Ex is HSCS)
                        {

                            foreach (var item in ((HSCS)unit.Ex).Items)
                            {
                                var op = item.Operation;
                                if (op != null && op.E == Enum_HSCSOperation.Call)
                                {
                                    using (var lad = BuildHSCS(item))
                                    {
                                        if (lad != null)
                                        {
                                            var dalad = new DALad(lad);
                                            dalad.ArgCtx = new DALadArgContext();
                                            dalad.ArgCtx.Build(lad);
                                            dalad.ArgCtx.NoEN = true;

                                            dalad.Build();
                                            dalad.ExeCtx = exectx.Clone();
                                            dalad.ToCFinal(filename, sw, false, false);
                                            progs.Add(dalad.MachineProgram);

                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                return progs;
            }
            catch (Exception e)
            {
                Common.App.Log.WriteDate(e.Message);
                Common.App.Log.WriteDate(e.StackTrace);
                // Unlike WriteFile, errors are not passed on: they are logged and an empty list is
                // returned. Any programs already collected are discarded, and the file may be left
                // partly written.
                return new List<DAMachineCodeProgram>();
            }
            finally { if (sw != null)sw.Close(); }
        }

        /// <summary>
        /// 获取 注入代码 集合
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="exectx"></param>
        /// <returns></returns>
        public IList<IDAOtherASMData> GetMachinePrograms_OtherASM(string filename,DALadExeContext exectx)
        {
            // This is the reverse of the guard in GetMachinePrograms: without OtherASM there is
            // nothing to collect here.
            if (exectx.OtherASM == null)
                return new List<IDAOtherASMData>();

            StreamWriter sw = null;
            try
            {
                // This method creates no directory, so a missing folder makes the StreamWriter
                // constructor throw. The catch below then turns that into an empty list.
                sw = new StreamWriter(filename, false);

                List<IDAOtherASMData> progs = new List<IDAOtherASMData>();

                foreach (var task in tasks)
                {
                    var unit = task.Unit;

                    if (unit.Type.E == Enum_ILadUnitType.ATCH)
                    {
                        using (var lad = BuildATCH(unit))
                        {
                            var dalad = new DALad(lad);
                            dalad.ArgCtx = new DALadArgContext();
                            dalad.ArgCtx.Build(lad);
                            dalad.ArgCtx.NoEN = true;

                            dalad.Build();
                            dalad.ExeCtx = exectx.Clone();
                            dalad.ToCFinal(filename, sw, false, false);

                            // Only a non-null OtherASM_Exec is kept, so the result can be shorter
                            // than the number of Lads compiled.
                            if (dalad.OtherASM_Exec != null)
                                progs.Add(dalad.OtherASM_Exec);
                        }
                    }

                    if (unit.Type.E == Enum_ILadUnitType.HSCS)
                    {
                        if (unit.Ex is HSCS)
                        {
                            foreach (var item in ((HSCS)unit.Ex).Items)
                            {
                                var op = item.Operation;
                                if (op != null && op.E == Enum_HSCSOperation.Call)
                                {
                                    using (var lad = BuildHSCS(item))
                                    {
                                        if (lad != null)
                                        {
                                            var dalad = new DALad(lad);
                                            dalad.ArgCtx = new DALadArgContext();
                                            dalad.ArgCtx.Build(lad);
                                            dalad.ArgCtx.NoEN = true;

                                            dalad.Build();
                                            dalad.ExeCtx = exectx.Clone();
                                            dalad.ToCFinal(filename, sw, false, false);

                                            if (dalad.OtherASM_Exec != null)
                                                progs.Add(dalad.OtherASM_Exec);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                return progs;
            }
            catch (Exception e)
            {
                Common.App.Log.WriteDate(e.Message);
                Common.App.Log.WriteDate(e.StackTrace);
                return new List<IDAOtherASMData>();
            }
            finally { if (sw != null)sw.Close(); }
        }

        /// <summary>
        /// 重构函数
        /// 
        /// 从 二进制字节段 中进行反汇编
        /// </summary>
        public void DisasmFromBinary(System.IO.Stream s)
        {
            // Both are direct casts. DADS supplies the load address of the image, and DAS supplies
            // the compiled Lads and the GP address.
            var das = (DASystem)Common.App.DAS;
            var dads = (DADSystem)Common.App.DADS;

            // The reader is never disposed, so the caller's stream stays open after this method
            // returns.
            BinaryReader br = new BinaryReader(s);
            // The first value is replaced at once by dads.StartAddress_ForItrProg. Byte 0 of the
            // stream corresponds to that address.
            UInt32 baseAddress = 0x08060000;
            baseAddress = dads.StartAddress_ForItrProg;

            //遍历每一个
            foreach (var task in DATasks)
            {
                //获得在区间之内
                if (task.EntryAddress >= baseAddress && task.EntryAddress < baseAddress + s.Length)
                {

                    //参数
                    var unit = task.Unit;
                    //输出
                    List<DADAmulateAction> acts = new List<DADAmulateAction>();
                    //创建一个 入口
                    DADEntry entry = null;


                    // The architecture is chosen from the CPU's "AssemblySource" property. If any
                    // link in the null-conditional chain is missing, or the value does not end in
                    // "RISCV32" (compared ignoring case), the Thumb path is used.
                    bool ifRISCV32 = false;
                    string cpucode = null;
                    if (Common.App.MC?.Pro?.Device?.Cpu?.Properties?.TryGet("AssemblySource", out cpucode) == true)
                    {
                        if (cpucode.EndsWith("RISCV32", StringComparison.CurrentCultureIgnoreCase))
                            ifRISCV32 = true;
                    }


                    if (ifRISCV32)
                    {
                        //INIT
                        DADRV32Entry _entry = new DADRV32Entry("AtchShell", task.EntryAddress);
                        // The RISC-V emulator is given its GP from das.ExeCtx.GP_Address before it
                        // runs. It is wrapped in DADAmulate_FromOtherASM, which does the emulation
                        // below.
                        DARV32Amulate _amu = new DARV32Amulate();
                        DADAmulate_FromOtherASM _amu_oasm = new DADAmulate_FromOtherASM(_amu);
                       _amu.SetGP(das.ExeCtx.GP_Address);

                        //SEEK => READ
                        s.Position = task.EntryAddress - baseAddress;
                        // The stream offset is the entry address minus the base; for example, an
                        // entry at base plus 0x40 reads from position 0x40.
                        _entry.DisasmFromBinary(br);

                        //GET Bytes
                        _entry.RawData = new byte[_entry.Size]; ;
                        // The position is reset because decoding moved the stream forward; Size
                        // bytes from the entry are then copied into RawData.
                        s.Position = task.EntryAddress - baseAddress;
                        s.Read(_entry.RawData, 0, _entry.RawData.Length);

                        //RST_ENTRY
                        entry = _entry.ToDADEntry();

                        //AMULATE
                        acts = _amu_oasm.Amulate(entry, 1, _entry.Insts.Count);
                    }
                    else
                    {
                        //指令
                        var thums = new List<DADThumb>();

                        // sum holds the address of each decoded instruction, advancing by the size
                        // it occupies.
                        UInt32 sum = task.EntryAddress;
                        //寻址到指定 Lad 的位置
                        s.Position = task.EntryAddress - baseAddress;
                        bool first = true;//第一句不会是 pop
                        while (s.Position < s.Length)
                        {
                            try
                            {
                                //读取指令
                                DADThumb thum = DADThumb.Load(br);
                                // The address is assigned before NormalizeJump, and sum is
                                // advanced only after it.
                                thum.Address = sum;
                                thum.NormalizeJump();
                                sum += thum.OccupiedSize;

                                // After the first instruction, a PUSH or STMDB whose first operand
                                // contains "lr" ends the scan. The first instruction is exempt, so
                                // the function's own prologue is kept.
                                if (first == false)
                                {
                                    //碰到 PUSH {lr} 则退出
                                    if (thum.E == Enum_DAThumb.PUSH && thum.Operands.Count() > 0 && thum.Operands[0].Contains("lr"))
                                        break;
                                    //碰到 STMDB ... {lr} 则退出
                                    if (thum.E == Enum_DAThumb.STMDB && thum.Operands.Count() > 0 && thum.Operands[0].Contains("lr"))
                                        break;
                                }

                                // NOPs are left out of the instruction list but still counted in
                                // the entry size, since that size comes from the stream position.
                                if (thum.E != Enum_DAThumb.NOP)
                                    thums.Add(thum);

                                first = false;
                            }
                            catch (System.IO.EndOfStreamException)
                            {
                                // A truncated instruction at the end of the image ends the scan
                                // like a normal stop.
                                break;
                            }
                        }

                        //创建一个 入口
                        entry = new DADEntry("AtchShell", task.EntryAddress, (UInt32)(s.Position - (task.EntryAddress - baseAddress)));
                        foreach (var thum in thums)
                        {
                            entry.Thumbs.Add(thum);
                        }

                        //重设指针到 入口 位置
                        s.Position = task.EntryAddress - baseAddress;
                        //初始化 原始数据
                        entry.RawData = new byte[entry.Size];
                        //进行读取
                        s.Read(entry.RawData, 0, entry.RawData.Length);

                        //进行模拟
                        var amu = new DADAmulate();
                        // Scans backward from the last instruction to the last POP and emulates
                        // from index 1 to the one before it. For example, with [PUSH, A, B, POP,
                        // C], count goes from 4 to 3, and Amulate runs over indices 1 to 2.
                        int count = entry.Thumbs.Count() - 1;//页末
                                                             //从尾部逆推 pop
                        for (; entry.Thumbs[count].E != Enum_DAThumb.POP; count--) ;
                        //查看所有运算过程
                        acts = amu.Amulate(entry, 1, count - 1);
                    }


                    // Save actions carry the stored value and address; call actions are paired
                    // with their names by index in css.
                    var saves = acts.Where(_action => _action.E == Enum_DADAmulateAction.Save).ToList();
                    acts.Where(_action => _action.E == Enum_DADAmulateAction.Load).ToList();
                    var calls = acts.Where(_action => _action.E == Enum_DADAmulateAction.Call).ToList();
                    var css = calls.Select(_action => _action.CallName).ToList();
                    // Only calls whose name starts with "Call_" are resolved; the others leave the
                    // unit unchanged.
                    for (int I = 0; I < calls.Count(); I++)
                    {
                        var call = calls[I];
                        var cs = css[I];
                        if (cs.StartsWith("Call_"))
                        {
                            ILad lad = null;
                            // Linear search for the first project Lad whose CName equals the call
                            // name, compared ordinally and case-sensitively.
                            foreach (ILad iter in Common.App.MC.Pro.Lads)
                            {
                                if (iter.CName.Equals(cs))
                                    lad = iter;
                                if (lad != null) break;
                            }

                            if (lad != null)
                            {
                                // The compiled form of the matched Lad supplies ArgCtx, which maps
                                // memory addresses to that Lad's argument names.
                                var dal = das.GetOrCreate((Lad)lad);
                                //进行替代
                                unit[0].Text = lad.Name;
                                unit.Rebuild();


                                foreach (var _call in saves)
                                {
                                    // For each save, Items[0] is treated as the stored value and
                                    // Items[1] as the address it was stored to.
                                    var na = _call.Items[0];
                                    var va = _call.Items[1];

                                    // On RISC-V, MemoryOccupied is subtracted before the symbol
                                    // lookup and added back after it, so va is left as it was. For
                                    // example, 0x120 with 0x20 occupied is looked up as 0x100 and
                                    // then set back to 0x120.
                                    if (ifRISCV32)
                                    {
                                        //修正地址
                                        va.Binary = (uint)(va.Binary - dal.ArgCtx.MemoryOccupied);
                                    }
                                    var result = DALadDisasmUnit.GetCalledAddressSymbol(va, dal.ArgCtx, dal.ArgCtx.MemoryOccupied);
                                    if (ifRISCV32)
                                    {
                                        //恢复
                                        va.Binary = (uint)(va.Binary + dal.ArgCtx.MemoryOccupied);
                                    }

                                    // If no symbol is found and the first item is a memory load,
                                    // the roles are swapped: Items[1] becomes the value and the
                                    // address is taken from inside Items[0]. inva then selects an
                                    // address symbol rather than a value symbol for the operand
                                    // text.
                                    bool inva = false;
                                    //地址值类型是不对的，如果是对的
                                    if (string.IsNullOrEmpty(result) && na.E == Enum_DADAmulateValue.MemoryLoad)
                                    {
                                        na = _call.Items[1];//调换
                                        va = _call.Items[0].Items[0];

                                        result = DALadDisasmUnit.GetCalledAddressSymbol(va, dal.ArgCtx, dal.ArgCtx.MemoryOccupied);
                                        inva = true;//标记已经调换过值了
                                    }

                                    // Operands are checked from index 2. The first one whose
                                    // argument name equals the resolved symbol takes the text; a
                                    // null symbol matches none.
                                    for (int index = 2; index < unit.Count; index++)
                                    {
                                        var ct = unit[index];
                                        var ctt = ct.Type as ILadValTypeToLadArg;
                                        if (ctt?.Arg != null && (ctt.Arg).Name.Equals(result))
                                        {
                                            string str =
                                                inva ?
                                                DALadDisasmUnit.GetAddressSymbol(0, na, entry, unit.Parent as LadNet)
                                                :
                                                DALadDisasmUnit.GetValueSymbol(0, na, entry, unit.Parent as LadNet, ctt.Dat.E, false);
                                            ct.Text = str;
                                            break;
                                        }
                                    }
                                }


                            }


                        }
                    }
                }
            }

        }

        #endregion

    }

    /// <summary>
    /// Value type holding the ladder unit to expand; reading an element from Tasks gives a copy, so
    /// setting Unit on it does not change the stored entry.
    /// </summary>
    public struct ItrProgramShellTask
    {
        public ILadUnit Unit
        { get; set; }
    }
}
