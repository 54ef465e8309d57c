/*
 * Shows the IUDVTable held in the Core dependency property in the data grid UI_DataGrid. Setting
 * Core moves the ColumnsChanged subscription to the new table. It then builds the brush list and
 * text settings, rebuilds the columns and fills the rows. Setting Core to null empties the columns
 * and rows. After that, a ColumnsChanged event rebuilds only the columns. The control's IsEnabled
 * follows the root object it was built with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.Fonts;
using Draverio.UDVs;
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVWpfTable ：表格
    /// </summary>
    public partial class UDVWpfTable
        : UserControl
    {
        /// <summary>
        /// 内容依赖属性 ：目标对象
        /// </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register("Core",
                  typeof(IUDVTable), typeof(UDVWpfTable),
                  new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// Serves as the IsEnabled binding source and is cleared in Dispose.
        /// </summary>
        private UDVWpfRoot root;

        /// <summary>
        /// 构造
        /// </summary>
        public UDVWpfTable(UDVWpfRoot _root)
        {
            // Must be set before the binding below, which captures this reference as its Source;
            // clearing the field later does not change the binding.
            root = _root;

            // Creates UI_DataGrid, which ResetStyle and ResetColumns use.
            InitializeComponent();
            // One-way only: the root's IsEnabled drives this control, never the other way.
            SetBinding(IsEnabledProperty, new Binding("IsEnabled")
            {
                Source = root,
                Mode = BindingMode.OneWay,
            });
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Setting Core to null runs OnCoreChanged, which unhooks ColumnsChanged and empties
            // the grid.
            Core = null;

            root = null;
        }

        #region ====================================================================== 依赖属性Core ==========

        /// <summary>
        /// 目标对象
        /// </summary>
        public IUDVTable Core
        {
            get { return (IUDVTable)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// 依赖属性变更静态回调
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to the instance's OnCoreChanged. That method moves the ColumnsChanged
            // subscription, then either restyles, rebuilds the columns and sets ItemsSource, or
            // clears everything when Core is null. ItemsSource gets a new list made by ToList, so
            // rows added to the table later appear only when Core is set again.
            if (d is UDVWpfTable)
                ((UDVWpfTable)d).OnCoreChanged(e);
        }

        /// <summary>
        /// 依赖属性变更虚拟回调
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // 旧值的事件撤除
            if (e.OldValue is IUDVTable)
            {
                ((IUDVTable)e.OldValue).ColumnsChanged -= OnCoreColumnsChanged;
            }
            // 新值的事件添加
            if (e.NewValue is IUDVTable)
            {
                ((IUDVTable)e.NewValue).ColumnsChanged += OnCoreColumnsChanged;
            }
            // 条件切换
            if (Core != null)
            {
                // 规格重设
                ResetStyle();

                // 表头重设
                ResetColumns();

                // 数据重设
                this.UI_DataGrid.ItemsSource = Core.ToList();
            }
            else
            {
                // 清除表头
                this.UI_DataGrid.Columns.Clear();

                // 清除数据
                this.UI_DataGrid.ItemsSource = new List<object>();
            }
        }

        /// <summary>
        /// 规格重设
        /// </summary>
        protected void ResetStyle()
        {
            var udvModel = Core;
            // These three font entries supply the foreground brushes for slots 1, 18 and 19.
            var uiModel = App.FS[Enum_FontUsage.ElementTable, Enum_FontStatus.Normal];
            var uiRulerModel = App.FS[Enum_FontUsage.ElementTable_Ruler, Enum_FontStatus.Normal];
            var uiRulerModel_Selected = App.FS[Enum_FontUsage.ElementTable_Ruler, Enum_FontStatus.Selected];
            // Each position is a fixed slot, marked by the trailing index comments. The overrides
            // below write by index, so inserting or reordering an Add call shifts every later
            // slot.
            var brushs = new List<Brush>();
            var brushes_Scroll = new List<SolidColorBrush>();
            var gradStops = new GradientStopCollection();
            // The null-conditional means a missing color entry leaves a null slot instead of
            // throwing.
            brushs.Add(App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Normal]?.Brush);//[0]
            brushs.Add(uiModel?.Foreground);//[1]
            brushs.Add(App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Selected]?.Brush);//[2]
            brushs.Add(App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Normal]?.Brush);//[3]
            brushs.Add(App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.MouseOver]?.Brush);//[4]
            brushs.Add(App.RS[Enum_ColorUsage.ElementTable, Enum_ColorStatus.Selected]?.Brush);//[5]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Normal]?.Brush);//[6]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.MouseOver]?.Brush);//[7]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Selected]?.Brush);//[8]            
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Normal]?.Brush);//[9]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.MouseOver]?.Brush);//[10]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Selected]?.Brush);//[11]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Normal]?.Brush);//[12]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.MouseOver]?.Brush);//[13]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Selected]?.Brush);//[14]
            // Slot 15 stays null unless the two gradient colors below are both available.
            brushs.Add(null);//[15]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Selected]?.Brush);//[16]
            brushs.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.MouseDown]?.Brush);//[17]
            brushs.Add(uiRulerModel?.Foreground);//[18]
            brushs.Add(uiRulerModel_Selected?.Foreground);//[19]
            // The as-cast gives null for any brush that is not a SolidColorBrush, which skips the
            // gradient.
            brushes_Scroll.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Gradient0]?.Brush as SolidColorBrush);//[0]
            brushes_Scroll.Add(App.RS[Enum_ColorUsage.ScrollBar, Enum_ColorStatus.Gradient1]?.Brush as SolidColorBrush);//[1]
            if (brushes_Scroll[0] != null && brushes_Scroll[1] != null)
            {
                // 滚动条滑块背景颜色生成
                gradStops.Add(new GradientStop(brushes_Scroll[0].Color, 0.0));
                gradStops.Add(new GradientStop(brushes_Scroll[1].Color, 1));
                // Running from (0,0) to (0,1) makes the gradient go top to bottom across the
                // painted area.
                brushs[15] = new LinearGradientBrush(gradStops) { StartPoint = new Point(0, 0), EndPoint = new Point(0d, 1d) };

            }
            if (udvModel != null)
            {
                // The table's own Background and Foreground replace slots 0, 1 and 16 without a
                // null check, so a null value leaves that slot null.
                brushs[0] = udvModel.Background;
                brushs[1] = udvModel.Foreground;
                brushs[16] = udvModel.Foreground;
                if (udvModel != null && udvModel.IsUserDefineVisual)
                {
                    // Only a table with IsUserDefineVisual set replaces the header brush and
                    // applies its text templates and layouts.
                    brushs[15] = udvModel.HeaderBrush;
                    if (udvModel.HeaderTextTemplate != null)
                    {
                        brushs[18] = udvModel.HeaderTextTemplate.Foreground;
                        // The header template sets both the header foreground slot and the grid's
                        // ruler font.
                        this.UI_DataGrid.SetRulerFont(udvModel.HeaderTextTemplate.GetTypeface(), udvModel.HeaderTextTemplate.FontSize);
                    }
                    if (udvModel.ItemTextTemplate != null)
                        {
                            // This replaces slot 1 a second time, so the item template's
                            // foreground wins over the table Foreground.
                            brushs[1] = udvModel.ItemTextTemplate.Foreground;
                            udvModel.ItemTextTemplate.MakeSameStyle(this);
                    }
                    if (udvModel.HeaderTextLayout != null)
                    {
                        UI_DataGrid.HeaderTextAlignment = udvModel.HeaderTextLayout.TextAlignment;
                    }
                    if (udvModel.ItemTextLayout != null)
                    {
                        UI_DataGrid.ItemTextAlignment = udvModel.ItemTextLayout.TextAlignment;
                    }
                }
            }
            else
            {
                UI_DataGrid.HeaderTextAlignment = TextAlignment.Left;
                UI_DataGrid.ItemTextAlignment = TextAlignment.Left;
            }
            // Assigned last, after every override, so the grid receives the final slot values.
            this.UI_DataGrid.BrushList = brushs;
        }

        /// <summary>
        /// 表头重设
        /// </summary>
        protected void ResetColumns()
        {
            // With no table there is nothing to build; the columns stay as they are.
            if (this.Core == null)
                return;
            // 清除
            UI_DataGrid.Columns.Clear();
            // 添加
            foreach (var item in this.Core.CreateColumns())
            {
                // The columns are cleared first, so repeated calls, such as from ColumnsChanged,
                // do not add duplicates.
                UI_DataGrid.Columns.Add(item);
            }
        }

        /// <summary>
        /// 表头变更回调
        /// </summary>
        private void OnCoreColumnsChanged(object sender, EventArgs e)
        {
            // Rebuilds the header only; the rows and the brush list are left unchanged.
            ResetColumns();
        }

        #endregion
    }
}
