/*
 * Copies project-tree selections to the clipboard as binary records and pastes them back into the
 * project. Copy picks a branch from the kind of the selected item: networks of one program type,
 * ladder programs, function blocks, ST blocks, or either of two Modbus lists. Each branch writes a
 * count followed by each object's own Save output, and the tree-based branches first write a
 * common path found with a fresh tick. Paste reads the clipboard type and checks that the selected
 * folder fits it. It then loads each record with the matching Load, makes its name unique,
 * re-roots paths under the target folder and adds the record to the project. GetItem and the
 * getters below it map tree paths back to tree items and their data.
 */
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Modbuses;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Draverio.Dock;
using Draverio.MarkDown;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using ItemData = Draverio.Common.Mains.ProjTrees.IProjTreeItem;
using ItemEnum = Draverio.Common.Mains.ProjTrees.Enum_ProjTreeItem;
using FolderEnum = Draverio.Common.Mains.ProjTrees.Enum_ProjTreeFolder;
namespace Draverio.View.Mains.ProjTrees
{
    /// <summary>
    /// 工程目录树状显示控件
    /// </summary>
    public partial class ProjTree : UserControl, IMDockContent
    {
        #region 函数
        /// <summary>拷贝数据到剪贴板</summary>
        public void Copy(ItemData selected, IEnumerable<ItemData> items)
        {
            // 如果选项涉及到程序，则其他项选项都不能存在
            if (selected.E == ItemEnum.Network)
            {
                // Networks are gathered together with their program types so that a mixed
                // selection can be refused before anything is written.
                List<ILadNet> _nets = new List<ILadNet>();
                List<Enum_ProgramType> _types = new List<Enum_ProgramType>();
                Enum_ClipboardDataType _type = Enum_ClipboardDataType.None;
                // 创建指令流
                MemoryStream _ms = new MemoryStream();
                // Binary payload for the clipboard; _text collects a readable copy, which only the
                // STL branch fills.
                BinaryWriter _bw = new BinaryWriter(_ms);
                StringBuilder _text = new StringBuilder();
                // 保存结果
                foreach (ItemData _item in items)
                {
                    // Items whose Data is not a network are ignored, so other kinds in the
                    // selection do not affect the result.
                    if (_item.Data is ILadNet)
                    {
                        ILadNet _net = (ILadNet)_item.Data;
                        _nets.Add(_net);
                        // _types keeps each program type once: three ladder networks leave one
                        // entry, while a ladder network plus an FBD network leave two.
                        if (_types.Contains(_net.ProgType)) { }
                        else { _types.Add(_net.ProgType); }
                    }
                }
                // 计算有效结果
                if (_types.Count() > 1)
                {
                    // A selection spanning program types cannot share one clipboard format, so it
                    // is rejected and nothing is copied.
                    App.MW.ShowError(Common.Properties.Resources.Message_MoreThanOneProgramStyle);
                    return;
                }
                // The single remaining type chooses the record format. Every format starts with a
                // zero check word and the network count, matching the layout Paste documents for
                // LadNet.
                switch (_types.FirstOrDefault())
                {
                case Enum_ProgramType.Ladder:
                    _type = Enum_ClipboardDataType.LadNet;
                    _bw.Write(0); // 32bit数字, 校验#0
                    _bw.Write(_nets.Count());
                    // Each network is saved with its position in the selection as its index, so
                    // three networks are saved with 0, 1 and 2.
                    for (int i = 0; i < _nets.Count(); i++)
                    { _nets[i].Save(_bw, i); }
                    break;
                case Enum_ProgramType.STL:
                    _type = Enum_ClipboardDataType.StlNet;
                    _bw.Write(0); // 32bit数字, 校验#0
                    _bw.Write(_nets.Count());
                    for (int i = 0; i < _nets.Count(); i++)
                    {
                        // 保存程序段
                        ILadNet _net = _nets[i];
                        // STL copies save the network's StlNet form rather than the ladder network
                        // itself.
                        IStlNet _stl = _net.StlNet;
                        _stl.Save(_bw, i);
                        // 保存文本段
                        _text.Append($"{Common.Properties.Resources.Network} {_stl.ID}\n");
                        if (!string.IsNullOrEmpty(_net.Comment))
                        {
                            _text.Append(_net.Comment);
                            _text.Append("\n");
                        }
                        for (int j = 0; j < _stl.Count; j++)
                        {
                            IStlUnit _unit = _stl[j];
                            // Empty slots and units of type NULL produce no text line.
                            if (_unit != null && _unit.Type.E != Enum_IStlUnitType.NULL)
                            {
                                _text.Append(_unit.Type.Name);                                
                                // Operands follow the instruction name, each preceded by one
                                // space, so a unit named N with operands A and B gives the line "N
                                // A B".
                                for (int v = 0; v < _unit.Count; v++)
                                {
                                    _text.Append(" ");
                                    _text.Append(_unit[v].ShowName);
                                }
                                _text.Append("\n");
                            }
                        }
                    }
                    break;
                case Enum_ProgramType.FBD:
                    _type = Enum_ClipboardDataType.FbdNet;
                    _bw.Write(0); // 32bit数字, 校验#0
                    _bw.Write(_nets.Count());
                    // FBD copies save each network's FbdNet form under the same index scheme.
                    for (int i = 0; i < _nets.Count(); i++)
                    { _nets[i].FbdNet.Save(_bw, i); }
                    break;
                }
                // If the program type matched no case, _type stays None and the clipboard is left
                // untouched.
                if (_type != Enum_ClipboardDataType.None)
                {
                    byte[] _data = _ms.ToArray();
                    // Only the STL branch fills _text, so ladder and FBD data go to the clipboard
                    // without a text form.
                    if (_text.Length > 0)
                    { ClipboardHelper.SetDataAndText(_type, _data, _text.ToString()); }
                    else
                    { ClipboardHelper.SetData(_type, _data); }
                }
                _bw.Close();
                _ms.Dispose();
                return;
            }
            // 聚合
            else if (selected.E == ItemEnum.Program ||
                     selected.E == ItemEnum.MainProgram ||
                     selected.F == FolderEnum.Main ||
                     selected.F == FolderEnum.Sub)
            {
                // Program-like selections gather ladders from every selected tree node; nodes
                // without a view are skipped.
                List<ILad> _lads = new List<ILad>();
                // The same tick value is passed to _GatherLads, _TickUp and _GetCommonOfTick,
                // which ties the three calls to this one copy.
                int _tick = App.MC.CreateTick();
                foreach (ItemData _item in items)
                {
                    if (_item.View == null) { continue; }
                    // 整合数据路线
                    _GatherLads(_item.View, _lads, _tick);
                    _TickUp(_item.View, _tick);
                }
                // 序列化
                string _common = _GetCommonOfTick(prjentry.View, _tick)?.Path ?? string.Empty;
                using (MemoryStream _ms = new MemoryStream())
                using (BinaryWriter _bw = new BinaryWriter(_ms))
                {
                    // Layout: sized-string common path, then a 32-bit count, then each ladder's
                    // Save output in gathering order.
                    _bw.WriteSizedString(_common);
                    _bw.Write(_lads.Count());
                    foreach (ILad _lad in _lads)
                    { _lad.Save(_bw); }
                    byte[] _data = _ms.ToArray();
                    ClipboardHelper.SetData(Enum_ClipboardDataType.DirectoriesOfProgram, _data);
                    _bw.Close();
                    _ms.Dispose();
                }
            }
            // FBK块
            else if (selected.E == ItemEnum.FuncBlock ||
                     selected.F == FolderEnum.FuncBlock)
            {
                // Uses the same gathering, tick and layout as the program branch, applied to
                // function blocks.
                List<IFuncBlock> _fbks = new List<IFuncBlock>();
                int _tick = App.MC.CreateTick();
                foreach (ItemData _item in items)
                {
                    if (_item.View == null) { continue; }
                    // 整合数据路线
                    _GatherFbks(_item.View, _fbks, _tick);
                    _TickUp(_item.View, _tick);
                }
                // 序列化
                string _common = _GetCommonOfTick(prjentry.View, _tick)?.Path ?? string.Empty;
                using (MemoryStream _ms = new MemoryStream())
                using (BinaryWriter _bw = new BinaryWriter(_ms))
                {
                    _bw.WriteSizedString(_common);
                    _bw.Write(_fbks.Count());
                    foreach (IFuncBlock _fbk in _fbks)
                    { _fbk.Save(_bw); }
                    byte[] _data = _ms.ToArray();
                    ClipboardHelper.SetData(Enum_ClipboardDataType.DirectoriesOfFuncBlock, _data);
                    _bw.Close();
                    _ms.Dispose();
                }
            }
            // ST语句
            else if (selected.E == ItemEnum.StBlock ||
                     selected.F == FolderEnum.StBlock)
            {
                // Uses the same pattern for ST blocks, written under the ST clipboard type.
                List<ISt> _sts = new List<ISt>();
                int _tick = App.MC.CreateTick();
                foreach (ItemData _item in items)
                {
                    if (_item.View == null) { continue; }
                    // 整合数据路线
                    _GatherSts(_item.View, _sts, _tick);
                    _TickUp(_item.View, _tick);
                }
                // 序列化
                string _common = _GetCommonOfTick(prjentry.View, _tick)?.Path ?? string.Empty;
                using (MemoryStream _ms = new MemoryStream())
                using (BinaryWriter _bw = new BinaryWriter(_ms))
                {
                    _bw.WriteSizedString(_common);
                    _bw.Write(_sts.Count());
                    foreach (ISt _st in _sts)
                    { _st.Save(_bw); }
                    byte[] _data = _ms.ToArray();
                    ClipboardHelper.SetData(Enum_ClipboardDataType.DirectoriesOfStBlock, _data);
                    _bw.Close();
                    _ms.Dispose();
                }
            }
            // 使用MODBUS协议1
            else if (selected.E == ItemEnum.Modbus)
            {
                // Modbus entries are taken straight from item Data with no tick or common path, so
                // the record is just a count followed by each entry.
                List<IModbus> _mbs = new List<IModbus>();
                foreach (ItemData _item in items)
                {
                    if (_item.Data is IModbus)
                    {
                        IModbus _mb = (IModbus)_item.Data;
                        _mbs.Add(_mb);
                    }
                }
                // 序列化
                using (MemoryStream _ms = new MemoryStream())
                using (BinaryWriter _bw = new BinaryWriter(_ms))
                {
                    _bw.Write(_mbs.Count());
                    foreach (IModbus _mb in _mbs)
                    { _mb.Save(_bw); }
                    byte[] _data = _ms.ToArray();
                    ClipboardHelper.SetData(Enum_ClipboardDataType.DirectoriesOfModbus, _data);
                    _bw.Close();
                    _ms.Dispose();
                }
            }
            // 使用MODBUS协议2
            else if (selected.E == ItemEnum.Modbus_SDO)
            {
                // Works like the previous branch for the SDO variant, but under its own clipboard
                // type, so each list pastes only into its own folder.
                List<ISDOModbus> _mbs = new List<ISDOModbus>();
                foreach (ItemData _item in items)
                {
                    if (_item.Data is ISDOModbus)
                    {
                        ISDOModbus _mb = (ISDOModbus)_item.Data;
                        _mbs.Add(_mb);
                    }
                }
                // 序列化
                using (MemoryStream _ms = new MemoryStream())
                using (BinaryWriter _bw = new BinaryWriter(_ms))
                {
                    _bw.Write(_mbs.Count());
                    foreach (ISDOModbus _mb in _mbs)
                    { _mb.Save(_bw); }
                    byte[] _data = _ms.ToArray();
                    ClipboardHelper.SetData(Enum_ClipboardDataType.DirectoriesOfSDOModbus, _data);
                    _bw.Close();
                    _ms.Dispose();
                }
            }
        }
        /// <summary>从剪贴板粘贴数据</summary>
        public void Paste(ItemData selected)
        {
            // A null clipboard object gives a null switch value that matches no case, so nothing
            // happens. Each case checks the target first and reports through ShowUnder when it
            // does not fit.
            LocalizedDataObject _obj = ClipboardHelper.GetData();
            switch (_obj?.E)
            {
            // 数据段落形式:
            // 32bit数字  - 校验#0
            // 32bit数字  - 网络数量
            // [网络1]
            // [网络2]
            // [...]
            case Enum_ClipboardDataType.LadNet:
                ILad _lad = null;
                int _pos = -1;
                // Pasting on a ladder targets network 0; pasting on a network targets that
                // network's ID within its parent ladder.
                if (selected.Data is ILad)
                {
                    _lad = (ILad)selected.Data;
                    _pos = 0;
                }
                else if (selected.Data is ILadNet)
                {
                    ILadNet _net = (ILadNet)selected.Data;
                    _lad = _net.Parent;
                    _pos = _net.ID;
                }
                else
                {
                    // Any other target cannot hold networks, so the paste stops here.
                    App.MW.ShowUnder(Common.Properties.Resources.Message_CannotPlacedProgramNetwork);
                    break;
                }
                // The ladder's selection is moved to the target network before CmdPaste is called
                // on that ladder.
                _lad.Select.Enter(_lad[_pos], 0, 0);
                _lad.CmdPaste();
                break;
            // 数据段落形式:
            // 字符串     - 公共路径
            // 32bit数字  - 程序数量
            // [程序1]
            // [程序2]
            // [...]
            case Enum_ClipboardDataType.DirectoriesOfProgram:
                // Programs may only be pasted onto the Sub folder.
                if (selected.F != FolderEnum.Sub)
                {
                    App.MW.ShowUnder(Common.Properties.Resources.Message_CannotPlacedProgram); break;
                }
                using (BinaryReader _br = _obj.ToReader())
                {
                    Project _pro = (Project)App.MC.Pro;
                    // Source and destination paths are trimmed in the same way so that their
                    // remaining parts line up.
                    string _vps = _br.ReadSizedString(); // _vps: 来源公共路径
                    string _vpc = selected.View.Path; // 目标路径remote common path
                    int _cnt = _br.ReadInt32();
                    // 获取通用路径
                    for (int i = 0; i < 3; i++)
                    {
                        // Each of three passes drops everything up to and including the first dot
                        // from both paths, and empties a path that has no dot left. For example,
                        // "a.b.c.d.e" becomes "d.e", while "a.b" becomes empty on the second pass.
                        int _ind;
                        _ind = _vps.IndexOf('.');
                        if (_ind >= 0)
                        { _vps = _vps.SafeSub(_ind + 1); }
                        else { _vps = string.Empty; }
                        _ind = _vpc.IndexOf('.');
                        if (_ind >= 0)
                        { _vpc = _vpc.SafeSub(_ind + 1); }
                        else { _vpc = string.Empty; }
                    }
                    // 拷贝数据
                    while (_cnt-- > 0)
                    {
                        // Each record is loaded into a new ladder of the current project and
                        // renamed if its name is already taken there.
                        Lad _prog = new Lad(_pro, false);
                        _prog.Load(_br);
                        _prog.Name = _pro.Lads.GetUniqueName(_prog.Name, _lad_ => _lad_.Name, _prog);
                        // 更换集合路径
                        if (!string.IsNullOrEmpty(_vpc))
                        {
                            // An empty destination leaves the loaded path as it is. With no source
                            // prefix, the destination is prepended with a dot. Otherwise the first
                            // _vps.Length characters are replaced: destination "S", prefix "d.e"
                            // and path "d.e.x" give "S.x".
                            if (string.IsNullOrEmpty(_vps))
                            { _prog.Path = $"{_vpc}.{_prog.Path}"; }
                            else
                            { _prog.Path = $"{_vpc}{_prog.Path.SafeSub(_vps.Length)}"; }
                        }
                        // Records are read strictly in order, so each Load must consume exactly
                        // its own bytes for the next record to start in the right place.
                        _pro.AddLad(_prog);
                    }
                }
                break;
            // 数据段落形式:
            // 字符串     - 公共路径
            // 32bit数字  - FBK数量
            // [FBK1]
            // [FBK2]
            // [...]
            case Enum_ClipboardDataType.DirectoriesOfFuncBlock:
                // Function blocks go only onto the FuncBlock folder and follow the same path
                // re-rooting as programs.
                if (selected.F != FolderEnum.FuncBlock)
                { App.MW.ShowUnder(Common.Properties.Resources.Message_CannotPlacedFuncBlock); break; }
                using (BinaryReader _br = _obj.ToReader())
                {
                    Project _pro = (Project)App.MC.Pro;
                    string _vps = _br.ReadSizedString(); // _vps: 来源公共路径
                    string _vpc = selected.View.Path; // 目标路径remote common path
                    int _cnt = _br.ReadInt32();
                    // 获取通用路径
                    for (int i = 0; i < 3; i++)
                    {
                        int _ind;
                        _ind = _vps.IndexOf('.');
                        if (_ind >= 0)
                        { _vps = _vps.SafeSub(_ind + 1); }
                        else { _vps = string.Empty; }
                        _ind = _vpc.IndexOf('.');
                        if (_ind >= 0)
                        { _vpc = _vpc.SafeSub(_ind + 1); }
                        else { _vpc = string.Empty; }
                    }
                    // 拷贝数据
                    while (_cnt-- > 0)
                    {
                        // Each block is created against the current project before loading, then
                        // renamed against the project's existing blocks.
                        FuncBlock _fbk = new FuncBlock((Project)App.MC.Pro);
                        _fbk.Load(_br);
                        _fbk.Name = _pro.Fbks.GetUniqueName(_fbk.Name, _fbk_ => _fbk_.Name, _fbk);
                        // 更换集合路径
                        if (!string.IsNullOrEmpty(_vpc))
                        {
                            if (string.IsNullOrEmpty(_vps))
                            { _fbk.Path = $"{_vpc}.{_fbk.Path}"; }
                            else
                            { _fbk.Path = $"{_vpc}{_fbk.Path.SafeSub(_vps.Length)}"; }
                        }
                        _pro.AddFbk(_fbk);
                    }
                }
                break;
            // 数据段落形式:
            // 字符串     - 公共路径
            // 32bit数字  - ST语句的数量
            // [ST语句1]
            // [ST语句2]
            // [...]
            case Enum_ClipboardDataType.DirectoriesOfStBlock:
                // ST blocks go only onto the StBlock folder.
                if (selected.F != FolderEnum.StBlock)
                { App.MW.ShowUnder(Common.Properties.Resources.Message_CannotPlacedSTBlock); break; }
                using (BinaryReader _br = _obj.ToReader())
                {
                    Project _pro = (Project)App.MC.Pro;
                    string _vps = _br.ReadSizedString(); // _vps: 来源公共路径
                    string _vpc = selected.View.Path; // 目标路径remote common path
                    int _cnt = _br.ReadInt32();
                    // 获取通用路径
                    for (int j = 0; j < 3; j++)
                    {
                        // In this branch a path without a dot is left unchanged rather than
                        // emptied.
                        int i = _vps.IndexOf('.');
                        if (i >= 0)
                        { _vps = _vps.SafeSub(i + 1); }
                        i = _vpc.IndexOf('.');
                        if (i >= 0)
                        { _vpc = _vpc.SafeSub(i + 1); }
                    }
                    // 拷贝数据
                    while (_cnt-- > 0)
                    {
                        // Each ST is constructed around a fresh ladder of the current project
                        // before its record is loaded.
                        St _st = new St(new Lad((Project)App.MC.Pro, false));
                        _st.Load(_br);
                        _st.Name = _pro.Sts.GetUniqueName(_st.Name, _st_ => _st_.Name, _st);
                        // The destination path always replaces the first _vps.Length characters,
                        // with no special case for empty paths.
                        _st.Path = $"{_vpc}{_st.Path.SafeSub(_vps.Length)}";
                        _pro.AddSt(_st);
                    }
                }
                break;
            // 数据段落形式:
            // 32bit数字  - MODBUS数量
            // [MODBUS1]
            // [MODBUS2]
            // [...]
            case Enum_ClipboardDataType.DirectoriesOfModbus:
                // Modbus entries need no path handling. Their record carries only a count and the
                // entries, which are renamed and then added to the system's Children.
                if (selected.F != FolderEnum.Modbus)
                { App.MW.ShowUnder(Common.Properties.Resources.Message_CannotPlacedProgram); break; }
                using (BinaryReader _br = _obj.ToReader())
                {
                    ModbusSystem _sys = (ModbusSystem)App.MC.Pro.Modbus;
                    int _cnt = _br.ReadInt32();
                    // 拷贝数据
                    while (_cnt-- > 0)
                    {
                        Modbus _mb = new Modbus(_sys);
                        _mb.Load(_br);
                        _mb.Name = _sys.Children.GetUniqueName(_mb.Name, _mbs => _mbs.Name, _mb);
                        _sys.Children.Add(_mb);
                    }
                }
                break;
            // 数据段落形式:
            // 32bit数字  - SDO-MODBUS数量
            // [SDO-MODBUS1]
            // [SDO-MODBUS2]
            // [...]
            case Enum_ClipboardDataType.DirectoriesOfSDOModbus:
                if (selected.F != FolderEnum.Modbus_SDO)
                { App.MW.ShowUnder(Common.Properties.Resources.Message_CannotPlacedProgram); break; }
                using (BinaryReader _br = _obj.ToReader())
                {
                    SDOModbusSystem _sys = (SDOModbusSystem)App.MC.Pro.SDOModbus;
                    int _cnt = _br.ReadInt32();
                    // 拷贝数据
                    while (_cnt-- > 0)
                    {
                        // SDO entries are built against the SDOModbus system, so they are added
                        // only to that list.
                        SDOModbus _mb = new SDOModbus(_sys);
                        _mb.Load(_br);
                        _mb.Name = _sys.Children.GetUniqueName(_mb.Name, _mbs => _mbs.Name, _mb);
                        _sys.Children.Add(_mb);
                    }
                }
                break;
            }
        }
        /// <summary>获取工程树目录</summary>
        public ItemData GetItem(string path)
        {
            // Looks the path up directly in the tree core. On a miss a second attempt follows, and
            // any exception during it yields null.
            MTreeCore _core = UI_Tree.Core[path];
            try
            {
                if (_core == null)
                {
                    // 在 _avalondock 的配置文件中, 发送和收到的路径变成以工程名开始
                    if (Project.Name.Any(_char => _char == '.' || _char == '#' || _char == '*') &&
                        UI_Tree.Core.Children.FirstOrDefault()?.Data is ItemData &&
                        ((ItemData)UI_Tree.Core.Children.FirstOrDefault()?.Data)?.F == FolderEnum.Project)
                    {
                        // Skips the project name and the single separator character after it. With
                        // name "a.b" and path "a.b.Main", the lookup continues with "Main" inside
                        // that first node.
                        path = path.SafeSub(Project.Name.Length + 1, path.Length);
                        MTreeCore _child = UI_Tree.Core.Children.FirstOrDefault();
                        if (_child != null) { _core = _child[path]; }
                    }
                }
            }
            catch { return null; }
            // Nodes whose Data is not a tree item also yield null, as does a path that was never
            // found.
            return _core?.Data is ItemData ? (ItemData)_core.Data : null;
        }
        /// <summary>获取工程树选择的目录</summary>
        public ItemData GetSelectedItem() { return UI_Tree.SelectedItem?.Data as ItemData; }
        /// <summary>获取子程序入口目录</summary>
        public ItemData GetSbrEntry() { return sbrentry; }
        /// <summary>获取功能块入口目录</summary>
        public ItemData GetFbkEntry() { return fbkentry; }
        /// <summary>获取路径对应的数据</summary>
        public object GetData(string path)
        { return GetItem(path)?.Data; }
        #endregion
    }
}
