/*
 * Loads pulse and block data from device project buffers, assigns free resource ids to ladder
 * units and resolves project state during deserialization. The four Alloc methods share one
 * pattern: a FragmentHeap first gets every id that is already assigned, and then gives the lowest
 * free slots to units whose id is still negative. Units inside ST code are reached through the
 * lad's St object, which both gathers existing ids and assigns new ones. Saving writes named
 * values into SerializationInfo. The constructor only stores that info, and _OnDeserialized reads
 * it once the object graph is complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Translators;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Modbuses;
using Draverio.Core.Programs.Planes;
using Draverio.Core.Programs.PlsBlocks;
using Draverio.Core.Programs.Syncs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Values;
using Draverio.Core.Progresses;

namespace Draverio.Core
{
    public partial class Project : IProject, ISerializable
    {
        #region 基本属性

        /// <summary>
        /// 加载CODESYS的ST语言标准库
        /// </summary>
        /// <param name="translator">供参考的日志输出</param>
        public void LoadCodeSysLibrary(IOtherCorpoTranslator translator)
        {
            // The progress wraps the translator so the background task can report through it, and
            // StartProgress is run through the dispatcher.
            TranslatorProgress progress = new TranslatorProgress(translator);
            Draverio.Common.App.MW.DispatcherInvoke(() => StartProgress(progress));
            // Nothing is loaded here: the task is only queued with the main lad and the progress,
            // and whatever processes App.MC.Pss does the work later.
            ProgramSyncTask pst_stl_rebuild2 = new ProgramSyncTask(Enum_IProgramSyncTask.CodeSys_LoadLibrary);
            pst_stl_rebuild2.Lad = main;
            pst_stl_rebuild2.Progress = progress;
            App.MC.Pss.Add(pst_stl_rebuild2);
        }

        /// <summary>
        /// 加载PLS脉冲控制的数据列表
        /// </summary>
        /// <param name="data"></param>
        public void LoadPlsTable(ICommProjectData data)
        {
            // 有三个数据列表：
            // #1 脉冲表
            // #2 脉冲面
            // #3 专用虚轴组
            data.Index = 0x04;
            // Maps each record id to the offset just after that record's length field. A
            // SortedDictionary makes the later passes over pos.Values visit records in ascending
            // id order.
            SortedDictionary<int, int> pos = new SortedDictionary<int, int>();

            // The record count is read at offset 4. Each record is then skipped without being
            // parsed, so that only its position is noted.
            int n = data.ReadInt();
            List<ILadUnit> units = new List<ILadUnit>();
            while (n-- > 0)
            {
                // len covers the whole record, including its own 4-byte length. For example, if
                // the length is read at 96, index is 100, the id is read from 102 to 106, and 106
                // + (len - 10) with len = 30 lands on 126 = 96 + 30, which is the next record.
                int len = data.ReadInt();
                int index = data.Index;
                data.Index += 2;
                int id = data.ReadInt();
                data.Index += len - 10;

                // If an id appears more than once, the first record is kept and later ones are
                // ignored.
                if (!pos.ContainsKey(id))
                    pos.Add(id, index);
            }
            // Collects the units that own a PLS table. Both the id flag and a non-null Ex with
            // IsPlsTable must be true, otherwise unit.Ex.Load below would have nothing to load
            // into. The net callback is left empty.
            ForEachLadUnit(unit =>
            {
                if (!unit.IsPlsId)
                    return;
                if (unit.Ex == null)
                    return;
                if (!unit.Ex.IsPlsTable)
                    return;
                units.Add(unit);
            }, net =>
            {

            });

            foreach (var unit in units)
            {
                int offset = 0;
                // Units whose PlsId has no matching record keep their current table unchanged.
                if (pos.TryGetValue(unit.PlsId, out offset))
                {
                    data.Index = offset;
                    // A failing record is reported to the user and skipped, so one bad table does
                    // not stop the rest from loading.
                    try
                    {
                        unit.Ex.Load(data);
                    }
                    catch (Exception ex)
                    {
                        App.MW.ShowError(ex.Message);
                    }
                }
            }

            {
                // n_planes counts the plane records matched so far, so planes are filled in
                // ascending id order, one record per plane.
                int n_planes = 0;
                foreach (int offset in pos.Values)
                {
                    data.Index = offset;
                    // Only records whose leading ushort is 223 are treated as planes. The index is
                    // reset afterwards because Load must start reading at the record's own offset.
                    if (data.ReadUShort() != 223)
                        continue;
                    data.Index = offset;
                    // Grows planes on demand. A new PlaneSystem gets the number Count + 1, so with
                    // two existing planes and a third record, plane number 3 is created.
                    while (n_planes >= planes.Count())
                    {
                        planes.Add(new PlaneSystem(this, planes.Count() + 1));
                    }
                    planes[n_planes].Load(data);
                    n_planes += 1;
                }
            }

            {
                // Uses the same scheme as the plane pass, but for records tagged 251, which fill
                // the pvas virtual-axis list in id order.
                int n_pvas = 0;
                foreach (int offset in pos.Values)
                {
                    data.Index = offset;
                    if (data.ReadUShort() != 251)
                        continue;
                    data.Index = offset;
                    while (n_pvas >= pvas.Count())
                    {
                        pvas.Add(new PlsVirtualAxis(this, pvas.Count() + 1));
                    }
                    pvas[n_pvas].Load(data);
                    n_pvas += 1;
                }
            }
        }

        /// <summary>
        /// 加载脉冲影像块
        /// </summary>
        /// <param name="data"></param>
        public void LoadPlsBlock(ICommProjectData data)
        {
            // Block images are stored one after another after the count at offset 4, and each Load
            // continues reading from where the previous one stopped.
            data.Index = 0x04;
            int n = data.ReadInt();
            for (int i = 0; i < n; i++)
            {
                IPlsBlockImage blk = GetPbk(i);
                // Adds empty, unnamed block images until index i exists, so a buffer with more
                // blocks than the project has grows the project to match.
                while (blk == null)
                {
                    AddPbk(new PlsBlockImage(this, ""));
                    blk = GetPbk(i);
                }
                blk.Load(data);
                // Each image is loaded first and then passed to EncryptFromData.
                blk.EncryptFromData();
            }
            // Block calls read earlier store a block index as text in their first value. That
            // index can be resolved to a name only once the blocks above are loaded, which is why
            // this step follows the loop.
            if (pendingblockcalls == null)
                return;
            foreach (ILadUnit unit in pendingblockcalls)
            {
                // The unit is cast directly to a value list. For example, a text of "2" becomes
                // pbks[2].Name. A non-numeric text makes int.Parse throw, and an index past pbks
                // fails the lookup.
                IQList<ILadVal> vals = (IQList<ILadVal>)unit;
                int id = int.Parse(vals[0].Text);
                vals[0].Text = pbks[id].Name;
            }
            // Clearing the list makes sure the names are replaced only once.
            pendingblockcalls = null;
        }

        #endregion

        #region 寄存器使用情况

        #region PLS脉冲使用情况

        /// <summary>
        /// 分析编程需求，并重新给各个脉冲控制单元分配。
        /// 对于新指令，将进行在有限范围内的最小分配法；对于原有指令，将保留其分配。
        /// </summary>
        public void AllocPulseUsedId()
        {
            // The heap is created per call and disposed at the end, so ids exist only as values
            // stored back on planes, units and axes.
            using (FragmentHeap heap = new FragmentHeap())
            {
                // First pass: every plane that already has a PlsId reserves that single slot, so
                // later allocations cannot reuse it.
                foreach (var plane in planes)
                {
                    if (plane.PlsId >= 0)
                        heap.Add(plane, plane.PlsId, 1);
                }
                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        // Null nets and unused nets are skipped in both passes. Their units
                        // neither reserve nor receive an id.
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        foreach (var unit in net.GetAll())
                        {
                            if (unit.IsPlsId && unit.PlsId >= 0)
                                heap.Add(unit, unit.PlsId, 1);
                            // Units whose Ex is ST code hand their own pulse ids to the heap
                            // through the lad's St object.
                            if (unit.Ex is IStCore)
                                ((St)lad.St).GatherAllocatedPulseUsedIds(unit.Ex as IStCore, heap);
                        }
                    }
                }
                // Virtual axes take part only when a device is set and it reports IsHPM. A null
                // device counts as false.
                if (device?.IsHPM ?? false)
                {
                    foreach (var vAxis in pvas)
                    {
                        if (vAxis.PlsId >= 0)
                            heap.Add(vAxis, vAxis.PlsId, 1);
                    }
                }
                //------------------   Independent Loop   ------------------

                foreach (var plane in planes)
                {
                    if (plane.PlsId < 0)
                        plane.PlsId = heap.Alloc(plane, 1);
                }
                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        foreach (var unit in net.GetAll())
                        {
                            // Each unit with a negative PlsId gets one slot, and units that
                            // already have an id keep it.
                            if (unit.IsPlsId && unit.PlsId < 0)
                                unit.PlsId = heap.Alloc(unit, 1);
                            if (unit.Ex is IStCore)
                                ((St)lad.St).AllocPulseUsedId(unit.Ex as IStCore, heap);
                        }
                    }
                }
                if (device?.IsHPM ?? false)
                {
                    foreach (var vAxis in pvas)
                    {
                        if (vAxis.PlsId < 0)
                            vAxis.PlsId = heap.Alloc(vAxis, 1);
                    }
                }
            }
        }

        #endregion

        #region Modbus使用情况
        /// <summary>
        /// 分析编程需求，并重新给各个Modbus通讯单元分配。
        /// 对于新指令，将进行在有限范围内的最小分配法；对于原有指令，将保留其分配。
        /// </summary>
        public void AllocModbusUsedId()
        {
            // Follows the same two-pass scheme as pulse ids, but over ModbusId and only for units
            // in used nets. Planes and axes are not involved.
            using (FragmentHeap heap = new FragmentHeap())
            {
                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        foreach (var unit in net.GetAll())
                        {
                            // Reserves existing Modbus ids, including those inside ST code, before
                            // any new one is assigned.
                            if (unit.IsModbusId && unit.ModbusId >= 0)
                                heap.Add(unit, unit.ModbusId, 1);
                            if (unit.Ex is IStCore)
                                ((St)lad.St).GatherAllocatedModbusUsedIds(unit.Ex as IStCore, heap);
                        }
                    }
                }
                //------------------   Independent Loop   ------------------

                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        foreach (var unit in net.GetAll())
                        {
                            // Assigns a single free slot to each unit whose ModbusId is still
                            // negative.
                            if (unit.IsModbusId && unit.ModbusId < 0)
                                unit.ModbusId = heap.Alloc(unit, 1);
                            if (unit.Ex is IStCore)
                                ((St)lad.St).AllocModbusUsedId(unit.Ex as IStCore, heap);
                        }
                    }
                }
            }
        }
        #endregion

        #region 中断使用情况
        /// <summary>
        /// 分析编程需求，并重新给各个中断单元分配。
        /// 对于新指令，将进行在有限范围内的最小分配法；对于原有指令，将保留其分配。
        /// </summary>
        public void AllocAtchUsedId()
        {
            // Follows the two-pass scheme for interrupt ids, and also rebuilds the entry names
            // that depend on those ids.
            using (FragmentHeap heap = new FragmentHeap())
            {
                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        foreach (var unit in net.GetAll())
                        {
                            // Reserves each interrupt id already set on a unit or inside ST code.
                            if (unit.IsAtch && unit.AtchId >= 0)
                                heap.Add(unit, unit.AtchId, 1);
                            if (unit.Ex is IStCore)
                                ((St)lad.St).GatherAllocatedAtchUsedIds(unit.Ex as IStCore, heap);
                        }
                    }
                }
                //------------------   Independent Loop   ------------------

                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        foreach (var unit in net.GetAll())
                        {
                            if (unit.IsAtch && unit.AtchId < 0)
                                unit.AtchId = heap.Alloc(unit, 1);
                            // The name is rebuilt for every interrupt unit, not only newly
                            // assigned ones, so names follow the current id. A call type without a
                            // callee is left unchanged.
                            if (unit.IsAtch && unit.Type is ILadUnitTypeCallOrAtch)
                            {
                                ILadUnitTypeCallOrAtch ua = unit.Type as ILadUnitTypeCallOrAtch;
                                ILad callee = ua.Called;
                                if (callee != null)
                                {
                                    // For example, a callee with CName "SUB1" and AtchId 3 gives
                                    // "SUB1_ATCH_3". The same string is set as the entry name and
                                    // as the call name of both the simulation and the final C
                                    // type, where those exist.
                                    ua.AtchEntry = string.Format("{0}_ATCH_{1}", callee.CName, unit.AtchId);
                                    if (ua.CTypeSimu != null)
                                        ((LadUnitCType)ua.CTypeSimu).CallName = string.Format("{0}_ATCH_{1}", callee.CName, unit.AtchId);
                                    if (ua.CTypeFinal != null)
                                        ((LadUnitCType)ua.CTypeFinal).CallName = string.Format("{0}_ATCH_{1}", callee.CName, unit.AtchId);
                                }
                            }
                            if (unit.Ex is IStCore)
                                ((St)lad.St).AllocAtchUsedId(unit.Ex as IStCore, heap);
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #region 用于反序列化
        /// <summary>
        /// Runs after the formatter has built the object graph. The constructor only stored the
        /// SerializationInfo, and the actual fields are read here.
        /// </summary>
        [OnDeserialized]
        void _OnDeserialized(StreamingContext context)
        {
            Filename = _serialinfo.GetString("FileName");
            Name = _serialinfo.GetString("ProjName");
            int devcode = _serialinfo.GetInt32("DeviceType");
            // If no known device matches the saved code, the first device in Device.List is used
            // instead.
            Device device = Device.List.FirstOrDefault(_dev => _dev.IdentifyCode == devcode);
            Device = device == null ? Device.List.FirstOrDefault() : device;

            IsPasswordEnable = _serialinfo.GetBoolean("PasswordIsEnable");
            MD5Password = new MD5String(_serialinfo.GetString("Password"));

            nolib = _serialinfo.GetBoolean("NoLibrary");
            // When the project was saved without the library, the library block that the default
            // constructor created is removed from fbks and Lib is cleared.
            if (nolib)
            {
                if (lib != null)
                {
                    fbks.Remove(lib);
                    Lib = null;
                }
            }

            // Each saved function block gets this project as parent before OnDeserialized runs on
            // it, and only then is added.
            foreach (FuncBlock f in (List<FuncBlock>)_serialinfo.GetValue("FuncBlocks", typeof(List<FuncBlock>)))
            {
                f.Parent = this;
                f.OnDeserialized();
                fbks.Add(f);
            }
            // Diagrams are restored the same way. If more than one is marked IsMain, the last one
            // becomes Main.
            foreach (Lad l in (List<Lad>)_serialinfo.GetValue("Diagrams", typeof(List<Lad>)))
            {
                l.Parent = this;
                l.OnDeserialized();
                lads.Add(l);
                if (l.IsMain)
                    Main = l;
            }

            mc.Load(_serialinfo);

            // The Modbus system comes from the saved data and is re-parented. The SDO Modbus
            // system is not saved, so a new empty one is built.
            modbus = _serialinfo.GetValue("Modbus", typeof(ModbusSystem)) as ModbusSystem;
            modbus.Parent = this;
            sdomodbus = new SDOModbusSystem(this);

            VS.Load(_serialinfo);

            vms = _serialinfo.GetValue("Monitor", typeof(ValMoniSystem)) as ValMoniSystem;

            // Releases the stored info, since it is only needed for this one step.
            _serialinfo = null;
        }

        #endregion

        #region 数据交换部分

        #region 保存

        /// <summary>
        /// 自定义的序列化方法
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys written here must match the keys that _OnDeserialized reads.
            info.AddValue("ProjName", name);
            info.AddValue("FileName", filename);

            info.AddValue("DeviceType", Device.IdentifyCode);
            info.AddValue("PasswordIsEnable", IsPasswordEnable);
            info.AddValue("Password", MD5Password.ToString());
            info.AddValue("DeviceCycle", mc.LBC.CycleTime);
            info.AddValue("NoLibrary", nolib);
            // Library function blocks are filtered out, so only the project's own blocks are
            // saved. The NoLibrary flag controls whether the library is dropped on load.
            List<FuncBlock> savefbs = fbks.Where(fb => !fb.IsLib).ToList();
            info.AddValue("FuncBlocks", savefbs, typeof(List<FuncBlock>));
            info.AddValue("LadderXCapacity", App.MC.GS.LadMaxWidth);
            info.AddValue("Diagrams", lads.ToList(), typeof(List<Lad>));

            mc.Save(info);
            info.AddValue("Modbus", modbus);
            VS.Save(info);
            info.AddValue("Monitor", vms);
        }
        #endregion

        #region 读取
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        protected Project(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Only stores the info. Reading it now could touch objects in the graph that are not
            // yet fully deserialized.
            _serialinfo = info;
        }
        #endregion

        #endregion

        #region 数据统计
        /// <summary>
        /// 分配好全局寄存器地址
        /// </summary>
        public void AllocGlobalMemId()
        {
            // Reserves and assigns global memory cells at three levels: whole lads, nets and
            // single units. Unlike the other Alloc methods, it calls heap.StartAlloc between the
            // two passes.
            using (FragmentHeap heap = new FragmentHeap())
            {
                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    // A lad that already has a GMIdList reserves each listed cell on its own, so
                    // its cells do not have to be adjacent.
                    if (lad.GMIdList != null)
                    {
                        foreach (var id in lad.GMIdList)
                        {
                            heap.Add(lad, id, 1);
                        }
                    }
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        if (net.GMIdList != null)
                        {
                            foreach (var id in net.GMIdList)
                            {
                                heap.Add(net, id, 1);
                            }
                        }
                        foreach (var unit in net.GetGMs())
                        {
                            // A unit with an id reserves GMIdSpan cells starting at GMId. For
                            // example, GMId 10 with span 4 blocks cells 10 to 13.
                            if (unit.GMId >= 0)
                                heap.Add(unit, unit.GMId, unit.GMIdSpan);
                        }
                        foreach (var unit in net.GetAll())
                        {
                            if (unit.Ex is IStCore)
                                ((St)lad.St).GatherAllocatedGlobalMemIds(unit.Ex as IStCore, heap);
                        }
                    }
                }
                //------------------   Independent Loop   ------------------

                heap.StartAlloc();
                for (int i = 0; i < LadCount; i++)
                {
                    ILad lad = GetLad(i);
                    // Only a lad without a list is sized again. Its span comes from App.DAS, and
                    // it gets that many separate one-cell allocations, so a span of 3 makes three
                    // Alloc calls whose results may not be adjacent.
                    if (lad.GMIdList == null)
                    {
                        lad.GMIdSpan = App.DAS.GetGlobalMemorySize(lad);
                        lad.GMIdList = new List<int>();
                        for (int k = 0; k < lad.GMIdSpan; k++)
                        {
                            lad.GMIdList.Add(heap.Alloc(lad, 1));
                        }
                    }
                    for (int j = 0; j < lad.Count; j++)
                    {
                        ILadNet net = lad[j];
                        if (net == null)
                            continue;
                        if (!net.IsUsed)
                            continue;
                        // Nets follow the same rule as lads: lists that already exist are kept,
                        // and missing ones are built cell by cell.
                        if (net.GMIdList == null)
                        {
                            net.GMIdSpan = App.DAS.GetGlobalMemorySize(net);
                            net.GMIdList = new List<int>();
                            for (int k = 0; k < net.GMIdSpan; k++)
                            {
                                net.GMIdList.Add(heap.Alloc(net, 1));
                            }
                        }
                        foreach (var unit in net.GetGMs())
                        {
                            // Unlike lads and nets, a unit gets its span as one block from a
                            // single Alloc call.
                            if (unit.GMId < 0)
                                unit.GMId = heap.Alloc(unit, unit.GMIdSpan);
                        }
                        foreach (var unit in net.GetAll())
                        {
                            if (unit.Ex is IStCore)
                                ((St)lad.St).AllocGlobalMemId(unit.Ex as IStCore, heap);
                        }
                    }
                }
            }
        }
        #endregion

        #region Other
        /// <summary>
        /// Registers value info for every lad in the project by calling the single-lad overload.
        /// </summary>
        public void ValInfoRegist()
        {
            foreach (Lad lad in lads)
            {
                ValInfoRegist(lad);
            }
        }

        public void ValInfoRegist(Lad lad)
        {
            foreach (LadNet net in lad.Nets)
            {
                // Dispatches on each net's program type. Program types other than these three
                // register nothing.
                switch (net.ProgType)
                {
                    #region Ladder

                    case Enum_ProgramType.Ladder:
                        LadUnit.ValInfoRegist(net.GetAll());
                        break;

                    #endregion

                    #region STL
                    case Enum_ProgramType.STL:
                        // In STL nets only children that carry a LadUnit are registered. Entries
                        // without one are filtered out.
                        LadUnit.ValInfoRegist(
                            net.StlNet.Children.Where(stlunit => stlunit.LadUnit != null).Select(stlunit => stlunit.LadUnit)
                        );
                        break;
                    #endregion

                    #region FBD
                    case Enum_ProgramType.FBD:
                        FbdUnit.ValInfoRegist(net.FbdNet.GetAll());
                        break;
                        #endregion
                }
            }
        }

        /// <summary>
        /// Mirrors ValInfoRegist, with the same per-type dispatch and filtering, so the units
        /// registered for a lad are the same ones unregistered here.
        /// </summary>
        public void ValInfoUnregist(Lad lad)
        {
            foreach (LadNet net in lad.Nets)
            {
                switch (net.ProgType)
                {
                    #region Ladder

                    case Enum_ProgramType.Ladder:
                        LadUnit.ValInfoUnregist(net.GetAll());
                        break;

                    #endregion

                    #region STL
                    case Enum_ProgramType.STL:
                        LadUnit.ValInfoUnregist(
                            net.StlNet.Children.Where(stlunit => stlunit.LadUnit != null).Select(stlunit => stlunit.LadUnit)
                        );
                        break;
                    #endregion

                    #region FBD

                    case Enum_ProgramType.FBD:
                        FbdUnit.ValInfoUnregist(net.FbdNet.GetAll());
                        break;

                        #endregion
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failing one sets whynot and returns
        /// false. If all pass, whynot is empty and the result is true.
        /// </summary>
        public bool CanOpenInCalnoRioII(out string whynot)
        {
            if (lads.Any(_lad => _lad.ProgType == Enum_ProgramType.STL))
            {
                whynot = Resources.CalnoRioII_STL_Unsupported;
                return false;
            }
            if (lads.Any(_lad => _lad.ProgType == Enum_ProgramType.FBD))
            {
                whynot = Resources.CalnoRioII_FBD_Unsupported;
                return false;
            }
            if (lads.Any(_lad => _lad.ProgType == Enum_ProgramType.Sfc))
            {
                whynot = Resources.CalnoRioII_SFC_Unsupported;
                return false;
            }
            // Any SDO Modbus entry is enough to block opening.
            if (sdomodbus.Count > 0)
            {
                whynot = Resources.CalnoRioII_SDO_Modbus_Unsupported;
                return false;
            }
            ILadUnitType unsup_inst = null;
            // Scans every unit for instruction types that are not accepted. Units without a type,
            // line units and the LDR and AndLDR types are always allowed. The net callback does
            // nothing.
            ForEachLadUnit(_unit =>
            {
                if (_unit.Type == null)
                    return;
                if (_unit.IsHLine || _unit.IsVLine)
                    return;
                if (_unit.Type.E == Enum_ILadUnitType.LDR ||
                    _unit.Type.E == Enum_ILadUnitType.AndLDR)
                    return;
                // Any type code above 339 is recorded. Because the variable is overwritten, the
                // message names the last such type found in the scan.
                if ((int)_unit.Type.E > 339)
                    unsup_inst = _unit.Type;
            },
            _net =>
            {
                return;
            }
            );
            if (unsup_inst != null)
            {
                whynot = string.Format(Resources.Format_CalnoRioII_Unsupported_0Inst, unsup_inst.Name);
                return false;
            }

            whynot = string.Empty;
            return true;
        }

        #endregion
    }
}
