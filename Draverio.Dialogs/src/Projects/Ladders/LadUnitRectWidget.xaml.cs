/*
 * Shows one label and one value box per parameter of a ladder unit, but only when the unit's type
 * has the OutputRect shape. Setting Core moves the PropertyChanged subscription from the old unit
 * to the new one and rebuilds the grid through Reset. A later change to the unit's "Type" property
 * rebuilds it again. Rows are resized to the parameter count, while labels and boxes are only ever
 * added and surplus ones are hidden. Focusing a box raises LadValSelected and opens a shared
 * suggestion popup listing project items whose names start with the box text. Leaving the box
 * writes its text into the value and can replace the unit's type.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// LadUnitRectWidget.xaml 的交互逻辑
    /// </summary>
    public partial class LadUnitRectWidget : UserControl
    {
        #region 构造方法

        /// <summary>
        /// The suggestion popup is created before InitializeComponent, so it already exists
        /// whenever box handlers reach MLadValBox_UpdatePopup. Its target is assigned per box each
        /// time it opens.
        /// </summary>
        public LadUnitRectWidget()
        {
            this.popup = new LadValSpPopup();
            this.popup.Placement = PlacementMode.Bottom;
            this.popup.PlacementTarget = null;
            this.InitializeComponent();
        }

        #endregion

        #region 控件

        /// <summary>
        /// 参数名称文本
        /// </summary>
        private List<MTextBlock> lb_names = new List<MTextBlock>();
        /// <summary>
        /// 参数编辑框
        /// </summary>
        private List<MLadValBox> ui_vals = new List<MLadValBox>();

        #endregion

        #region 依赖属性

        /// <summary>
        /// Core
        /// </summary>
        public ILadUnit Core
        {
            get { return (ILadUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Core
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ILadUnit), typeof(LadUnitRectWidget),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core))
            );
        /// <summary>
        /// Core
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitRectWidget)
            {
                ((LadUnitRectWidget)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Core
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old unit stops a replaced unit's "Type" changes from rebuilding
            // this widget.
            if ((e.OldValue as ILadUnit) != null) ((ILadUnit)e.OldValue).PropertyChanged -= OnUnitPropertyChanged;
            if ((e.NewValue as ILadUnit) != null) ((ILadUnit)e.NewValue).PropertyChanged += OnUnitPropertyChanged;

            // This runs for a null new value too; in that case Reset only clears the boxes'
            // LadVal.
            Reset();
        }

        #endregion

        /// <summary>
        /// 重置
        /// </summary>
        protected void Reset()
        {
            ILadUnit _lu = Core;
            #region 只有长方体中的控件类型是有必要的
            // With no unit, no type, or a non-OutputRect shape, the boxes lose their values and so
            // ignore focus and text events. Labels, rows and visibility are left as they were.
            if (_lu?.Type == null || _lu.Type.Shape.E != Enum_ILadUnitShape.OutputRect)
            {
                for (int i = 0; i < ui_vals.Count; i++)
                {
                    ui_vals[i].LadVal = null;
                }
                return;
            }
            #endregion

            #region 数据参考
            // Trims or adds grid rows until their count matches the parameter count. Each new row
            // is 24 pixels high.
            while (GD_Main.RowDefinitions.Count > _lu.Count) //清除多余行
                GD_Main.RowDefinitions.RemoveAt(GD_Main.RowDefinitions.Count - 1);
            while (GD_Main.RowDefinitions.Count < _lu.Count) //添加行
            {
                RowDefinition _rd = new RowDefinition();
                _rd.Height = new GridLength(24, GridUnitType.Pixel);
                GD_Main.RowDefinitions.Add(_rd);
            }
            // A new control takes the current list count as its row, so the label and box at index
            // i sit in row i. These lists never shrink.
            while (lb_names.Count < _lu.Count) //文字
            {
                MTextBlock _lb = new MTextBlock();
                Grid.SetRow(_lb, lb_names.Count);
                Grid.SetColumn(_lb, 0);
                lb_names.Add(_lb);
                GD_Main.Children.Add(_lb);
            }
            while (ui_vals.Count < _lu.Count) //编辑框
            {
                MLadValBox _vb = new MLadValBox();
                Grid.SetRow(_vb, ui_vals.Count);
                Grid.SetColumn(_vb, 1);

                // Each box is wired once, when it is created, and then reused across rebuilds. Its
                // own dropdown is disabled, and suggestions go through this widget's popup.
                _vb.CanDropDownOpen = false;
                _vb.GotKeyboardFocus += MLadValBox_GotKeyboardFocus;
                _vb.LostKeyboardFocus += MLadValBox_LostKeyboardFocus;
                _vb.TextChanged += MLadValBox_TextChanged;

                ui_vals.Add(_vb);
                GD_Main.Children.Add(_vb);
            }

            for (int i = 0; i < _lu.Count; i++)
            {
                ILadVal _lv = _lu[i];
                MTextBlock _lb = lb_names[i];
                MLadValBox _vb = ui_vals[i];
                // A null parameter hides its pair but keeps its row, so the parameters after it
                // stay at their own indices.
                if (_lv == null) { _lb.Visibility = Visibility.Hidden; _vb.Visibility = Visibility.Hidden; }
                else
                {
                    // The label shows the type's name followed by its full name in parentheses.
                    // For example, Name "D" and FullName "Data" display as "D(Data)".
                    _lb.Text = string.Format("{0}({1})", _lv.Type.Name, _lv.Type.FullName);
                    _vb.LadVal = _lv;
                    _lb.Visibility = Visibility.Visible; _vb.Visibility = Visibility.Visible;
                }
            }
            // Hides controls left over from a unit with more parameters. Clearing each box's
            // LadVal makes its event handlers return early.
            for (int i = _lu.Count; i < lb_names.Count; i++) { lb_names[i].Visibility = Visibility.Hidden; }
            for (int i = _lu.Count; i < ui_vals.Count; i++)
            {
                MLadValBox _vb = ui_vals[i];
                _vb.LadVal = null;
                _vb.Visibility = Visibility.Hidden;
            }
            #endregion

            // Announces the first box's value after a rebuild. If parameter 0 was null, this is
            // whatever value that box already held, which may be null.
            if (_lu.Count > 0)
            {
                MLadValBox _vb = ui_vals.FirstOrDefault();
                if (LadValSelected != null) LadValSelected(this, new LadValSelectedEventArgs(_vb.LadVal));
            }
        }

        #region 智能提示

        /// <summary>
        /// 智能提示控件
        /// </summary>
        private LadValSpPopup popup;

        #endregion


        #region 事件

        /// <summary>
        /// Raised from Reset for the first parameter and whenever a box holding a value gets
        /// keyboard focus.
        /// </summary>
        public event LadValSelectedEventHandler LadValSelected;

        /// <summary>
        /// 得到焦点后的事件
        /// </summary>
        private void MLadValBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Hidden or cleared boxes have no LadVal and are ignored.
            if (!(sender is MLadValBox)) return;
            MLadValBox _vb = (MLadValBox)sender;
            if (_vb.LadVal == null) return;
            if (LadValSelected != null) LadValSelected(this, new LadValSelectedEventArgs(_vb.LadVal));

            MLadValBox_UpdatePopup(_vb);
        }
        /// <summary>
        /// 失去焦点后的事件，可以进行一些处理
        /// </summary>
        private void MLadValBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(sender is MLadValBox)) return;
            MLadValBox _vb = (MLadValBox)sender;
            if (_vb.LadVal == null) return;
            // Text is written into the value only when focus leaves the box. TextChanged refreshes
            // suggestions and commits nothing.
            _vb.LadVal.Text = _vb.Text;

            #region 替换
            ILadUnit _lu = _vb.LadVal.Parent;
            // When the edited value is the key parameter of its parent unit's type, that unit gets
            // the type GetReal returns for the text. If the unit then raises PropertyChanged for
            // "Type", OnUnitPropertyChanged rebuilds this grid.
            if (_lu != null && _lu.Type.KeyId == _vb.LadVal.ID)
            {
                _lu.Type = _lu.Type.GetReal(_vb.Text);
            }
            #endregion
        }

        /// <summary>
        /// 文本改变
        /// </summary>
        private void MLadValBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is MLadValBox)) return;
            MLadValBox _vb = (MLadValBox)sender;
            if (_vb.LadVal == null) return;

            MLadValBox_UpdatePopup(_vb);
        }

        /// <summary>
        /// 更新智能提示框
        /// </summary>
        private void MLadValBox_UpdatePopup(MLadValBox vb)
        {
            // Uses the current project from the App's MC. With no project, the list stays empty
            // and the popup closes.
            IProject _pro = MC.Pro;
            List<Object> _os = new List<Object>();
            #region 弹窗
            if (_pro != null)
            {
                // The value's extended type picks the source. Kinds not listed give an empty list,
                // which closes the popup. Matching is a case-sensitive StartsWith on non-empty
                // names, and empty box text matches every named item.
                switch (vb.LadVal.Type.Ex)
                {
                    case Enum_ILadValTypeEx.SubRoutine:
                        // Subroutine suggestions skip the main ladder.
                        _os.AddRange(from _lad in _pro.Lads
                                     where !_lad.IsMain && !string.IsNullOrEmpty(_lad.Name) && _lad.Name.StartsWith(vb.Text)
                                     select (Object)_lad);
                        break;
                    case Enum_ILadValTypeEx.FuncBlock:
                        _os.AddRange(from _func in _pro.Funcs
                                     where !string.IsNullOrEmpty(_func.Name) && _func.Name.StartsWith(vb.Text)
                                     select (Object)_func);
                        break;
                    case Enum_ILadValTypeEx.STBlock:
                        _os.AddRange(from _st in _pro.Sts
                                     where !string.IsNullOrEmpty(_st.Name) && _st.Name.StartsWith(vb.Text)
                                     select (Object)_st);
                        break;
                    case Enum_ILadValTypeEx.Modbus:
                        // The Modbus and SDO Modbus lists are walked by index with the same name
                        // filter as the LINQ cases.
                        for (int i = 0, _c = _pro.Modbus.Count; i < _c; i++)
                        {
                            Common.Programs.Modbuses.IModbus _mod = _pro.Modbus[i];
                            if (string.IsNullOrEmpty(_mod.Name) || !_mod.Name.StartsWith(vb.Text)) continue;
                            _os.Add(_mod);
                        }
                        break;
                    case Enum_ILadValTypeEx.SDOModbus:
                        for (int i = 0, _c = _pro.SDOModbus.Count; i < _c; i++)
                        {
                            Common.Programs.Modbuses.ISDOModbus _mod = _pro.SDOModbus[i];
                            if (string.IsNullOrEmpty(_mod.Name) || !_mod.Name.StartsWith(vb.Text)) continue;
                            _os.Add(_mod);
                        }
                        break;
                    case Enum_ILadValTypeEx.DxfBlockName:
                        foreach (Common.Programs.PlsBlocks.IPlsBlockImage _p in _pro.Pbks)
                        {
                            if (string.IsNullOrEmpty(_p.Name) || !_p.Name.StartsWith(vb.Text)) continue;
                            _os.Add(_p);
                        }
                        break;
                }
            }
            #endregion
            #region 消息弹出框
            // The item list is replaced on every call. Anchoring to the calling box lets one popup
            // follow whichever box is being edited.
            popup.ItemsSource = _os;
            if (_os.Count > 0)
            {
                popup.PlacementTarget = vb;
                popup.IsOpen = true;
            } else
            {
                popup.IsOpen = false;
                popup.PlacementTarget = null;
            }
            #endregion
        }

        /// <summary>
        /// 梯形图单元属性改变
        /// </summary>
        private void OnUnitPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only a change to "Type" rebuilds the grid; other unit property changes are ignored.
            if (e.PropertyName == "Type") Reset();
        }

        #endregion
    }
}
