/*
 * Decides which tree commands are enabled for the current selection of project tree nodes and
 * carries them out, and keeps the tree in step with the project's ladder, function block, ST and
 * Modbus collections. Routed command events and direct calls both end in CanExecute or Execute
 * with an IMCommand, so menus and key bindings share one set of rules. CanExecute walks the whole
 * selection item by item and demands that every accepted item maps to one item kind. Execute acts
 * on the item from GetSelectedItem and, for delete, copy and cut, on the whole selection, with
 * most edits run through a password check. Collection handlers attach or detach per-item change
 * handlers, record each item in a listened list and add or remove its node, and rebuild everything
 * on a collection reset.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.STs;
using Draverio.Common.UDVs;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Draverio.Dock;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Specialized;
using Draverio.View.Programs.Ladders;

namespace Draverio.View.Mains.ProjTrees
{
    /// <summary>
    /// ProjTree.xaml 的交互逻辑
    /// </summary>
    public partial class ProjTree : UserControl, IMDockContent, INotifyPropertyChanged, IMCommander
    {
        //私有方法
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Routed commands are mapped through MCommand.Get, so the same rules as the public
            // CanExecute apply. A null command always gives false: an empty selection is refused,
            // and otherwise every path reaches a default case that refuses.
            e.CanExecute = CanExecute(MCommand.Get(e.Command));
        }
        /// <summary>
        /// The rules of the tree's own commands; MainCommander asks them for a menu click while the
        /// tree has focus, as a plain ICommand never reaches this control's CommandBindings.
        /// </summary>
        public bool CanExecute(IMCommand _command)
        {
            // The whole multi-selection is checked, not just the focused node; one failing node
            // disables the command for all of them.
            List<IMTreeCoreData> _list = UI_Tree.SelectedItems.ToList();
            IProjTreeItem _selecteditem = GetSelectedItem();
            // _fe holds the item kind that the first accepted node maps to, and every later node
            // must map to that same kind. A mixed selection such as a Program plus a FuncBlock is
            // therefore refused.
            Enum_ProjTreeItem? _fe = null;
            Boolean _canexecute = true;
            if (_list == null)
            {
                return false;
            }
            // An empty selection disables every command, StepRight included, because this check
            // runs before the StepRight shortcut.
            if (_list.Count() == 0)
            {
                return false;
            }
            // StepRight and the Add submenu's header (shown only with an entry under it) are allowed
            // for any non-empty selection, with no check of each item.
            if (_command?.E == Enum_MUICommand.StepRight || _command?.E == Enum_MUICommand.CtxMenu_Add)
            {
                return true;
            }
            // The loop stops at the first node that fails and returns false; when all nodes pass,
            // _canexecute stays true from its start value.
            foreach (IMTreeCoreData _treecoredata in _list)
            {
                // A selected node that is not a ProjTreeItem makes the whole selection unusable
                // for every command.
                if (!(_treecoredata is ProjTreeItem))
                {
                    _canexecute = false;
                    break;
                }
                ProjTreeItem _treeitem = (ProjTreeItem)_treecoredata;
                Enum_ProjTreeItem? _fe2 = null;
                // Folders get their own rules. An accepted folder maps to the kind of item it
                // holds, so a Sub folder and a Program item selected together count as one kind
                // for the consistency check.
                if (_treeitem.E == Enum_ProjTreeItem.Folder)
                {
                    switch (_command?.E)
                    {
                        case Enum_MUICommand.Cut:
                        case Enum_MUICommand.Copy:
                        case Enum_MUICommand.Paste:
                        case Enum_MUICommand.CtxMenu_Rename:
                        case Enum_MUICommand.CtxMenu_Delete:
                        case Enum_MUICommand.CtxMenu_AddFolder:
                            {
                                // The root folder allows only AddFolder and Paste; Cut, Copy,
                                // Rename and Delete on it are refused. Each break in this block
                                // leaves the switch, not the loop; the check after the switch then
                                // ends the loop.
                                if (_treeitem.IsRootFolder && _command?.E != Enum_MUICommand.CtxMenu_AddFolder && _command?.E != Enum_MUICommand.Paste)
                                {
                                    _canexecute = false;
                                    break;
                                }
                                // Commands that aim at one place (adding a folder under it,
                                // pasting into it, renaming it) need exactly one selected node.
                                if ((_command?.E == Enum_MUICommand.CtxMenu_AddFolder || _command?.E == Enum_MUICommand.Paste || _command?.E == Enum_MUICommand.CtxMenu_Rename) && _list.Count() > 1)
                                {
                                    _canexecute = false;
                                    break;
                                }
                                // The folder kind decides the mapped item kind: Sub folders map to
                                // Program, so they combine with Program items but not with other
                                // kinds.
                                if (_treeitem.F == Enum_ProjTreeFolder.Sub)
                                {
                                    _fe2 = Enum_ProjTreeItem.Program;
                                    break;
                                }
                                else if (_treeitem.F == Enum_ProjTreeFolder.FuncBlock)
                                {
                                    // FuncBlock folders accept every command of this group except
                                    // AddFolder; a FuncBlock folder can be copied or deleted but
                                    // gets no subfolder this way.
                                    if (_command?.E == Enum_MUICommand.CtxMenu_AddFolder)
                                    {
                                        _canexecute = false;
                                        break;
                                    }
                                    _fe2 = Enum_ProjTreeItem.FuncBlock;
                                    break;
                                }
                                else if (_treeitem.F == Enum_ProjTreeFolder.SmartConvertBlock)
                                {
                                    _fe2 = Enum_ProjTreeItem.SmartConvertBlock;
                                    break;
                                }
                                else if (_treeitem.F == Enum_ProjTreeFolder.CodeSysPLC)
                                {
                                    _fe2 = Enum_ProjTreeItem.CodeSysPLC;
                                    break;
                                }
                                else if (_treeitem.F == Enum_ProjTreeFolder.CodeSysPOU)
                                {
                                    _fe2 = Enum_ProjTreeItem.CodeSysPOU;
                                    break;
                                }
                                else
                                {
                                    // Any other folder kind, such as StBlock or UDV_Project
                                    // folders, is refused for these edit commands.
                                    _canexecute = false;
                                    break;
                                }
                            }
                        // Properties on a folder never sets _fe2, so it takes no part in the kind
                        // check. It needs a single selection and is open only to Sub, FuncBlock,
                        // StBlock and CodeSysPOU folders or the UDV_Project folder.
                        case Enum_MUICommand.CtxMenu_Properties:
                            {
                                if (_list.Count() > 1)
                                {
                                    _canexecute = false;
                                    break;
                                }
                                if (_treeitem.E == Enum_ProjTreeItem.Folder)
                                {
                                    if (_treeitem.F == Enum_ProjTreeFolder.Sub || _treeitem.F == Enum_ProjTreeFolder.FuncBlock || _treeitem.F == Enum_ProjTreeFolder.StBlock || _treeitem.F == Enum_ProjTreeFolder.CodeSysPOU)
                                    {
                                        _canexecute = true;
                                        break;
                                    }
                                }
                                if (_treeitem.F == Enum_ProjTreeFolder.UDV_Project)
                                {
                                    _canexecute = true;
                                    break;
                                }
                                _canexecute = false;
                                break;
                            }
                        // Any other command, CtxMenu_CreateParamsFunc or PasteSpecial among them,
                        // is refused on folders.
                        default:
                            {
                                _canexecute = false;
                                break;
                            }
                    }
                    // Folders skip the item rules below; after this kind check the loop moves
                    // straight to the next node.
                    if (!_canexecute)
                    {
                        break;
                    }
                    // Example: a Sub folder and a FuncBlock folder selected for Delete map to
                    // Program and FuncBlock, which differ, so the command is disabled.
                    if (_fe2 != null)
                    {
                        if (_fe != null)
                        {
                            if (_fe != _fe2)
                            {
                                _canexecute = false;
                                break;
                            }
                        }
                        _fe = _fe2;
                    }
                    continue;
                }
                else
                {
                    // A non-folder node maps to its own kind, so several items pass only when they
                    // all share one Enum_ProjTreeItem value.
                    _fe2 = _treeitem.E;
                }
                switch (_command?.E)
                {
                    case Enum_MUICommand.Cut:
                    case Enum_MUICommand.Copy:
                        {
                            // MainProgram may be copied but not cut. FuncBlock items qualify
                            // unless their data is an IFuncBlock marked IsMacroList; FuncBlock
                            // items with any other data type still qualify.
                            if ((_treeitem.E == Enum_ProjTreeItem.MainProgram && _command?.E != Enum_MUICommand.Cut) ||
                                _treeitem.E == Enum_ProjTreeItem.Program || _treeitem.E == Enum_ProjTreeItem.StBlock ||
                                (_treeitem.E == Enum_ProjTreeItem.FuncBlock && !(_treeitem.Data is IFuncBlock && ((IFuncBlock)_treeitem.Data).IsMacroList)) ||
                                _treeitem.E == Enum_ProjTreeItem.SmartConvertBlock || _treeitem.E == Enum_ProjTreeItem.CodeSysPLC || _treeitem.E == Enum_ProjTreeItem.CodeSysPOU)
                            {
                                break;
                            }
                            _canexecute = false;
                            break;
                        }
                    case Enum_MUICommand.CtxMenu_Rename:
                    case Enum_MUICommand.CtxMenu_Delete:
                        {
                            // Rename needs exactly one node; Delete accepts many, subject to the
                            // kind check after the switch.
                            if (_list.Count() > 1 && _command?.E == Enum_MUICommand.CtxMenu_Rename)
                            {
                                _canexecute = false;
                                break;
                            }
                            // StBlock items can be deleted but not renamed, and macro-list
                            // function blocks can be neither. MainProgram is not listed, so it can
                            // be neither renamed nor deleted.
                            if (_treeitem.E == Enum_ProjTreeItem.Program ||
                                (_treeitem.E == Enum_ProjTreeItem.StBlock && _command?.E == Enum_MUICommand.CtxMenu_Delete) ||
                                (_treeitem.E == Enum_ProjTreeItem.FuncBlock && !(_treeitem.Data is IFuncBlock && ((IFuncBlock)_treeitem.Data).IsMacroList)) ||
                                _treeitem.E == Enum_ProjTreeItem.SmartConvertBlock || _treeitem.E == Enum_ProjTreeItem.CodeSysPLC ||
                                _treeitem.E == Enum_ProjTreeItem.UDV_Screen || _treeitem.E == Enum_ProjTreeItem.Modbus || _treeitem.E == Enum_ProjTreeItem.PLCControlAxis || _treeitem.E == Enum_ProjTreeItem.PLCControlAxis ||
                                _treeitem.E == Enum_ProjTreeItem.CodeSysPOU)
                            {
                                break;
                            }
                            _canexecute = false;
                            break;
                        }
                    case Enum_MUICommand.CtxMenu_Properties:
                        {
                            // Unlike the folder case, Properties on items has no single-selection
                            // check; a multi-selection passes when all nodes are of the listed
                            // kinds and share one kind.
                            if (_treeitem.E == Enum_ProjTreeItem.MainProgram || _treeitem.E == Enum_ProjTreeItem.Program || _treeitem.E == Enum_ProjTreeItem.FuncBlock || _treeitem.E == Enum_ProjTreeItem.UDV_Screen)
                            {
                                break;
                            }
                            _canexecute = false;
                            break;
                        }
                    case Enum_MUICommand.CtxMenu_CreateParamsFunc:
                        {
                            // Only Inst items qualify, and only when their ladder unit type, or
                            // the ladder type behind an STL or FBD unit, reports CanUseParamsFunc.
                            // A null LadType makes the comparison with true fail, so such a unit
                            // is refused.
                            if (_treeitem.E == Enum_ProjTreeItem.Inst)
                            {
                                if (_treeitem.Data is ILadUnitType && ((ILadUnitType)_treeitem.Data).CanUseParamsFunc())
                                {
                                    _canexecute = true;
                                    break;
                                }
                                if (_treeitem.Data is IStlUnitType && ((IStlUnitType)_treeitem.Data).LadType?.CanUseParamsFunc() == true)
                                {
                                    _canexecute = true;
                                    break;
                                }
                                if (_treeitem.Data is IFbdUnitType && ((IFbdUnitType)_treeitem.Data).LadType?.CanUseParamsFunc() == true)
                                {
                                    _canexecute = true;
                                    break;
                                }
                            }
                            _canexecute = false;
                            break;
                        }
                    case Enum_MUICommand.Paste:
                    case Enum_MUICommand.PasteSpecial:
                        {
                            // Paste and PasteSpecial on items target MainProgram, Program or
                            // StBlock; unlike the folder rule, no single-selection check is made
                            // here.
                            if (_treeitem.E == Enum_ProjTreeItem.MainProgram || _treeitem.E == Enum_ProjTreeItem.Program || _treeitem.E == Enum_ProjTreeItem.StBlock)
                            {
                                break;
                            }
                            _canexecute = false;
                            break;
                        }
                    default:
                        {
                            _canexecute = false;
                            break;
                        }
                }
                if (!_canexecute)
                {
                    break;
                }
                // Same kind check as for folders. Example: Copy on a MainProgram and a Program
                // fails here, because MainProgram and Program are different kinds even though each
                // passes alone.
                if (_fe2 != null)
                {
                    if (_fe != null)
                    {
                        if (_fe != _fe2)
                        {
                            _canexecute = false;
                            break;
                        }
                    }
                    _fe = _fe2;
                }
            }
            return _canexecute;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Routed execution uses the same command mapping as CommandBinding_CanExecute, so both
            // paths act on one IMCommand.
            Execute(MCommand.Get(e.Command));
        }

        public void Execute(IMCommand _command)
        {
            // Only IProjTreeItem nodes are acted on; other selected nodes are filtered out here,
            // while CanExecute refuses the whole selection when one is present.
            List<IProjTreeItem> items = UI_Tree.SelectedItems.Where(_item => _item is IProjTreeItem).Cast<IProjTreeItem>().ToList();
            IProjTreeItem selected = GetSelectedItem();
            if (items == null)
            {
                return;
            }
            if (items.Count() == 0)
            {
                return;
            }
            // Nothing runs unless there is both a non-empty selection and a selected item from
            // GetSelectedItem.
            if (selected == null)
            {
                return;
            }
            switch (_command?.E)
            {
                case Enum_MUICommand.CtxMenu_AddFolder:
                    {
                        // A new folder goes under the selected folder with the same folder kind as
                        // its parent. The NewFolder resource text is made unique among the
                        // parent's children by comparing their header text, and the new node is
                        // added to the parent's view. Other folder kinds and non-folder items are
                        // left as they are.
                        if (selected.E == Enum_ProjTreeItem.Folder)
                        {
                            if (selected.F == Enum_ProjTreeFolder.Sub)
                            {
                                String _name = Draverio.Common.Properties.Resources.NewFolder;
                                _name = selected.View.Children.GetUniqueName(_name, tree => tree.Data.Header.ToString());
                                ProjTreeFolder _folder = new ProjTreeFolder((ProjTreeItem)selected, _name);
                                ProjTreeItem _item = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Sub, _folder);
                                selected.View.Add(_item);
                            }
                            if (selected.F == Enum_ProjTreeFolder.FuncBlock)
                            {
                                String _name = Draverio.Common.Properties.Resources.NewFolder;
                                _name = selected.View.Children.GetUniqueName(_name, tree => tree.Data.Header.ToString());
                                ProjTreeFolder _folder = new ProjTreeFolder((ProjTreeItem)selected, _name);
                                ProjTreeItem _item = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, _folder);
                                selected.View.Add(_item);
                            }
                            if (selected.F == Enum_ProjTreeFolder.CodeSysPOU)
                            {
                                String _name = Draverio.Common.Properties.Resources.NewFolder;
                                _name = selected.View.Children.GetUniqueName(_name, tree => tree.Data.Header.ToString());
                                ProjTreeFolder _folder = new ProjTreeFolder((ProjTreeItem)selected, _name);
                                ProjTreeItem _item = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.CodeSysPOU, _folder);
                                selected.View.Add(_item);
                            }
                        }
                    }
                    break;
                case Enum_MUICommand.CtxMenu_Properties:
                    {
                        // The node data is tried as folder, ladder, function block and UDV screen
                        // in that order, and the first match opens its settings dialog. Data of
                        // none of these types on a UDV_Project folder node opens the project-wide
                        // UDV settings instead.
                        ILad _selectedlad = selected.Data as ILad;
                        IFuncBlock _selectedfbk = selected.Data as IFuncBlock;
                        IProjTreeFolder _selectedfolder = selected.Data as IProjTreeFolder;
                        IUDVScreen _selectedudvscr = selected.Data as IUDVScreen;
                        if (_selectedfolder != null)
                        {
                            App.MC.ModifyFolder(_selectedfolder);
                            break;
                        }
                        if (_selectedlad != null)
                        {
                            App.MC.ModifyLadderAttributes(_selectedlad);
                            break;
                        }
                        if (_selectedfbk != null)
                        {
                            App.MC.ModifyFuncBlockAttributes(_selectedfbk);
                            break;
                        }
                        if (_selectedudvscr != null)
                        {
                            App.MC.UDVScreenSetting(_selectedudvscr);
                            break;
                        }
                        if (selected.F == Enum_ProjTreeFolder.UDV_Project)
                        {
                            App.MC.UDVProjectSetting(App.MC.UDV);
                            break;
                        }
                    }
                    break;
                case Enum_MUICommand.CtxMenu_Rename:
                    {
                        // Rename checks the password for the focused item only, then starts
                        // in-place editing on the tree.
                        App.MW.CheckPassword(new IProjTreeItem[] { selected }, () => UI_Tree.Rename());
                    }
                    break;
                case Enum_MUICommand.CtxMenu_Delete:
                    {
                        // Delete, Copy, Cut and Paste run only through CheckPassword over the
                        // selected items, which receives the action as a callback.
                        App.MW.CheckPassword(items, () => Delete(selected, items));
                    }
                    break;
                case Enum_MUICommand.Copy:
                    {
                        App.MW.CheckPassword(items, () => Copy(selected, items));
                    }
                    break;
                case Enum_MUICommand.Cut:
                    {
                        App.MW.CheckPassword(items, () =>
                        {
                            // Copy must come before Delete, so the items are captured while they
                            // are still in the tree.
                            Copy(selected, items);
                            Delete(selected, items);
                        });
                    }
                    break;
                case Enum_MUICommand.Paste:
                    {
                        App.MW.CheckPassword(items, () => Paste(selected));
                    }
                    break;
                case Enum_MUICommand.CtxMenu_CreateParamsFunc:
                    {
                        // The ladder unit type comes from the node data directly, or from the
                        // LadType of an STL or FBD unit; if none is found the command does
                        // nothing.
                        ILadUnitType _ladtype = selected?.Data as ILadUnitType;
                        if (_ladtype == null)
                        {
                            _ladtype = (selected?.Data as IStlUnitType)?.LadType ?? (selected?.Data as IFbdUnitType)?.LadType;
                        }
                        if (_ladtype != null)
                        {
                            // The dialog returns the name of the function to insert; a null or
                            // empty name ends the command with no change.
                            String _funcname = App.MC.ShowCreateParamsFuncDialog(_ladtype);
                            if (!String.IsNullOrEmpty(_funcname))
                            {
                                IProject _pro = App.MC.Pro;
                                IFunc _func = null;
                                if (_pro != null)
                                {
                                    // The break leaves only the inner loop, so when several
                                    // function blocks hold a function of that name, the match in
                                    // the last such block is used.
                                    foreach (IFuncBlock _fbk in _pro.Fbks)
                                    {
                                        foreach (IFunc _fb in _fbk)
                                        {
                                            if (_fb.Name == _funcname)
                                            {
                                                _func = _fb;
                                                break;
                                            }
                                        }
                                    }
                                    if (_func != null)
                                    {
                                        // The found function's ladder type replaces the selected
                                        // one and is inserted in the same form as the selected
                                        // node: as is for a ladder unit, or through its StlType or
                                        // FbdType for STL or FBD units.
                                        _ladtype = _func.GetLadType();
                                        if (_ladtype != null)
                                        {
                                            // With App.MC.GXW3Pro set, the unit goes into the
                                            // active GXW3 ladder view, otherwise into the active
                                            // LadView; with no active view nothing is inserted.
                                            if (App.MC?.GXW3Pro != null)
                                            {
                                                IGXW3LadView _lv = App.GXW3LV.ActivedItem;
                                                if (_lv != null)
                                                {
                                                    if (selected?.Data is ILadUnitType)
                                                    {
                                                        ILadUnitType _ut = _ladtype;
                                                        _lv.CmdAdd(_ut, new String[] { _funcname });
                                                    }
                                                    if (selected?.Data is IStlUnitType)
                                                    {
                                                        IStlUnitType _ut = _ladtype.StlType;
                                                        _lv.CmdAdd(_ut, new String[] { _funcname });
                                                    }
                                                    if (selected?.Data is IFbdUnitType)
                                                    {
                                                        IFbdUnitType _ut = _ladtype.FbdType;
                                                        _lv.CmdAdd(_ut, new String[] { _funcname });
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                LadView _lv = (LadView)App.LV.ActivedItem;
                                                if (_lv != null)
                                                {
                                                    if (selected?.Data is ILadUnitType)
                                                    {
                                                        ILadUnitType _ut = _ladtype;
                                                        _lv.CmdAdd(_ut, new String[] { _funcname }, false);
                                                    }
                                                    if (selected?.Data is IStlUnitType)
                                                    {
                                                        IStlUnitType _ut = _ladtype.StlType;
                                                        _lv.CmdAdd(_ut, new String[] { _funcname }, false);
                                                    }
                                                    if (selected?.Data is IFbdUnitType)
                                                    {
                                                        IFbdUnitType _ut = _ladtype.FbdType;
                                                        _lv.CmdAdd(_ut, new String[] { _funcname }, false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        private void OnProjectPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
        }

        private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void OnLadCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset event carries no item lists, so the whole tree is rebuilt instead of being
            // updated item by item.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }
            // Old items are handled before new ones, so for Replace and Move events the old node
            // is unhooked and removed before the new or moved item is hooked and added back.
            if (e.OldItems != null)
            {
                foreach(ILad _item in e.OldItems)
                {
                    // Unsubscribing with a newly made delegate works because delegates compare
                    // equal when their target and method match.
                    _item.PropertyChanging -= new PropertyChangingEventHandler(OnLadPropertyChanging);
                    _item.PropertyChanged -= new PropertyChangedEventHandler(OnLadPropertyChanged);
                    // listenedlads mirrors the ladders whose handlers are attached, so the list
                    // and the subscriptions must change together.
                    listenedlads.Remove(_item);
                    Remove(_item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (ILad _item in e.NewItems)
                {
                    // New ladders get their change handlers before their node is added, so their
                    // property changes reach OnLadPropertyChanging and OnLadPropertyChanged.
                    _item.PropertyChanging += new PropertyChangingEventHandler(OnLadPropertyChanging);
                    _item.PropertyChanged += new PropertyChangedEventHandler(OnLadPropertyChanged);
                    listenedlads.Add(_item);
                    Add(_item);
                }
            }
        }

        private void OnFbkCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same reset rule as for ladders: the full tree is rebuilt and the item lists are not
            // read.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }
            if (e.OldItems != null)
            {
                foreach (IFuncBlock _item in e.OldItems)
                {
                    _item.PropertyChanging -= new PropertyChangingEventHandler(OnFbkPropertyChanging);
                    _item.PropertyChanged -= new PropertyChangedEventHandler(OnFbkPropertyChanged);
                    // Function blocks are also hooked on CodeChanged, so code edits reach
                    // OnFbkCodeChanged; all three handlers are removed and added together to keep
                    // listenedfbks in step.
                    _item.CodeChanged -= new FuncBlockChangedEventHandler(OnFbkCodeChanged);
                    listenedfbks.Remove(_item);
                    Remove(_item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (IFuncBlock _item in e.NewItems)
                {
                    _item.PropertyChanging += new PropertyChangingEventHandler(OnFbkPropertyChanging);
                    _item.PropertyChanged += new PropertyChangedEventHandler(OnFbkPropertyChanged);
                    _item.CodeChanged += new FuncBlockChangedEventHandler(OnFbkCodeChanged);
                    listenedfbks.Add(_item);
                    Add(_item);
                }
            }
        }

        private void OnStCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ST collections follow the ladder pattern, with their own handlers and the
            // listenedsts list.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Reset();
                return;
            }
            if (e.OldItems != null)
            {
                // Each removed ST item loses both handlers and its listenedsts entry before its
                // node leaves the tree.
                foreach (ISt _item in e.OldItems)
                {
                    _item.PropertyChanging -= new PropertyChangingEventHandler(OnStPropertyChanging);
                    _item.PropertyChanged -= new PropertyChangedEventHandler(OnStPropertyChanged);
                    listenedsts.Remove(_item);
                    Remove(_item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (ISt _item in e.NewItems)
                {
                    _item.PropertyChanging += new PropertyChangingEventHandler(OnStPropertyChanging);
                    _item.PropertyChanged += new PropertyChangedEventHandler(OnStPropertyChanged);
                    listenedsts.Add(_item);
                    Add(_item);
                }
            }
        }

        private void OnModbusChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the rebuild on this control's UI thread and blocks the
            // raising thread until it finishes, whichever thread changed the collection.
            this.Dispatcher.Invoke(() =>
            {
                // The Modbus subtree is rebuilt from Project.Modbus only once its entry has a
                // view; without a view there is nothing to refresh.
                if(mbsentry.View != null)
                {
                    Reset(Project.Modbus, mbsentry.View);
                }
            });
        }
        private void OnSDOModbusChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same as the Modbus handler, run on the UI thread through Dispatcher.Invoke, but for
            // the SDOModbus collection.
            this.Dispatcher.Invoke(() =>
            {
                // The SDOModbus subtree is rebuilt from Project.SDOModbus into its own entry's
                // view, and only when that view exists.
                if(sdombsentry.View != null)
                {
                    Reset(Project.SDOModbus, sdombsentry.View);
                }
            });
        }
    }
}
