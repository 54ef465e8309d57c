/*
 * Builds a memory report for the current project, taken from Common.App.MC.Pro. It counts
 * routines, lines, STL steps and pulse tables, then measures flash sections by serialising the
 * project through CommProjectData. From those sizes it estimates how many more steps and lines
 * will fit. It then splits RAM between firmware, ladder and function blocks using compiler mapper
 * addresses and Common.App.DAS queries. Get returns null unless Check returns true, and it
 * switches the shared compiler mapper between the user mapper and the CPU-version mapper in a set
 * order.
 */
using Draverio.Comm.Datas;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files.SR3;
using Draverio.Common.Programs.Accessments;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Accessments;
using Draverio.Files.SR3;
using System;
using System.IO;
using System.Linq;

namespace Draverio
{
    public class MemoryAccessmentBuilder : IMemoryAccessmentBuilder
    {
        /// <summary>
        /// The MAX values are the remaining-capacity figures used for small programs, and the
        /// ZEROPOINT values are the counts at which the estimate fully switches to the proportional
        /// flash estimate.
        /// </summary>
        public static int STAYED_STEP_MAX = 25000;
        public static int STAYED_STEP_ZEROPOINT = 5000;
        public static int STAYED_LINE_MAX = 12000;
        public static int STAYED_LINE_ZEROPOINT = 5000;

        public event EventHandler Notify;

        public string ErrorMessage
        {
            get
            {
                // Only a definite false gives a message; a null (undetermined) result from Check
                // yields an empty string, just like true.
                if (this.Check() == false)
                    return Common.Properties.Resources.Message_CannotGetMemoryAccessment;
                return string.Empty;
            }
        }

        public IMemoryAccessment Get()
        {
            if (this.Check() != true)
                return null;

            var project = Common.App.MC.Pro;
            var accessment = new MemoryAccessment();

            int linecount = 0;
            int stepcount = 0;
            int pulsecount = 0;
            int usedflashsize = 0;
            int flashsize = 0;

            // Pulse tables start from the number of planes and are then increased by each STL unit
            // flagged as a pulse table.
            pulsecount += project.Planes.Count();
            foreach (var lad in project.Lads)
            {
                for (int i = 0; i < lad.Count; i++)
                {
                    var net = lad[i];
                    // Ladder and FBD networks contribute their height, and STL networks contribute
                    // their unit count; any other program type adds no lines.
                    switch (net.ProgType)
                    {
                        case Common.Programs.Ladders.Enum_ProgramType.Ladder:
                            linecount += net.Height;
                            break;
                        case Common.Programs.Ladders.Enum_ProgramType.Stl:
                            linecount += net.StlNet.Count;
                            break;
                        case Common.Programs.Ladders.Enum_ProgramType.Fbd:
                            linecount += net.FbdNet.Height;
                            break;
                    }
                    var stls = net.StlNet;
                    for (int j = 0; j < stls.Count; j++)
                    {
                        var stl = stls[j];
                        // Null units and NULL-type units are skipped; every other unit adds at
                        // least one step, even when its Count is 0.
                        if (stl == null || stl.Type.E == Enum_IStlUnitType.NULL)
                            continue;
                        stepcount += System.Math.Max(1, stl.Count);
                        if (stl?.LadUnit?.Ex?.IsPlsTable == true)
                        {
                            pulsecount++;
                        }
                    }
                }
            }
            accessment.RoutineCount = project.Lads.Count();
            accessment.FunctionBlockCount = project.Fbks.Count();
            accessment.ModbusCount = project.Modbus.Count;
            accessment.PulseTableCount = pulsecount;
            accessment.StepCount = stepcount;
            accessment.LineCount = linecount;

            var cpu = Common.App.MC.Pro?.Device?.Cpu;
            // With no CPU, the mapper is opened for Common.App.Version_Iap instead of the device's
            // app version.
            Common.Version cputargetappver = cpu == null ? Common.App.Version_Iap : cpu.AppVersion;
            //执行一遍编译和下载，得到文件
            Common.App.MC.Cpl.OpenUserMapper();
            Common.App.MC.Cpl.OpenMapper(cputargetappver);
            // The SR3 saver is set on the project before CommProjectData is created from it.
            if (project.IsDownloadSaveAsSR3Format() == true)
                project.SR3Saver = new SR3Saver(true);
            else project.SR3Saver = null;
            var projectCommData = new CommProjectData(project);
            Common.App.MC.Cpl.CloseMapper();

            //计算FLASH大小
            uint targetFlashCapacity;
            // Falls back to 131072 bytes when there is no CPU or it lacks a FlashCapacity
            // property.
            if (cpu == null || !cpu.Properties.TryGet<uint>("FlashCapacity", out targetFlashCapacity))
                accessment.FlashCapacity = 131072;
            else
                accessment.FlashCapacity = (int)targetFlashCapacity;

            flashsize = accessment.FlashCapacity;
            MemoryUsed memoryused = new MemoryUsed();
            // idx is a running byte offset, so the sections are laid end to end; for example, a
            // user binary of 8000 bytes and a project file of 3000 bytes give ByteStart values of
            // 0 and 8000.
            int idx = 0;
            //USER文件大小
            projectCommData.DataType = projectCommData.GetType(Enum_ICommProjectDataType.UserExecutedBinary);
            memoryused.Name = Common.Properties.Resources.MemoryUsed_UserExecutedBinary;
            memoryused.ByteStart = idx;
            memoryused.ByteCount = projectCommData.GetBytes().Count();
            usedflashsize += memoryused.ByteCount;
            idx += memoryused.ByteCount;
            accessment.FlashUseds.Add(memoryused);

            //GP文件大小
            memoryused = new MemoryUsed();
            projectCommData.DataType = projectCommData.GetType(Enum_ICommProjectDataType.ProjectFile);
            memoryused.Name = Common.Properties.Resources.MemoryUsed_ProjectFile;
            memoryused.ByteStart = idx;
            memoryused.ByteCount = projectCommData.GetBytes().Count();
            usedflashsize += memoryused.ByteCount;
            idx += memoryused.ByteCount;
            accessment.FlashUseds.Add(memoryused);

            //MDB文件大小
            memoryused = new MemoryUsed();
            projectCommData.DataType = projectCommData.GetType(Enum_ICommProjectDataType.Modbus);
            memoryused.Name = Common.Properties.Resources.MemoryUsed_Modbus;
            memoryused.ByteStart = idx;
            memoryused.ByteCount = projectCommData.GetBytes().Count();
            // The user binary and project file count as used flash, while the Modbus, table and
            // block sections are instead taken off the capacity, leaving flashsize as the room
            // shared by program data.
            flashsize -= memoryused.ByteCount;
            idx += memoryused.ByteCount;
            accessment.FlashUseds.Add(memoryused);

            //CMT文件大小
            memoryused = new MemoryUsed();
            projectCommData.DataType = projectCommData.GetType(Enum_ICommProjectDataType.Table);
            memoryused.Name = Common.Properties.Resources.MemoryUsed_Table;
            memoryused.ByteStart = idx;
            memoryused.ByteCount = projectCommData.GetBytes().Count();
            flashsize -= memoryused.ByteCount;
            idx += memoryused.ByteCount;
            accessment.FlashUseds.Add(memoryused);

            //CMB文件大小
            memoryused = new MemoryUsed();
            projectCommData.DataType = projectCommData.GetType(Enum_ICommProjectDataType.Block);
            memoryused.Name = Common.Properties.Resources.MemoryUsed_Block;
            memoryused.ByteStart = idx;
            memoryused.ByteCount = projectCommData.GetBytes().Count();
            flashsize -= memoryused.ByteCount;
            idx += memoryused.ByteCount;
            accessment.FlashUseds.Add(memoryused);

            //FLASH剩余空间
            double steppercent = (double)Math.Min(accessment.StepCount, MemoryAccessmentBuilder.STAYED_STEP_ZEROPOINT) / MemoryAccessmentBuilder.STAYED_STEP_ZEROPOINT;
            double stepremain0 = 1.0 - steppercent;
            double stepremain = MemoryAccessmentBuilder.STAYED_STEP_MAX - accessment.StepCount;
            double stepremain2 = (double)accessment.StepCount * (flashsize - usedflashsize) / usedflashsize;
            stepremain *= stepremain0;
            stepremain2 *= steppercent;
            accessment.StepRemains = (int)(stepremain + stepremain2);

            // Same blend for lines; for example, 2500 lines give a weight of 0.5, so half of
            // 12000−2500 plus half of the proportional line estimate.
            double linepercent = (double)Math.Min(accessment.LineCount, MemoryAccessmentBuilder.STAYED_LINE_ZEROPOINT) / MemoryAccessmentBuilder.STAYED_LINE_ZEROPOINT;
            double lineremain0 = 1.0 - linepercent;
            double lineremain = MemoryAccessmentBuilder.STAYED_LINE_MAX - accessment.LineCount;
            double lineremain2 = (double)accessment.LineCount * (flashsize - usedflashsize) / usedflashsize;
            lineremain *= lineremain0;
            lineremain2 *= linepercent;
            accessment.LineRemains = (int)(lineremain + lineremain2);

            //RAM计算
            bool callmmode = Common.App.DAS.IsDirectlyCreateMachineBinary() && Common.App.DAS.UsedCallm == false;
            Common.App.MC.Cpl.OpenUserMapper();
            IGccMapper mapper = Common.App.MC.Cpl.Mapper;
            uint appbssend = 0;
            // Outside callm mode, the application's BSS end is read from the user mapper before
            // switching to the CPU-version mapper; in callm mode it is taken later from
            // DAS.GetBssEnd.
            if (callmmode == false)
            {
                appbssend = mapper.GetAddress("__bss_end__ = .");
            }
            Common.App.MC.Cpl.OpenMapper(cputargetappver);
            mapper = Common.App.MC.Cpl.Mapper;
            uint programmemorystart = 0;
            uint programmemorymax = 4096;
            uint bsskeymin;
            uint bsskeymax;
            uint runmemory = 0;

            // Missing BSS bounds default to 0x2000_0000 and 0x2002_0000, a span of 0x20000 bytes.
            if (cpu == null || !cpu.Properties.TryGet<uint>("BSS_Min", out bsskeymin))
                bsskeymin = 0x2000_0000;
            if (cpu == null || !cpu.Properties.TryGet<uint>("BSS_Max", out bsskeymax))
                bsskeymax = 0x2002_0000;

            MemoryUsed useram;
            // For traditional CPUs, capacity is the whole BSS span and both entries are recorded
            // with zero size, and only when a mapper is available.
            if (cpu != null && cpu.Tranditional)
            {
                uint ladderused = 0;
                runmemory = bsskeymax - bsskeymin;
                if (mapper != null)
                {
                    programmemorystart = mapper.GetAddress("reserved_for_ladder");
                    accessment.UserRamCapacity = (int)runmemory;

                    useram = new MemoryUsed();
                    useram.Name = "梯形图";
                    useram.ByteStart = 0;
                    useram.ByteCount = (int)ladderused;
                    accessment.UserRamUseds.Add(useram);

                    useram = new MemoryUsed();
                    useram.Name = "函数功能块";
                    useram.ByteStart = (int)ladderused;
                    useram.ByteCount = 0;
                    accessment.UserRamUseds.Add(useram);
                }
            }
            else
            {
                if (mapper != null)
                    programmemorystart = mapper.GetAddress("reserved_for_ladder");
                // The mapper is closed here before DAS.GetBssEnd is queried, so the mapper is not
                // left open on this branch.
                Common.App.MC.Cpl.CloseMapper();
                uint bssend = Common.App.DAS.GetBssEnd();
                if (callmmode == true)
                {
                    appbssend = bssend;
                }

                // 4096 bytes is the capacity unless the HPM branch replaces it with the BSS span.
                accessment.UserRamCapacity = (int)programmemorymax;

                if (project.Device.IsHPM)
                {
                    uint ladderstart = Common.App.DAS.GetReservedForLadderStart();
                    uint ladderusedend = Common.App.DAS.GetReservedForLadderUsedEnd();
                    int bytestart = 0;
                    accessment.UserRamCapacity = (int)(bsskeymax - bsskeymin);

                    useram = new MemoryUsed();
                    useram.Name = "固件";
                    useram.ByteStart = bytestart;
                    // Firmware is everything from bsskeymin up to bssend except the ladder span.
                    // For example, with bssend 0x3000 bytes past bsskeymin and a 0x800-byte
                    // ladder, firmware is 0x2800 and the ladder occupies 0x2800 to 0x3000.
                    useram.ByteCount = (int)(bssend - bsskeymin - (ladderusedend - ladderstart));
                    accessment.UserRamUseds.Add(useram);
                    bytestart = useram.ByteStart + useram.ByteCount;

                    useram = new MemoryUsed();
                    useram.Name = "梯形图";
                    useram.ByteStart = bytestart;
                    useram.ByteCount = (int)(ladderusedend - ladderstart);
                    accessment.UserRamUseds.Add(useram);
                    bytestart = useram.ByteStart + useram.ByteCount;

                    useram = new MemoryUsed();
                    useram.Name = "函数功能块";
                    useram.ByteStart = bytestart;
                    // Function blocks fill the gap from the end of the ladder up to appbssend,
                    // measured from bsskeymin; with appbssend at 0x4000 past bsskeymin in the
                    // example above, that is 0x1000 bytes.
                    useram.ByteCount = (int)((appbssend - bsskeymin) - bytestart);
                    accessment.UserRamUseds.Add(useram);
                }
                else
                {
                    useram = new MemoryUsed();
                    useram.Name = "梯形图";
                    useram.ByteStart = 0;
                    // Outside HPM, the ladder is the span from the reserved_for_ladder address to
                    // bssend, and function blocks get a zero-size entry placed right after it.
                    useram.ByteCount = (int)(bssend - programmemorystart);
                    accessment.UserRamUseds.Add(useram);

                    useram = new MemoryUsed();
                    useram.Name = "函数功能块";
                    useram.ByteStart = (int)(bssend - programmemorystart);
                    useram.ByteCount = 0;
                    accessment.UserRamUseds.Add(useram);
                }
            }

            return accessment;
        }

        /// <summary>
        /// Returns false when there is no project, or when output files are missing and Cpl.Count
        /// is 0 and project.IsGccWorking is false. Returns null when the files are missing but
        /// either of those holds, and true once the user binary exists and, outside callm mode,
        /// aauser.map exists in Common.App.Path.
        /// </summary>
        public bool? Check()
        {
            var project = Common.App.MC.Pro;
            if (project == null)
                return false;
            string mapfile = string.Format(@"{0}\aauser.map", Common.App.Path);
            var callmmode = Common.App.DAS.IsDirectlyCreateMachineBinary() && Common.App.DAS.UsedCallm == false;
            if (string.IsNullOrEmpty(project.UserBinFile) || !File.Exists(project.UserBinFile) || (!callmmode && !File.Exists(mapfile)))
            {
                if (Common.App.MC.Cpl.Count == 0 && !project.IsGccWorking)
                    return false;
                return null;
            }
            return true;
        }

        public void InvokeNotify()
        {
            // Raises Notify with this builder as sender; with no subscribers, nothing happens.
            this.Notify?.Invoke(this, new EventArgs());
        }
    }
}
