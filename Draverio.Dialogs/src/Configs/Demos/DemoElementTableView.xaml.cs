/*
 * Drives a preview data grid that shows how element-table colors and fonts from an IAppConfig
 * look. Update(cfg) gathers fonts and brushes into a positional brush list for the grid, applies
 * the table font, then calls Update() to fill the grid with three fixed sample rows. Those rows
 * are rebuilt each time the control becomes visible.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Configs;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoElementTableView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoElementTableView : UserControl
    {
        public DemoElementTableView()
        {
            InitializeComponent();
            return;
        }

        /// <summary>
        /// Rows are rebuilt from scratch on every call, so earlier changes to the grid's rows are
        /// not kept.
        /// </summary>
        public void Update()
        {
            List<DemoElement> l = new List<DemoElement>();
            l.Add(new DemoElement
            {
                Address = "X000",
                Label = "Input_0",
                Comment = "第一个输入位变量。",
            });
            l.Add(new DemoElement
            {
                Address = "Y000",
                Label = "Output_0",
                Comment = "第一个输出位变量。",
            });
            l.Add(new DemoElement
            {
                Address = "D0",
                Label = "Data_0",
                Comment = "用作数据的存储。",
            });
            this.UI_DataGrid.ItemsSource = new List<DemoElement>();
            this.UI_DataGrid.ItemsSource = l;
            return;
        }
        internal void Update(IAppConfig cfg)
        {
            FontUnit f = cfg.GetFont(Enum_FontUsage.ElementTable);
            FontUnit f1 = cfg.GetFont(Enum_FontUsage.ElementTable_Ruler, Enum_FontStatus.Default);
            FontUnit f2 = cfg.GetFont(Enum_FontUsage.ElementTable_Ruler, Enum_FontStatus.Selected);

            // bl is read by position: entries go in groups of ruler, selected, unfocused selected,
            // multi-selected and unfocused multi-selected, then slots 15 to 19. Any null lookup
            // leaves a null in its slot rather than shifting later entries.
            List<Brush> bl = new List<Brush>();
            // Holds the table's background and shine brushes, kept only when they are
            // SolidColorBrush, since the gradient below needs their Color.
            List<SolidColorBrush> bl3 = new List<SolidColorBrush>();
            GradientStopCollection g = new GradientStopCollection();

            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.MouseOver)?.Brush);
            bl.Add(f?.Foreground);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Ruler, Enum_ColorStatus.Foreground)?.Brush);

            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Selected, Enum_ColorStatus.MouseOver)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Selected, Enum_ColorStatus.Selected)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Selected, Enum_ColorStatus.Foreground)?.Brush);

            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Selected_Unfocused, Enum_ColorStatus.MouseOver)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Selected_Unfocused, Enum_ColorStatus.Selected)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_Selected_Unfocused, Enum_ColorStatus.Foreground)?.Brush);

            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_MultiSelected, Enum_ColorStatus.MouseOver)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_MultiSelected, Enum_ColorStatus.Selected)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_MultiSelected, Enum_ColorStatus.Foreground)?.Brush);

            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_MultiSelected_Unfocused, Enum_ColorStatus.MouseOver)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_MultiSelected_Unfocused, Enum_ColorStatus.Selected)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable_MultiSelected_Unfocused, Enum_ColorStatus.Foreground)?.Brush);

            // Slot 15 stays null unless both gradient colors are found below.
            bl.Add(null);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable, Enum_ColorStatus.Foreground)?.Brush);
            bl.Add(cfg.GetColor(Enum_ColorUsage.ElementTable, Enum_ColorStatus.Active)?.Brush);
            bl.Add(f1?.Foreground);
            bl.Add(f2?.Foreground);

            bl3.Add(cfg.GetColor(Enum_ColorUsage.ElementTable, Enum_ColorStatus.Background)?.Brush as SolidColorBrush);
            bl3.Add(cfg.GetColor(Enum_ColorUsage.ElementTable, Enum_ColorStatus.Shine)?.Brush as SolidColorBrush);

            // Example: a solid background and a solid shine give a vertical gradient from the
            // background color at the top to the shine color at the bottom, stored in slot 15; if
            // either brush is missing or not solid, the slot stays null.
            if (bl3[0] != null && bl3[1] != null)
            {
                g.Add(new GradientStop(bl3[0].Color, 0));
                g.Add(new GradientStop(bl3[1].Color, 1));
                bl[15] = new LinearGradientBrush(g) { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
            }

            this.UI_DataGrid.BrushList = bl;

            // Font properties are set only when the table font exists; f1 and f2 contribute just
            // their foreground brushes to slots 18 and 19.
            if (f != null)
            {
                this.UI_DataGrid.FontSize = f.FontSize;
                this.UI_DataGrid.FontFamily = f.Family;
                this.UI_DataGrid.FontStyle = f.Style;
                this.UI_DataGrid.FontStretch = f.Stretch;
                this.UI_DataGrid.FontWeight = f.Weight;
            }

            // Refills the sample rows after restyling.
            Update();
            return;
        }
        /// <summary>
        /// Refreshes the sample rows on each hidden-to-visible change of IsVisible; styling is not
        /// reapplied here, only through Update(cfg).
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != IsVisibleProperty) return;
            if ((bool)e.OldValue == false && (bool)e.NewValue == true) this.Update();
        }
    }
}
