/*
 * Estimates how much program memory the current project uses, in three stages that Get runs in
 * order: it counts lines, steps and pulse tables over the ladder networks, serializes the project
 * into communication data blocks to measure flash segments, and then estimates user RAM from the
 * GCC map file or the BSS end. Check decides whether the compiler outputs Get needs exist, and
 * ErrorMessage is derived from it. The mapper must be opened before the project data is built or
 * before Mapper is read, and it is closed afterwards. Notify is a plain event that InvokeNotify
 * raises for listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio
{
    /// <summary>
    /// 提供程序所用内存计数的实作类。
    /// </summary>
    public class MemoryAccessmentBuilder : Draverio.Common.Programs.Accessments.IMemoryAccessmentBuilder
    {
        /// <summary>
        /// 最大保持的记录步数。
        /// </summary>
        public static int STAYED_STEP_MAX = 25000;

        /// <summary>
        /// 最小保持的记录步数。
        /// </summary>
        public static int STAYED_STEP_ZEROPOINT = 5000;

        /// <summary>
        /// 最大保持的记录行数。
        /// </summary>
        public static int STAYED_LINE_MAX = 12000;

        /// <summary>
        /// 最小保持的记录行数。
        /// </summary>
        public static int STAYED_LINE_ZEROPOINT = 5000;

        /// <summary>
        /// 无法进行内存统计时的错误信息。
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // Check returns a nullable bool: only false yields the message, while true and
                // null both give an empty string.
                switch (this.Check())
                {
                    case false:
                        return Draverio.Common.Properties.Resources.Message_CannotGetMemoryAccessment;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// 获得内存计数。
        /// </summary>
        /// <returns></returns>
        public Draverio.Common.Programs.Accessments.IMemoryAccessment Get()
        {
            // Anything other than true, including null, makes Get return null, so callers must
            // handle a missing result.
            if (this.Check() != true)
                return null;

            Draverio.Common.IProject pro = Draverio.Common.App.MC.Pro;
            Draverio.Core.Programs.Accessments.MemoryAccessment ret = new Draverio.Core.Programs.Accessments.MemoryAccessment();

            //我们该统计的行数和步数如下。
            //对于常规梯形图网络（指令梯形图和步进梯形图），每一行都是它的高。
            int lineCount = 0;
            int stepCount = 0;
            int plsTableCount = 0;
            int flashCapacity = 0;
            int flashUsed = 0;
            int flashUsedByte;

            // Planes count as pulse tables too; stl units flagged as pulse tables are added later.
            plsTableCount += pro.Planes.Count();

            //枚举网络，统计网络的行数；
            foreach(Draverio.Common.Programs.Ladders.ILad lad in pro.Lads)
            {
                for(int ni = 0; ni < lad.Count; ni++)
                {
                    //取出这个东西，顺便统计它的相应信息。
                    Draverio.Common.Programs.Ladders.ILadNet net = lad[ni];

                    //按程序类型统计行数。
                    switch (net.ProgType)
                    {
                        // Line count depends on the network's program type; any type not listed
                        // here adds no lines but still contributes steps below.
                        case Draverio.Common.Programs.Ladders.Enum_ProgramType.Ladder:
                            lineCount += net.Height;
                            break;
                        case Draverio.Common.Programs.Ladders.Enum_ProgramType.IList:
                            lineCount += net.StlNet.Count;
                            break;
                        case Draverio.Common.Programs.Ladders.Enum_ProgramType.FunctionBlock:
                            lineCount += net.FbdNet.Height;
                            break;
                    }

                    //遍历所有的指令。
                    for (int ci = 0; ci < net.StlNet.Count; ci++)
                    {
                        //拿到这一个的指令。
                        Draverio.Common.Programs.STLs.IStlUnit stl = net.StlNet[ci];
                        // Null and Empty units are skipped so they add no steps.
                        if (stl == null || stl.Type.E == Draverio.Common.Programs.STLs.Enum_IStlUnitType.Empty)
                            continue;

                        //累计步数，每条指令至少一步。
                        stepCount += System.Math.Max(1, stl.Count);

                        //如果是脉冲表，还要计数。
                        if (stl.LadUnit?.Ex?.IsPlsTable == true)
                            plsTableCount++;
                    }
                }
            }

            //统计程序、功能块、Modbus和脉冲表的数量。
            ret.RoutineCount = pro.Lads.Count();
            ret.FunctionBlockCount = pro.Fbks.Count();
            ret.ModbusCount = pro.Modbus.Count;
            ret.PulseTableCount = plsTableCount;
            ret.StepCount = stepCount;
            ret.LineCount = lineCount;

            //编译！
            Draverio.Common.Programs.Devices.IDeviceCpu currentCpu = Draverio.Common.App.MC.Pro?.Device?.Cpu;
            // Without a CPU the mapper version falls back to Version_Iap.
            Draverio.Common.Version currentVersion = currentCpu == null ? Draverio.Common.App.Version_Iap : currentCpu.AppVersion;
            // The mappers are opened before CommProjectData is constructed and closed right after
            // it, so the project data is built against this version's map.
            Draverio.Common.App.MC.Cpl.OpenUserMapper();
            Draverio.Common.App.MC.Cpl.OpenMapper(currentVersion);

            // SR3Saver is set on the project before CommProjectData reads it, following whether
            // downloads are saved in SR3 format.
            if (pro.IsDownloadSaveAsSR3Format())
            {
                pro.SR3Saver = new Draverio.Files.SR3.SR3Saver(true);
            }
            else
            {
                pro.SR3Saver = null;
            }
            Draverio.Comm.Datas.CommProjectData cpd = new Draverio.Comm.Datas.CommProjectData(pro);

            Draverio.Common.App.MC.Cpl.CloseMapper();

            //模拟应该分配多少Flash空间。
            uint flashCapacityModifier = 1024 * 128;
            // The out argument overwrites the initial value, so the 128 KiB (131072 bytes) default
            // is applied again when the CPU lacks a FlashCapacity property.
            if (!pro.Device.Cpu.Properties.TryGet<uint>("FlashCapacity", out flashCapacityModifier))
                ret.FlashCapacity = 1024 * 128;
            else
                ret.FlashCapacity = (int)flashCapacityModifier;
            flashCapacity = ret.FlashCapacity;

            //用户算法。
            Draverio.Core.Programs.Accessments.MemoryUsed memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
            flashUsedByte = 0;
            // The same cpd object is switched to each block type in turn, and the length of
            // GetBytes becomes that segment's size; ByteStart is the running offset, so with a
            // 20000-byte binary and a 3000-byte string block the Modbus segment starts at 23000.
            cpd.DataType = cpd.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.UserExecutedBinary);
            memused.Name = Draverio.Common.Properties.Resources.MemoryUsed_UserExecutedBinary;
            memused.ByteStart = flashUsedByte;
            memused.ByteCount = cpd.GetBytes().Count();
            flashUsed += memused.ByteCount;
            flashUsedByte += memused.ByteCount;
            ret.FlashUseds.Add(memused);

            //工程文件字符串
            memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
            cpd.DataType = cpd.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.ProjectHeadStringBlock);
            memused.Name = Draverio.Common.Properties.Resources.MemoryUsed_ProjectFile;
            memused.ByteStart = flashUsedByte;
            memused.ByteCount = cpd.GetBytes().Count();
            flashUsed += memused.ByteCount;
            flashUsedByte += memused.ByteCount;
            ret.FlashUseds.Add(memused);

            //Modbus
            memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
            cpd.DataType = cpd.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.ModbusMapping);
            memused.Name = Draverio.Common.Properties.Resources.MemoryUsed_Modbus;
            memused.ByteStart = flashUsedByte;
            memused.ByteCount = cpd.GetBytes().Count();
            // The Modbus, instance and block segments shrink flashCapacity instead of adding to
            // flashUsed, so the extrapolation below scales only with user code and project
            // strings.
            flashCapacity -= memused.ByteCount;
            flashUsedByte += memused.ByteCount;
            ret.FlashUseds.Add(memused);

            //INSTANCE
            memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
            cpd.DataType = cpd.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.EasyInstance);
            memused.Name = Draverio.Common.Properties.Resources.MemoryUsed_Table;
            memused.ByteStart = flashUsedByte;
            memused.ByteCount = cpd.GetBytes().Count();
            flashCapacity -= memused.ByteCount;
            flashUsedByte += memused.ByteCount;
            ret.FlashUseds.Add(memused);

            //BLOCK
            memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
            cpd.DataType = cpd.GetType(Draverio.Common.Comm.Datas.Enum_ICommProjectDataType.BlockInstance);
            memused.Name = Draverio.Common.Properties.Resources.MemoryUsed_Block;
            memused.ByteStart = flashUsedByte;
            memused.ByteCount = cpd.GetBytes().Count();
            flashCapacity -= memused.ByteCount;
            flashUsedByte += memused.ByteCount;
            ret.FlashUseds.Add(memused);

            //按剩余的Flash空间估算剩余的步数。
            double counts = (double)System.Math.Min(ret.StepCount, STAYED_STEP_ZEROPOINT) / STAYED_STEP_ZEROPOINT;
            double countt = 1 - counts;
            double counta = STAYED_STEP_MAX - ret.StepCount;
            double countb = (double)ret.StepCount * (flashCapacity - flashUsed) / flashUsed;
            counta *= countt;
            countb *= counts;
            ret.StepRemains = (int)(counta + countb);

            //同上，现在处理行数。
            double countd = (double)System.Math.Min(ret.LineCount, STAYED_LINE_ZEROPOINT) / STAYED_LINE_ZEROPOINT;
            double counte = 1 - countd;
            double countf = STAYED_LINE_MAX - ret.LineCount;
            double countg = (double)ret.LineCount * (flashCapacity - flashUsed) / flashUsed;
            countf *= counte;
            countg *= countd;
            ret.LineRemains = (int)(countf + countg);

            //解析出所有的函数功能块调用的函数。
            HashSet<string> calHashSet = new HashSet<string>();
            foreach (Draverio.Common.Programs.FuncBlocks.IFuncBlock fbk in pro.Fbks)
            {
                StringBuilder fbkNameBuilder = new StringBuilder();
                string code = fbk.Code;
                for (int c = 0; c < code.Length; c++)
                {
                    char chara = code[c];
                    if (char.IsLetterOrDigit(chara) || chara == '_')
                    {
                        //数字字母和下划线。
                        fbkNameBuilder.Append(chara);
                    }
                    else
                    {
                        //看看名称，如果不为空则计上。
                        string fbkName = fbkNameBuilder.ToString();
                        if (fbkName.Length > 0)
                        {
                            if (!calHashSet.Contains(fbkName))
                            {
                                calHashSet.Add(fbkName);
                            }
                        }
                        fbkNameBuilder.Clear();
                    }
                }
            }

            //统计梯形图中仍然存在的内存空间。
            Draverio.Common.App.MC.Cpl.OpenUserMapper();
            Draverio.Common.App.MC.Cpl.OpenMapper(currentVersion);
            Draverio.Common.Compile.IGccMapper mapper = Draverio.Common.App.MC.Cpl.Mapper;
            uint reservedForLadder = 0;
            // rtBssCeil is a size (4096 bytes) used as RAM capacity in non-traditional mode, while
            // the _T values are absolute addresses bounding the BSS window, defaulting to
            // 0x2000_0000 up to 0x2002_0000, which is 131072 bytes.
            uint rtBssCeil = 0x1000;
            uint rtBssFloor_T = 0x2000_0000u;
            uint rtBssCeil_T = 0x2002_0000u;
            uint rtBssSize = 0u;

            //寄存器占用空间
            if(!pro.Device.Cpu.Properties.TryGet<uint>("BSS_Min", out rtBssFloor_T))
            {
                // TryGet assigns its out value even when it fails, so the default address is
                // restored explicitly.
                rtBssFloor_T = 0x2000_0000u;
            }
            if (!pro.Device.Cpu.Properties.TryGet<uint>("BSS_Max", out rtBssCeil_T))
            {
                rtBssCeil_T = 0x2002_0000u;
            }

            //传统模式
            if(pro.Device.Cpu.Tranditional)
            {
                uint currentPtr = 0u;
                // In traditional mode the capacity is the whole BSS window between the two bounds.
                rtBssSize = rtBssCeil_T - rtBssFloor_T;

                //使用MAP文件来映射
                if (mapper != null)
                {
                    // reservedForLadder is read here but not used later in this branch.
                    reservedForLadder = mapper.GetAddress("reserved_for_ladder");
                    foreach (System.Collections.Generic.KeyValuePair<string, uint> p in mapper.Allocs)
                    {
                        //获取这个东西的地址
                        string s = p.Key;
                        uint s3 = 0u;
                        // Allocations with no recorded address are skipped.
                        if (!mapper.Addrs.TryGetValue(s, out s3))
                            continue;

                        //看看这个东西是否在rt端，如果在就将这个东西计上。
                        if (calHashSet.Contains(s))
                        {
                            if (s3 >= rtBssFloor_T && s3 < rtBssCeil_T)
                            {
                                // currentPtr keeps the highest offset of any matching start
                                // address inside the window, for example 0x2000_1800 gives 0x1800
                                // = 6144; addresses outside the window are ignored.
                                currentPtr = System.Math.Max(currentPtr, s3 - rtBssFloor_T);
                            }
                        }
                    }

                    // When the mapper is null, no RAM figures are recorded in this branch.
                    ret.UserRamCapacity = (int)rtBssSize;
                    memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
                    memused.Name = "梯形图";
                    memused.ByteStart = 0;
                    memused.ByteCount = (int)currentPtr;
                    ret.UserRamUseds.Add(memused);

                    memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
                    memused.Name = "函数功能块";
                    // The function-block entry has zero length and starts where the ladder entry
                    // ends.
                    memused.ByteStart = (int)currentPtr;
                    memused.ByteCount = 0;
                    ret.UserRamUseds.Add(memused);
                }
            }
            else
            {
                if (mapper != null)
                {
                    //取得保留地址
                    reservedForLadder = mapper.GetAddress("reserved_for_ladder");
                }
                Draverio.Common.App.MC.Cpl.CloseMapper();

                //BSS段的末尾
                uint bssEnd = Draverio.Common.App.DAS.GetBssEnd();

                //计算【梯形图】的占用
                ret.UserRamCapacity = (int)rtBssCeil;
                memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
                memused.Name = "梯形图";
                memused.ByteStart = 0;
                // Ladder RAM runs from the reserved address up to the BSS end: with bssEnd
                // 0x2000_0A00 and reserved 0x2000_0800 it is 0x200 = 512 bytes.
                memused.ByteCount = (int)(bssEnd - reservedForLadder);
                ret.UserRamUseds.Add(memused);

                //计算【函数功能块】的占用
                memused = new Draverio.Core.Programs.Accessments.MemoryUsed();
                memused.Name = "函数功能块";
                memused.ByteStart = (int)(bssEnd - reservedForLadder);
                memused.ByteCount = 0;
                ret.UserRamUseds.Add(memused);
            }

            return ret;
        }

        /// <summary>
        /// 检查是否可以进行内存统计。
        /// </summary>
        /// <returns></returns>
        public bool? Check()
        {
            Draverio.Common.IProject pro = Draverio.Common.App.MC.Pro;
            if (pro == null)
                return false;
            // The map file is looked up in the application directory, and the user binary comes
            // from the project's own path.
            string mapfile = $"{Draverio.Common.App.Path}\\aauser.map";
            if (string.IsNullOrEmpty(pro.UserBinFile) || !System.IO.File.Exists(pro.UserBinFile) || !System.IO.File.Exists(mapfile))
            {
                // Missing outputs give false only when the compiler has no entries and GCC is not
                // running; otherwise the result is null.
                if (Draverio.Common.App.MC.Cpl.Count == 0 && !pro.IsGccWorking)
                    return false;
                return null;
            }
            return true;
        }

        /// <summary>
        /// 通知方法。
        /// </summary>
        public void InvokeNotify()
        {
            // With no subscribers the null-conditional call does nothing.
            this.Notify?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// 通知事件。
        /// </summary>
        public event System.EventHandler Notify;
    }
}
