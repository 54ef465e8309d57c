/*
 * Renders one find result row. When DataContext becomes a FindResult, the view picks an icon and
 * two caption lines based on the type of object the hit points at, then rebuilds the marked text
 * in TL_0. Ladder units get a shape icon, the name of the ILad above their network, and the
 * network ID. STL and FBD statements show the same two captions, taken from their owner's LadNet.
 * Comment-text hits and Modbus items show only an owner name. Data of any other type leaves the
 * icon and captions from the previous context untouched.
 */
using Draverio.Common;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// FindResultView.xaml 的交互逻辑
    /// </summary>
    public partial class FindResultView : UserControl
    {
        #region 位图

        /// <summary>
        /// The icons are static, so every row shares one decoded bitmap. Each pack URI resolves to
        /// the Images/Tree folder of the Draverio.View assembly.
        /// </summary>
        public static ImageSource Icon_UnitIn = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/UnitIn.png")));
        public static ImageSource Icon_UnitOut = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/UnitOut.png")));
        public static ImageSource Icon_UnitOutRect = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/UnitOutRect.png")));

        /// <summary>
        /// Runs once, before any instance uses the icons.
        /// </summary>
        static FindResultView()
        {
            // Freezing makes the shared bitmaps read-only, which lets WPF use them from any thread
            // and skip change tracking.
            Icon_UnitIn.Freeze();
            Icon_UnitOut.Freeze();
            Icon_UnitOutRect.Freeze();
        }

        #endregion

        #region 构造

        public FindResultView()
        {
            InitializeComponent();
        }

        #endregion

        #region 依赖属性响应

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Keeps the base handling for every property before reacting to DataContext.
            base.OnPropertyChanged(e);

            // Only a DataContext change that carries a FindResult updates the row. A null or other
            // context leaves the previous display as it is.
            if (ReferenceEquals(e.Property, FrameworkElement.DataContextProperty) && this.DataContext is FindResult)
            {
                var fr = (FindResult)this.DataContext;

                #region 命中主体处理

                ILadNet ladnet;
                ILad lad;

                // The checks run in order, so Data that implements several of these interfaces is
                // displayed by the first branch that matches.
                if (fr.Data is ILadUnit)
                {
                    var unit = (ILadUnit)fr.Data;
                    ladnet = unit.Parent;
                    // A unit with no network leaves both ladnet and lad null, and the captions
                    // fall back to empty text.
                    lad = ladnet == null ? null : ladnet.Parent;
                    // A null anywhere along Type, Shape or E reaches the default case, which
                    // clears the icon.
                    switch (unit == null ? null : unit.Type?.Shape?.E)
                    {
                        case Enum_ILadUnitShape.Input: this.UI_Icon.Source = FindResultView.Icon_UnitIn; break;
                        case Enum_ILadUnitShape.Output: this.UI_Icon.Source = FindResultView.Icon_UnitOut; break;
                        case Enum_ILadUnitShape.OutputRect: this.UI_Icon.Source = FindResultView.Icon_UnitOutRect; break;
                        default: this.UI_Icon.Source = null; break;
                    }
                    this.TL_1.Text = lad?.Name ?? string.Empty;
                    // With a network whose ID is 5, this shows the Network resource text followed
                    // by " 5". A null network gives a null int?, which string.Format writes as
                    // empty.
                    this.TL_2.Text = string.Format("{0} {1}", Common.Properties.Resources.Network, ladnet == null ? (int?)null : ladnet.ID);
                }
                else if (fr.Data is Common.Programs.STLs.IStlUnit)
                {
                    // Parent is read without a null check, so an STL unit must have a parent here.
                    // Otherwise this throws.
                    ladnet = ((Common.Programs.STLs.IStlUnit)fr.Data).Parent.LadNet;
                    lad = ladnet == null ? null : ladnet.Parent;
                    this.UI_Icon.Source = null;
                    this.TL_1.Text = lad?.Name ?? string.Empty;
                    this.TL_2.Text = string.Format("{0} {1}", Common.Properties.Resources.Network, ladnet == null ? (int?)null : ladnet.ID);
                }
                else if (fr.Data is Common.Programs.FBDs.IFbdUnit)
                {
                    // As with STL, the FBD unit's Parent must be non-null.
                    ladnet = ((Common.Programs.FBDs.IFbdUnit)fr.Data).Parent.LadNet;
                    lad = ladnet == null ? null : ladnet.Parent;
                    this.UI_Icon.Source = null;
                    this.TL_1.Text = lad?.Name ?? string.Empty;
                    this.TL_2.Text = string.Format("{0} {1}", Common.Properties.Resources.Network, ladnet == null ? (int?)null : ladnet.ID);
                }
                else if (fr.Data is IFindFuncBlockSegment)
                {
                    var seg = (IFindFuncBlockSegment)fr.Data;
                    this.UI_Icon.Source = null;
                    // Shows only the owning block's name. A missing block or name gives empty
                    // text, and the second line is cleared.
                    this.TL_1.Text = seg == null || seg.Fbk == null ? string.Empty : seg.Fbk.Name ?? string.Empty;
                    this.TL_2.Text = string.Empty;
                }
                else if (fr.Data is IFindStSegment)
                {
                    var seg = (IFindStSegment)fr.Data;
                    this.UI_Icon.Source = null;
                    this.TL_1.Text = seg == null || seg.St == null ? string.Empty : seg.St.Name ?? string.Empty;
                    this.TL_2.Text = string.Empty;
                }
                else if (fr.Data is IFindSTBSegment)
                {
                    var seg = (IFindSTBSegment)fr.Data;
                    this.UI_Icon.Source = null;
                    // Climbs three Parent levels above the STB for the name shown. Any null link
                    // yields empty text.
                    this.TL_1.Text = seg == null ? string.Empty : seg.STB?.Parent?.Parent?.Parent?.Name ?? string.Empty;
                    this.TL_2.Text = string.Empty;
                }
                else if (fr.Data is IModbusItem)
                {
                    var mos = (IModbusItem)fr.Data;
                    this.UI_Icon.Source = null;
                    // Modbus hits show their parent's name. A null parent or name gives empty
                    // text.
                    this.TL_1.Text = mos.Parent?.Name ?? string.Empty;
                    this.TL_2.Text = string.Empty;
                }
                else if (fr.Data is ISDOModbusItem)
                {
                    var mos = (ISDOModbusItem)fr.Data;
                    this.UI_Icon.Source = null;
                    this.TL_1.Text = mos.Parent?.Name ?? string.Empty;
                    this.TL_2.Text = string.Empty;
                }
                
                #endregion

                #region 标志文本处理

                if (fr != null)
                {
                    var mrks = fr.GetMarks();
                    // Clears the runs left by an earlier DataContext, because the same view can be
                    // given a new result.
                    this.TL_0.Inlines.Clear();
                    // Pieces alternate in weight: indices 0, 2, 4 are Normal and 1, 3, 5 are
                    // SemiBold. For example, the pieces ["ab", "X", "cd"] render with only X bold.
                    for (int i = 0; i < mrks.Count(); i++)
                    {
                        var run = new Run(mrks[i]);
                        run.FontWeight = (i & 1) == 1 ? FontWeights.SemiBold : FontWeights.Normal;
                        this.TL_0.Inlines.Add(run);
                    }
                }

                #endregion
            }
        }

        #endregion
    }
}
