/*
 * Lets the user choose what a mapped source, such as a hardware port or a PDO entry, is mapped to,
 * and applies that choice. Source is read fresh from DataContext by every handler; _Init copies
 * its current mapping into the controls each time the control becomes visible. OnSelectedChanged,
 * _SetValueRange and _UpdateTBMsg then keep the visible panels, value limits and address preview
 * in step with the chosen category. OnEnsure builds a new IOMapped from the controls, checks it
 * against the assigned mappings in App.MC.Pro.MC.IOMA and handles the partner port of high-speed
 * ports before raising Yes or No. The high-speed, pulse-mode, doubling and filter controls write
 * to the source as soon as they change, not on confirm.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Core.MotionControls.Bus.Wrappers;
using Draverio.Core.MotionControls.Hardwares;
using Draverio.Core.MotionControls.Hardwares.HwPorts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Dialogs {
    /// <summary>
    /// MappedPortDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MappedPortDialog : UserControl, IDialog {
        /// <summary> 十进制整数转码为等效的二进制八进制格式 </summary>
        public static int IntToDex(int value) {
            // Reads value three bits at a time from the low end and writes each octal digit as a
            // decimal digit. For example, 64 becomes 0, then 0, then 1, giving 100. A zero or
            // negative value skips the loop and returns 0.
            int ret = 0;
            for (int i = 1; value > 0; value >>= 3, i *= 10)
                ret += (value & 0x7) * i;
            return ret;
        }

        /// <summary>
        /// Created once in the constructor and reused by OnShowSettingDialog for analog sources;
        /// its Port and category are set again before each showing.
        /// </summary>
        private AnalogPortConfigDialog analogcfg;

        /// <summary>
        /// The shared settings dialog for every source that is not analog, reused in the same way
        /// as analogcfg.
        /// </summary>
        private DigitalPortConfigDialog digitalcfg;

        /// <summary>
        /// Both settings dialogs are built here once, so their state lives as long as this control.
        /// </summary>
        public MappedPortDialog() {
            InitializeComponent();
            analogcfg = new AnalogPortConfigDialog();
            digitalcfg = new DigitalPortConfigDialog();
            EnsureButton.Click += OnEnsure;
            CancelButton.Click += OnCancel;
            // The range text follows what is typed in the value and bit boxes.
            TB_Value.TextChanged += (sender, e) => OnValueChanged(sender, null);
            // Null is passed as the event args because OnValueChanged reads only the selected
            // category.
            TB_Bit.TextChanged += (sender, e) => OnValueChanged(sender, null);
        }

        #region IDialog Members

        /// <summary>
        /// The same resource string is returned whatever the source is.
        /// </summary>
        public object Title {
            get { return Draverio.Common.Properties.Resources.MC_IO_Mapping; }
        }

        /// <summary>
        /// Null whenever DataContext is not an IMappedSource. The handlers that read it then return
        /// before touching any control.
        /// </summary>
        public IMappedSource Source {
            get { return DataContext as IMappedSource; }
        }

        #endregion

        /// <summary>
        /// Copies the source's current mapping into the controls: first the high-speed switch, then
        /// the category, then the value, bit or item boxes, and last the preview text and the
        /// doubling panel. Joint and LadderAxis items are not set here; OnSelectedChanged selects
        /// them from Mapped.Index1.
        /// </summary>
        private void _Init() {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            // Only universal ports that report high-speed support, and are not IMHighOutputPort,
            // can get the high-speed switch. For an input, the port's position in its parent must
            // be even: positions 0 and 2 qualify, position 3 does not.
            if (_src is IUniversalPort) {
                IUniversalPort _uport = _src as IUniversalPort;
                if (_uport.SupportHighSpeed) {
                    if (!(_uport is IMHighOutputPort)) {
                        //判断: 当前端口若为输入端口，则只有偶数端口才有高速功能
                        if (!_uport.IsInput || _uport.Parent.IndexOf(_uport) % 2 == 0) {
                            //判断完后允许高速功能开关出现
                            CB_HighSpeed.Visibility = Visibility.Visible;
                            CB_HighSpeed.IsChecked = _uport.IsHighSpeed;
                        }
                    }
                }
            }
            // On an Esu device a high-speed IHighInputPort always starts on the first category. In
            // every other case the current category's position in SupportedCategories is used; a
            // category missing from that list gives -1, which leaves the combo box with no
            // selection.
            if (_dev?.Series?.E == Enum_DeviceSeries.Esu && _src is IHighInputPort &&
                (_src as IHighInputPort).IsHighSpeed)
                CB_Type.SelectedIndex = 0;
            else
                CB_Type.SelectedIndex =
                    _src.SupportedCategories.ToList().IndexOf(_src.Mapped.Category);
            // Each group fills the same controls that OnEnsure reads back for that category, so
            // that confirming without edits builds the same indexes again.
            switch (_src.Mapped?.Category?.E) {
                case Enum_SupportedCategory.X:
                case Enum_SupportedCategory.Y:
                case Enum_SupportedCategory.MD_In:
                case Enum_SupportedCategory.SD_Out:
                case Enum_SupportedCategory.SM_In:
                case Enum_SupportedCategory.SM_Out:
                case Enum_SupportedCategory.M:
                    // Index1 goes into the value box as a raw number; for X and Y the preview
                    // shows it in octal digits through _GetOffset.
                    TB_Value.ValueD = _src.Mapped.Index1.Value;
                    break;
                case Enum_SupportedCategory.DM:
                case Enum_SupportedCategory.CV:
                case Enum_SupportedCategory.D:
                    TB_Value.ValueD = _src.Mapped.Index1.Value;
                    //如果有第二个索引值，则赋予第二个
                    if (_src.Mapped.Index2 != null)
                        TB_Bit.ValueD = _src.Mapped.Index2.Value;
                    break;
                case Enum_SupportedCategory.D_Bit:
                case Enum_SupportedCategory.DM_Bit:
                    // Index2 is read here without a null check, so D_Bit and DM_Bit mappings are
                    // expected to carry both indexes, as OnEnsure builds them.
                    TB_Value.ValueD = _src.Mapped.Index1.Value;
                    TB_Bit.ValueD = _src.Mapped.Index2.Value;
                    break;
                case Enum_SupportedCategory.Axis_In:
                case Enum_SupportedCategory.Axis_Out:
                    // Index1 is a position in the full Axis_List, and Index2 is the position in
                    // the axis combo box.
                    CB_Item.SelectedItem = MotionConstant.Axis_List[_src.Mapped.Index1.Value];
                    CB_Axis.SelectedIndex = _src.Mapped.Index2.Value;
                    break;
                case Enum_SupportedCategory.Sys_In:
                case Enum_SupportedCategory.Sys_Out:
                    // Index1 is a position in the full Sys_List, matching the lookup in OnEnsure.
                    CB_Item.SelectedItem = MotionConstant.Sys_List[_src.Mapped.Index1.Value];
                    break;
                case Enum_SupportedCategory.Hand:
                    CB_Item.SelectedItem = MotionConstant.Hand_List[_src.Mapped.Index1.Value];
                    break;
                case Enum_SupportedCategory.Spindle:
                    CB_Item.SelectedItem = MotionConstant.Spindle_List[_src.Mapped.Index1.Value];
                    break;
            }
            // Runs after the boxes are filled, so the preview reflects the restored numbers rather
            // than the previous ones.
            _UpdateTBMsg(_src.Mapped.Category.E);
            _UpdateDoubling();
        }

        /// <summary>
        /// Hides every category-specific panel and clears the preview before OnSelectedChanged
        /// shows the ones the new category needs. The filter, pulse, doubling and settings controls
        /// are not touched here; other methods set them.
        /// </summary>
        private void _Reset() {
            SP_Range.Visibility = Visibility.Hidden;
            SP_Bit.Visibility = Visibility.Hidden;
            TB_Range.Text = string.Empty;
            SP_Bit.Visibility = Visibility.Hidden;
            CB_Axis.Visibility = Visibility.Hidden;
            SP_Combox.Visibility = Visibility.Hidden;
            SP_Equi.Visibility = Visibility.Hidden;
            CB_CmdDir.Visibility = Visibility.Hidden;
        }

        #region IDialog Members

        /// <summary>
        /// Raised after a new mapping has been written to the source.
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// Raised by Cancel, and by OnEnsure when the user declines to clear a partner port; in
        /// that case the old mapping is restored first.
        /// </summary>
        public event RoutedEventHandler No;

        #endregion

        /// <summary>
        /// Builds the new mapping from the controls for the selected category and tests it for a
        /// conflict. It then settles the partner port of a high-speed port, writes the mapping and
        /// raises Yes. On a conflict it restores the old mapping, shows a warning and raises
        /// neither event. Nothing happens when no category is selected.
        /// </summary>
        private void OnEnsure(object sender, RoutedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            //点击确认按钮
            if (CB_Type.SelectedItem != null) {
                Enum_SupportedCategory _cat =
                    ((SupportedCategory)CB_Type.SelectedItem).E;
                // Starts as NULL, so a category that builds nothing clears the mapping.
                IOMapped _new = IOMapped.NULL;
                IIOMapped _bak = _src.Mapped;
                // The source's mapping is cleared before the conflict check and kept in _bak. So
                // the comparison below is true only when _new is NULL, and clearing a mapping is
                // never reported as a conflict. On conflict, or when clearing the partner port is
                // declined, _bak is put back.
                _src.Mapped = IOMapped.NULL;

                bool _has_assigned = false;
                switch (_cat) {
                    case Enum_SupportedCategory.X:
                    case Enum_SupportedCategory.Y:
                    case Enum_SupportedCategory.MD_In:
                    case Enum_SupportedCategory.SD_Out:
                    case Enum_SupportedCategory.SM_In:
                    case Enum_SupportedCategory.SM_Out:
                    case Enum_SupportedCategory.M:
                        _new = new IOMapped(SupportedCategory.Get(_cat), (int)TB_Value.ValueD);
                        break;
                    case Enum_SupportedCategory.DM:
                    case Enum_SupportedCategory.D:
                    case Enum_SupportedCategory.CV:
                        // A high-speed output keeps two indexes for D, DM and CV, with the bit box
                        // holding the second one. Every other source keeps only the register
                        // number.
                        if (_src is IUniversalPort && (_src as IUniversalPort).IsHighSpeed && !_src.IsInput) {
                            _new = new IOMapped(SupportedCategory.Get(_cat), (int)TB_Value.ValueD, (int)TB_Bit.ValueD);
                        }
                        else
                            _new = new IOMapped(SupportedCategory.Get(_cat), TB_Value.ValueI);
                        break;
                    case Enum_SupportedCategory.DM_Bit:
                    case Enum_SupportedCategory.D_Bit:
                        // The register number and the bit number both come from the integer values
                        // of the boxes, as _Init writes them back.
                        _new = new IOMapped(SupportedCategory.Get(_cat), TB_Value.ValueI, TB_Bit.ValueI);
                        break;
                    case Enum_SupportedCategory.Axis_In:
                    case Enum_SupportedCategory.Axis_Out:
                        // The index is taken in the full Axis_List, not in the filtered item list,
                        // so Axis_Out items keep indexes from 5 upward. _Init reads Index1 back the same
                        // way.
                        var _item_index = Array.IndexOf(MotionConstant.Axis_List, CB_Item.SelectedItem as string);
                        _new = new IOMapped(SupportedCategory.Get(_cat), _item_index,
                                            CB_Axis.SelectedIndex);
                        break;
                    case Enum_SupportedCategory.Sys_In:
                    case Enum_SupportedCategory.Sys_Out:
                        // Sys_Out items keep their Sys_List position, which is 2 or more, as with the
                        // full-list lookup above.
                        _item_index = Array.IndexOf(MotionConstant.Sys_List, CB_Item.SelectedItem as string);
                        _new = new IOMapped(SupportedCategory.Get(_cat), _item_index);
                        break;
                    case Enum_SupportedCategory.Hand:
                        _item_index = Array.IndexOf(MotionConstant.Hand_List, CB_Item.SelectedItem as string);
                        _new = new IOMapped(SupportedCategory.Get(_cat), _item_index);
                        break;
                    case Enum_SupportedCategory.Spindle:
                        _item_index = Array.IndexOf(MotionConstant.Spindle_List, CB_Item.SelectedItem as string);
                        _new = new IOMapped(SupportedCategory.Get(_cat), _item_index);
                        break;
                    case Enum_SupportedCategory.Joint:
                        // The first JOINTS entry means no joint and clears the mapping; any other
                        // entry is stored one lower. For example, entry 2 stores Index1 1, and
                        // OnSelectedChanged adds the 1 back.
                        _item_index = Array.IndexOf(MotionConstant.JOINTS, CB_Item.SelectedItem as string);
                        _new = _item_index == 0 ?
                            IOMapped.NULL : _new = new IOMapped(SupportedCategory.Get(_cat), _item_index - 1);
                        break;
                    case Enum_SupportedCategory.LadderAxis:
                        // The ladder axis is found by its name in the LAC collection, and its ID
                        // is stored rather than its position in the list. An unmatched name clears
                        // the mapping.
                        ILadderAxis _id = new QListFace<ILadderAxis>(App.MC.Pro.MC.LAC).
                            FirstOrDefault(_axis=>_axis.Name.Equals(CB_Item.SelectedItem as string));
                        _new = _id == null ?
                            IOMapped.NULL : new IOMapped(SupportedCategory.Get(_cat), _id.ID);
                        break;
                    default:
                        // An Esu high-speed input with no other category maps to X at the port's
                        // own position in its parent. Other unmatched categories stay NULL.
                        if (_dev?.Series?.E == Enum_DeviceSeries.Esu &&
                             _src is IHighInputPort &&
                            (_src as IHighInputPort).IsHighSpeed)
                            _new = new IOMapped(SupportedCategory.Get(Enum_SupportedCategory.X),
                                 (_src as IUniversalPort).Parent?.IndexOf(_src as IHighInputPort));
                        break;
                }

                // Asks the mapping table whether another source already uses the new mapping. _src
                // no longer holds its own mapping at this point, since it was cleared above.
                _has_assigned = App.MC.Pro.MC.IOMA.IsAssigned(_new);
                if ((IOMapped)_src.Mapped == _new)
                    _has_assigned = false;
                if (_has_assigned) {
                    // A Joint mapping that equals the one already held by the PDO entry's parent is
                    // not counted as a conflict.
                    if ((_new.Category.E == Enum_SupportedCategory.Joint) &&
                        (_src is PdoEntryWrapper) &&
                        (IOMapped)(_src as PdoEntryWrapper).Pdo.Parent.Mapped == _new)
                        _has_assigned = false;
                }
                if (!_has_assigned) {
                    //限制高速输入
                    if (_src is HardwarePort && _src.Type == MappedSourceType.Universal) {
                        IUniversalPort _up = _src as IUniversalPort;
                        if (_up.IsInput) {
                            if (_up is IHighInputPort) {
                                IHighInputPort _hip = _up as IHighInputPort;
                                IHardwarePort _hpt = _hip.GetOtherPort();
                                // A high-speed input in any pulse mode other than INV that gets a
                                // real mapping claims its partner. If the partner is mapped, the
                                // user must agree before it is cleared; the partner is then
                                // frozen. In every other input case the partner is unfrozen.
                                if (_hip.IsHighSpeed &&
                                    _hip.Mode?.E != Enum_PulseInputMode.INV &&
                                    _new != IOMapped.NULL) {
                                    if ((IOMapped)_hpt.Mapped != IOMapped.NULL) {
                                        var _msg2 = string.Format(Draverio.Common.Properties.Resources.MC_Config_Msg_0, _hpt.ShowName, _hip.ShowName);
                                        // Declining puts the old mapping back and closes the dialog
                                        // through No without applying the new mapping.
                                        if (App.MW.ShowYesNo(_msg2) != Enum_MessageBoxResult.YES) {
                                            _src.Mapped = _bak;
                                            No?.Invoke(this, e);
                                            return;
                                        }
                                        _hpt.Clear();
                                    }
                                    _hpt.IsFrozen = true;
                                }
                                else _hpt.IsFrozen = false;
                            }
                        }
                        else if (_up is IHighOutputPort) {
                            // Takes the same confirm, clear and freeze steps as the input branch,
                            // but does not depend on a pulse mode.
                            IHighOutputPort _hop = _up as IHighOutputPort;
                            IHardwarePort _hpt = _hop.GetOtherPort();
                            if (_hop.IsHighSpeed) {
                                // A high-speed output only claims its partner port for Joint or LadderAxis
                                // mappings. Every other case unfreezes the partner.
                                if (_cat == Enum_SupportedCategory.Joint ||
                                    _cat == Enum_SupportedCategory.LadderAxis)
                                    if (_new != IOMapped.NULL) {
                                        if ((IOMapped)_hpt.Mapped != IOMapped.NULL) {
                                            var _msg2 = string.Format(Draverio.Common.Properties.Resources.MC_Config_Msg_0, _hpt.ShowName, _hop.ShowName);
                                            if (App.MW.ShowYesNo(_msg2) != Enum_MessageBoxResult.YES) {
                                                _src.Mapped = _bak;
                                                No?.Invoke(this, e);
                                                return;
                                            }
                                            _hpt.Clear();
                                        }
                                        _hpt.IsFrozen = true;
                                    }
                                    else _hpt.IsFrozen = false;
                                else _hpt.IsFrozen = false;
                            }
                            else _hpt.IsFrozen = false;
                        }
                    }
                    // The mapping is written only when there is no conflict. For a Pdo_Eq source,
                    // the equivalency and command-direction values are stored as values 0 and 1,
                    // which OnSelectedChanged reads back from the PDO's parent.
                    _src.Mapped = _new;
                    if (_src.Type == MappedSourceType.Pdo_Eq) {
                        _src.SetValue(0, TB_Equi.ValueD);
                        _src.SetValue(1, CB_CmdDir.IsChecked.Value);
                    }
                }
                // The old mapping goes back so that a rejected choice leaves the source unchanged.
                if (_has_assigned) {
                    _src.Mapped = _bak;
                    App.MW.ShowUnder(Draverio.Common.Properties.Resources.MC_Mapping_Unit_Has_Assigned, Enum_MessageBoxIcon.Warning);
                    return;
                }
                else {
                    Yes?.Invoke(this, e);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes nothing itself. Changes already made through the high-speed, pulse, doubling and
        /// filter controls stay on the source.
        /// </summary>
        private void OnCancel(object sender, RoutedEventArgs e) {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Resets the panels, then shows those the chosen category needs. It sets value and bit
        /// limits for register categories, fills the item list for item categories, and sets the
        /// filter and settings-button visibility for hardware ports. _bas supplies the Y range used
        /// as the bit-box limits for categories that are not bit forms.
        /// </summary>
        private void OnSelectedChanged(object sender, SelectionChangedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            IValBaseType _bas = _dev.Vals.FirstOrDefault(_val => _val.E == Enum_IValBaseType.Y);

            _Reset();
            if (CB_Type.SelectedItem is SupportedCategory) {
                Enum_SupportedCategory _cat =
                    (CB_Type.SelectedItem as ISupportedCategory).E;
                switch (_cat) {
                    case Enum_SupportedCategory.X:
                    case Enum_SupportedCategory.Y:
                    case Enum_SupportedCategory.MD_In:
                    case Enum_SupportedCategory.SD_Out:
                    case Enum_SupportedCategory.SM_In:
                    case Enum_SupportedCategory.SM_Out:
                    case Enum_SupportedCategory.DM:
                    case Enum_SupportedCategory.M:
                    case Enum_SupportedCategory.D:
                    case Enum_SupportedCategory.D_Bit:
                    case Enum_SupportedCategory.CV:
                    case Enum_SupportedCategory.DM_Bit:
                        // Register categories take a typed number, so the range panel and its
                        // preview are shown.
                        SP_Range.Visibility = Visibility.Visible;
                        if (_src is IUniversalPort) {
                            var _uport = _src as IUniversalPort;
                            // The bit box is shown for D_Bit and DM_Bit, and for high-speed output ports
                            // that keep a second index.
                            if (_cat == Enum_SupportedCategory.D_Bit ||
                                _cat == Enum_SupportedCategory.DM_Bit ||
                                (_uport.IsHighSpeed && _src.IsInput == false))
                                SP_Bit.Visibility = Visibility.Visible;
                        }
                        // The value limits are set before the bit limits, and both are set before
                        // the preview is refreshed at the end.
                        _SetValueRange(_cat);
                        if (_cat == Enum_SupportedCategory.D_Bit ||
                            _cat == Enum_SupportedCategory.DM_Bit) {
                            // D_Bit and DM_Bit take a bit number bounded 0 to 15 with NBase 8.
                            TB_Bit.NBase = 8;
                            TB_Bit.Mininum = 0;
                            TB_Bit.Maxinum = 15;
                        }
                        else {
                            // Otherwise the bit box uses the device's Y value range.
                            TB_Bit.NBase = 10;
                            TB_Bit.Mininum = _bas.Start;
                            TB_Bit.Maxinum = _bas.End;
                        }
                        break;
                    case Enum_SupportedCategory.Axis_In:
                    case Enum_SupportedCategory.Axis_Out:
                    case Enum_SupportedCategory.Sys_In:
                    case Enum_SupportedCategory.Sys_Out:
                    case Enum_SupportedCategory.Hand:
                    case Enum_SupportedCategory.Spindle:
                    case Enum_SupportedCategory.LadderAxis:
                    case Enum_SupportedCategory.Joint:
                        SP_Combox.Visibility = Visibility.Visible;
                        if (_cat == Enum_SupportedCategory.Axis_In ||
                            _cat == Enum_SupportedCategory.Axis_Out) {
                            CB_Axis.Visibility = Visibility.Visible;
                        }
                        //根据选择的功能添加相对应的值域
                        CB_Item.ItemsSource = _GetItems(_cat);
                        //若没有选中的值域则默认为0
                        if (CB_Item.SelectedIndex < 0)
                            CB_Item.SelectedIndex = 0;

                        // The equivalency and command direction shown come from the PDO's parent,
                        // and OnEnsure stores them back through SetValue.
                        if (_src.Type == MappedSourceType.Pdo_Eq) {
                            SP_Equi.Visibility = Visibility.Visible;
                            TB_Equi.ValueD = (_src as PdoEntryWrapper).Pdo.Parent.Equivalency;
                            CB_CmdDir.Visibility = Visibility.Visible;
                            CB_CmdDir.IsChecked = (_src as PdoEntryWrapper).Pdo.Parent.CmdDir;
                        }
                        // The 1 is added because entry 0 of JOINTS stands for no joint, which is
                        // why OnEnsure takes 1 off.
                        if (_src.Mapped.Category.E == Enum_SupportedCategory.Joint)
                            CB_Item.SelectedIndex = _src.Mapped.Index1.Value + 1;
                        if (_src.Mapped.Category.E == Enum_SupportedCategory.LadderAxis)
                            CB_Item.SelectedIndex = _src.Mapped.Index1.Value;
                        break;
                }
                // The filter panel is shown only for universal inputs that are not high-speed, and
                // only when the category is not the first one. For example, an input left on index
                // 0 hides the panel.
                if (_src is HardwarePort) {
                    if (_src.Type == MappedSourceType.Universal) {
                        IUniversalPort _up = _src as IUniversalPort;
                        if (_up.IsInput && !_up.IsHighSpeed && CB_Type.SelectedIndex != 0) {
                            SP_Filter.Visibility = Visibility.Visible;
                            CB_Filter.SelectedIndex = (_up as IInputPort).Filter.SelectedIndex;
                        }
                        else
                            SP_Filter.Visibility = Visibility.Hidden;
                        _UpdateBT_SettingVisibility();
                    }
                    // An analog port gets the settings button for every category except the first.
                    if (_src.Type == MappedSourceType.Analog) {
                        if (CB_Type.SelectedIndex != 0)
                            BT_Setting.Visibility = Visibility.Visible;
                        else
                            BT_Setting.Visibility = Visibility.Hidden;
                    }
                }
                // The preview is refreshed last, after _SetValueRange has given the value box its
                // limits and number base for the new category.
                _UpdateTBMsg(_cat);
            }
        }

        private void _UpdateBT_SettingVisibility() {
            IMappedSource _msrc = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_msrc is null) return;
            IUniversalPort _up = _msrc as IUniversalPort;
            // The settings button is shown only for a high-speed output mapped to Joint or LadderAxis.
            if (_up is IHighOutputPort && _up.IsHighSpeed)
                if ((CB_Type.SelectedItem as ISupportedCategory).E ==
                    Enum_SupportedCategory.Joint) {
                    BT_Setting.Visibility = Visibility.Visible;
                    return;
                }
            if (_up is IHighOutputPort && _up.IsHighSpeed)
                if ((CB_Type.SelectedItem as ISupportedCategory).E ==
                    Enum_SupportedCategory.LadderAxis) {
                    BT_Setting.Visibility = Visibility.Visible;
                    return;
                }
            // This line is also reached by a source that is not a universal port, because the
            // is-tests above are false for null.
            BT_Setting.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the pulse panel, then shows it only for high-speed inputs. The combo index is the
        /// mode's enum value, and OnPulseModeChanged maps the index back through ModeList, so
        /// CB_Pulse, ModeList and Enum_PulseInputMode must keep the same order.
        /// </summary>
        private void _UpdatePulseVisibility() {
            IMappedSource _msrc = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_msrc is null) return;
            SP_Pulse.Visibility = Visibility.Hidden;
            IUniversalPort _up = _msrc as IUniversalPort;
            if (_up.IsInput && _up.IsHighSpeed) {
                SP_Pulse.Visibility = Visibility.Visible;
                CB_Pulse.SelectedIndex =
                    (int)((_up as IHighInputPort).Mode.E);
            }
        }

        /// <summary>
        /// Runs as an iterator, so the ladder axis names are read only when the combo box
        /// enumerates the items. A category that is not listed yields an empty sequence.
        /// </summary>
        private IEnumerable<string> _GetItems(Enum_SupportedCategory category) {
            switch (category) {
                case Enum_SupportedCategory.Axis_In:
                    // Axis_In offers the first five Axis_List entries and Axis_Out the rest. Sys_In offers the
                    // first two Sys_List entries and Sys_Out the rest.
                    for (int i = 0; i < 5; ++i)
                        yield return MotionConstant.Axis_List[i];
                    break;
                case Enum_SupportedCategory.Axis_Out:
                    // Starts at 5, where the Axis_In slice ends, and runs to the end of Axis_List.
                    for (int i = 5; i < MotionConstant.Axis_List.Length; ++i)
                        yield return MotionConstant.Axis_List[i];
                    break;
                case Enum_SupportedCategory.Sys_In:
                    for (int i = 0; i < 2; ++i)
                        yield return MotionConstant.Sys_List[i];
                    break;
                case Enum_SupportedCategory.Sys_Out:
                    for (int i = 2; i < MotionConstant.Sys_List.Length; ++i)
                        yield return MotionConstant.Sys_List[i];
                    break;
                case Enum_SupportedCategory.Hand:
                    foreach (string s in MotionConstant.Hand_List)
                        yield return s;
                    break;
                case Enum_SupportedCategory.Spindle:
                    foreach (string s in MotionConstant.Spindle_List)
                        yield return s;
                    break;
                case Enum_SupportedCategory.Joint:
                    foreach (string s in MotionConstant.JOINTS)
                        yield return s;
                    break;
                case Enum_SupportedCategory.LadderAxis:
                    foreach (var _axis in new QListFace<ILadderAxis>(App.MC.Pro.MC.LAC))
                        yield return _axis.Name;
                    break;
            }
        }

        /// <summary>
        /// Register categories take their limits and number base from the value system. Fixed
        /// ranges are decimal, with MD_In giving 0 to 7, for example. A category that is not listed
        /// leaves the value box limits unchanged.
        /// </summary>
        private void _SetValueRange(Enum_SupportedCategory category) {
            IValSystem _vs = App.VS;
            IValBaseType _bas = null;
            int? _start = null, _end = null;
            switch (category) {
                case Enum_SupportedCategory.X:
                    _bas = _vs.GetBase("X");
                    break;
                case Enum_SupportedCategory.Y:
                    _bas = _vs.GetBase("Y");
                    break;
                case Enum_SupportedCategory.MD_In:
                    _start = 0;
                    _end = 8;
                    break;
                case Enum_SupportedCategory.SD_Out:
                    _start = 0;
                    _end = 8;
                    break;
                case Enum_SupportedCategory.SM_In:
                    _start = 0;
                    _end = 64;
                    break;
                case Enum_SupportedCategory.SM_Out:
                    _start = 0;
                    _end = 64;
                    break;
                case Enum_SupportedCategory.M:
                    _bas = _vs.GetBase("M");
                    break;
                case Enum_SupportedCategory.DM:
                case Enum_SupportedCategory.DM_Bit:
                    _bas = _vs.GetBase("DM");
                    break;
                case Enum_SupportedCategory.D:
                case Enum_SupportedCategory.D_Bit:
                    _bas = _vs.GetBase("D");
                    break;
                case Enum_SupportedCategory.CV:
                    _start = 200;
                    _end = 56;
                    break;
            }
            if (_bas != null) {
                TB_Value.Mininum = _bas.Start;
                TB_Value.Maxinum = _bas.End;
                TB_Value.NBase = _bas.NBase;
            }
            else if (_start != null && _end != null) {
                TB_Value.Mininum = _start.Value;
                // Fixed ranges hold a start and a count, giving a maximum of start + count − 1. For
                // example, SM_In with 0 and 64 gives a Maxinum of 63, and CV with 200 and 56 gives 255.
                TB_Value.Maxinum = _start.Value + _end.Value - 1;
                TB_Value.NBase = 10;
            }
        }

        /// <summary>
        /// Categories chosen from a list get an empty prefix, and _GetOffset gives -1 for them.
        /// </summary>
        private string _GetTitle(Enum_SupportedCategory category) {
            switch (category) {
                // The prefix follows the value base chosen in _SetValueRange: SM_In and SM_Out both
                // show as SM, and the bit forms as their register.
                case Enum_SupportedCategory.X:
                    return "X";
                case Enum_SupportedCategory.Y:
                    return "Y";
                case Enum_SupportedCategory.MD_In:
                    return "MD";
                case Enum_SupportedCategory.SD_Out:
                    return "SD";
                case Enum_SupportedCategory.SM_In:
                case Enum_SupportedCategory.SM_Out:
                    return "SM";
                case Enum_SupportedCategory.M:
                    return "M";
                case Enum_SupportedCategory.DM:
                case Enum_SupportedCategory.DM_Bit:
                    return "DM";
                case Enum_SupportedCategory.D_Bit:
                case Enum_SupportedCategory.D:
                    return "D";
                case Enum_SupportedCategory.CV:
                    return "CV";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Turns the number in the value box into the address shown in the preview. X and Y are
        /// shown in octal digits, the plain registers unchanged, and the special areas at a fixed
        /// base. For example, SM_In value 5 gives 0x44 + 5 = 73, and SM_Out value 5 gives 9.
        /// </summary>
        private int _GetOffset(Enum_SupportedCategory category, int value) {
            switch (category) {
                case Enum_SupportedCategory.X:
                case Enum_SupportedCategory.Y:
                    return IntToDex(value);
                case Enum_SupportedCategory.D:
                case Enum_SupportedCategory.DM:
                case Enum_SupportedCategory.M:
                case Enum_SupportedCategory.CV:
                case Enum_SupportedCategory.D_Bit:
                case Enum_SupportedCategory.DM_Bit:
                    return value;
                case Enum_SupportedCategory.MD_In:
                    // For example, MD_In value 3 gives 0x03AC + 6 = 946, and SD_Out value 1 gives 0x019A
                    // + 2 = 412.
                    return 0x03AC + 2 * value;
                case Enum_SupportedCategory.SD_Out:
                    return 0x019A + 2 * value;
                case Enum_SupportedCategory.SM_In:
                    return 0x44 + value;
                case Enum_SupportedCategory.SM_Out:
                    return 0x04 + value;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The event args are ignored, which is what lets the constructor's TextChanged handlers
        /// pass null.
        /// </summary>
        private void OnValueChanged(object sender, PropertyChangedEventArgs e) {
            if (CB_Type.SelectedItem is SupportedCategory) {
                Enum_SupportedCategory _cat =
                    (CB_Type.SelectedItem as ISupportedCategory).E;
                _UpdateTBMsg(_cat);
            }
        }

        /// <summary>
        /// Builds the preview in the form "(prefix offset suffix)". A high-speed output replaces
        /// any suffix with the bit box in octal digits: D value 100 with bit 9 shows "(D100[Y11])".
        /// </summary>
        private void _UpdateTBMsg(Enum_SupportedCategory category) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            string _prefix = _GetTitle(category);
            // For example, X value 10 shows "(X12)", and D_Bit value 5 with bit 3 shows "(D5.3)".
            int _offset = _GetOffset(category, TB_Value.ValueI);
            string _dex =
                category == Enum_SupportedCategory.D_Bit ||
                category == Enum_SupportedCategory.DM_Bit ?
                $".{TB_Bit.ValueI}" : "";
            if (_src is IUniversalPort && (_src as IUniversalPort).IsHighSpeed && _src.IsInput == false)
                _dex = $"[Y{IntToDex(TB_Bit.ValueI)}]";
            TB_Range.Text = $"({_prefix}{_offset}{_dex})";
        }

        /// <summary>
        /// The doubling panel appears only in ab pulse mode. Doubling 1 selects index 0 and 2
        /// selects index 1; any other value selects index 2, which OnDoublingChanged writes back as
        /// 4.
        /// </summary>
        private void _UpdateDoubling() {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;

            if (_src is null) return;
            if (_src is IHighInputPort &&
                (_src as IHighInputPort).Mode?.E == Enum_PulseInputMode.ab) {
                IHighInputPort _hip = (IHighInputPort)_src;
                SP_Doubling.Visibility = Visibility.Visible;
                if (_hip.Doubling == 1)
                    CB_Doubling.SelectedIndex = 0;
                else if (_hip.Doubling == 2)
                    CB_Doubling.SelectedIndex = 1;
                else CB_Doubling.SelectedIndex = 2;
            }
            else
                SP_Doubling.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Writes the high-speed flag to the port immediately. SupportedCategories is then
        /// announced as changed before index 0 is selected, so that index refers to the rebuilt
        /// list. The type combo box is hidden for high-speed input ports.
        /// </summary>
        private void CheckedChanged(object sender, RoutedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            CheckBox _cb = sender as CheckBox;
            IUniversalPort _up = _src as IUniversalPort;
            _up.IsHighSpeed = _cb.IsChecked.Value;
            _src.RaisePropertyChanged("SupportedCategories");
            CB_Type.SelectedIndex = 0;
            CB_Type.Visibility = _up is IInputPort && _up.IsHighSpeed ?
                Visibility.Hidden : Visibility.Visible;
            _UpdateBT_SettingVisibility();
            _UpdatePulseVisibility();
        }

        /// <summary>
        /// The IsLoaded check keeps selections made while the control is not loaded from being
        /// written to the port. Doubling is refreshed after the write because only ab mode shows
        /// that panel.
        /// </summary>
        private void OnPulseModeChanged(object sender, SelectionChangedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            if (IsLoaded) {
                (_src as HighInputPort).Mode =
                    (_src as HighInputPort).ModeList[CB_Pulse.SelectedIndex];
                _UpdateDoubling();
            }
        }

        /// <summary>
        /// Combo positions 0, 1 and 2 map to doubling factors 1, 2 and 4, the reverse of
        /// _UpdateDoubling.
        /// </summary>
        private void OnDoublingChanged(object sender, SelectionChangedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            if (IsLoaded) {
                switch (CB_Doubling.SelectedIndex) {
                    case 0: (_src as HighInputPort).Doubling = 1; break;
                    case 1: (_src as HighInputPort).Doubling = 2; break;
                    case 2: (_src as HighInputPort).Doubling = 4; break;
                }
            }
        }

        /// <summary>
        /// The combo index is a position in InputFilter.List; OnSelectedChanged selects it from the
        /// port filter's SelectedIndex.
        /// </summary>
        private void OnFilterChanged(object sender, SelectionChangedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            if (IsLoaded)
                (_src as InputPort).Filter =
                    InputFilter.List[CB_Filter.SelectedIndex];
        }

        /// <summary>
        /// Analog sources open the analog settings dialog and every other source opens the digital
        /// one. Each is given the category chosen in CB_Type, which may not have been confirmed
        /// yet.
        /// </summary>
        private void OnShowSettingDialog(object sender, RoutedEventArgs e) {
            IMappedSource _src = Source;
            IDevice _dev = App.MC.Pro?.Device;
            if (_src is null) return;
            if (_src.Type == MappedSourceType.Analog) {
                AnalogPortConfigDialog _dlg = analogcfg;
                _dlg.Port = _src as IHardwarePort;
                _dlg.FutureCategory(CB_Type.SelectedItem as ISupportedCategory);
                App.MW.DialogEnter(_dlg);
                return;
            }
            DigitalPortConfigDialog _ddlg = digitalcfg;
            _ddlg.Port = _src as IHardwarePort;
            _ddlg.FutureCategory(CB_Type.SelectedItem as ISupportedCategory);
            App.MW.DialogEnter(_ddlg);
            return;
        }

        /// <summary>
        /// _Init runs each time the control becomes visible, so a reopened dialog reloads from its
        /// current DataContext. Becoming hidden runs nothing.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty &&
                IsVisible) {
                _Init();
            }
        }
    }
}
