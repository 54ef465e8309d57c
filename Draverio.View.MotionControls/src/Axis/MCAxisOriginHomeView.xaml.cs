/*
 * Shows a picture of how an axis homes, chosen from the homing settings of the ILadderAxis held in
 * the Core dependency property. Setting Core moves the PropertyChanged subscription from the old
 * axis to the new one and redraws at once. After that, a change to any of seven homing properties
 * on the axis redraws again through the dispatcher. UpdateImage maps the four signal-use flags
 * plus HomeDir, StopEdge and StopDir to a Home_N image name and loads that PNG from the assembly's
 * resources. When no name is chosen, it shows Home_Text instead.
 */
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Draverio.View.MotionControls.Axis
{
    /// <summary>
    /// MCAxisOriginHomeView.xaml 的交互逻辑
    /// </summary>
    public partial class MCAxisOriginHomeView : UserControl
    {
        public MCAxisOriginHomeView()
        {
            // Must run before anything touches Home_Image or Home_Text, since the XAML-named
            // fields that UpdateImage writes to are connected here.
            InitializeComponent();
        }

        #region DependencyProperty Core

        /// <summary>
        /// Core
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(ILadderAxis),
            typeof(MCAxisOriginHomeView),
            new PropertyMetadata(
                null,
                OnPropertyChanged_Core));

        /// <summary>
        /// Core
        /// </summary>
        public ILadderAxis Core
        {
            get
            {
                return (ILadderAxis)GetValue(CoreProperty);
            }
            set
            {
                // Going through SetValue means bindings and direct sets alike reach
                // OnPropertyChanged_Core. Setting the same axis instance again raises no change
                // callback, so no second subscription is made.
                SetValue(CoreProperty, value);
            }
        }

        /// <summary>
        /// Core属性的改变事件
        /// </summary>
        /// <param name="d">发送源</param>
        /// <param name="e">事件参数</param>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards to the overridable instance handler; the type test guards the cast and also
            // lets controls derived from this one pass.
            if (d is MCAxisOriginHomeView)
                ((MCAxisOriginHomeView)d).OnCoreChanged(e);
        }

        /// <summary>
        /// 当Core属性发生改变时调用
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the replaced axis first stops its later changes from redrawing this
            // view and drops the event's reference to this control. An override of OnCoreChanged
            // that skips the base call loses both this step and the new subscription.
            if (e.OldValue is ILadderAxis)
                ((ILadderAxis)e.OldValue).PropertyChanged -= OnCorePropertyChanged;
            if (e.NewValue is ILadderAxis)
                ((ILadderAxis)e.NewValue).PropertyChanged += OnCorePropertyChanged;
            // Redraws at once because the new axis may differ in every setting. When the new value
            // is null, UpdateImage returns immediately, and the previous picture and text stay as
            // they were.
            UpdateImage();
        }

        /// <summary>
        /// 更新图像
        /// </summary>
        protected void UpdateImage()
        {
            // Reads Core once into a local, so every test below looks at the same axis instance.
            ILadderAxis l_axis = this.Core;
            if (l_axis == null)
                return;
            // If this is still empty at the end, no case matched, and the text is shown instead of
            // an image.
            string l_Pack = string.Empty;
            // Each block below tests one combination of the four flags (origin, positive limit,
            // negative limit, Z signal). Apart from the overlap settled by the two else-if
            // branches, the combinations exclude each other, so at most one block assigns l_Pack.
            // Only the all-false combination matches none. Example: origin and Z on with both
            // limits off reaches only the block yielding Home_9 to Home_12 or Home_25 to Home_28.
            if (l_axis.IsUseOriginSig &&
               !l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseNegLimitSig &&
               !l_axis.IsUseZSig)
            {
                // Because of ?., a null HomeDir compares as not Pos and takes the else branch. The
                // same holds for a null StopEdge or StopDir in the tests below.
                if (l_axis.HomeDir?.E == Enum_Pole.Pos)
                {
                    // This chain has no final else. A null StopEdge or StopDir, or an E that is
                    // neither Pos nor Neg, therefore leaves l_Pack empty and the text is shown.
                    // Example: StopEdge Pos with StopDir null matches nothing here.
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_13";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_14";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_15";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_16";
                }
                else
                {
                    // Here Neg/Neg gives Home_29, while the Pos-direction side above gives
                    // Home_16. Each pairing selects its own picture, so keep the pairs intact when
                    // editing.
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_30";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_31";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_32";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_29";
                }
            }
            else if (
               !l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseZSig)
            {
                // Positive limit without origin or Z. Because of else-if, this branch also takes
                // the case with both limits on, so that case never reaches the negative-limit
                // branch. Only StopDir chooses here: anything but Pos, null included, gives
                // Home_39.
                if (l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_40";
                else
                    l_Pack = @"Home_39";
            }
            else if (
               !l_axis.IsUseOriginSig &&
                l_axis.IsUseNegLimitSig &&
               !l_axis.IsUseZSig)
            {
                // Reached only with the negative limit on and the positive limit off, since the
                // both-on case went to the branch above. StopDir Pos gives Home_41; anything else
                // gives Home_42.
                if (l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_41";
                else
                    l_Pack = @"Home_42";
            }
            // From here the tests are separate if statements, not else-if. They still exclude each
            // other and the chain above, because each names a full combination of all four flags.
            if (
               !l_axis.IsUseOriginSig &&
               !l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                // Z signal alone: only StopDir matters. Pos gives Home_37 and anything else gives
                // Home_38.
                if (l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_37";
                else
                    l_Pack = @"Home_38";
            }            
            if (l_axis.IsUseOriginSig &&
               !l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                // Same four-way pattern as the origin-only case, but with a final else. Neg/Neg,
                // or any null or other value, gives Home_12, or Home_25 when HomeDir is not Pos.
                if (l_axis.HomeDir?.E == Enum_Pole.Pos)
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_9";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_10";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_11";
                    else
                        l_Pack = @"Home_12";
                }
                else
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_26";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_27";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_28";
                    else
                        l_Pack = @"Home_25";
                }
            }
            // Both limits with Z and no origin: StopDir is not read here, and HomeDir and StopEdge
            // choose among Home_33 to Home_36.
            if (
               !l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
                l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                if (l_axis.HomeDir?.E == Enum_Pole.Neg)
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_35";
                    else
                        l_Pack = @"Home_36";
                }
                else
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_34";
                    else
                        l_Pack = @"Home_33";
                }
            }
            // Positive limit with Z reuses the Home_34/Home_33 pair from the HomeDir-not-Neg side
            // above, without reading HomeDir.
            if (
               !l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                if (l_axis.StopEdge?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_34";
                else
                    l_Pack = @"Home_33";
            }
            // Negative limit with Z reuses Home_35/Home_36, the HomeDir-Neg pair of the
            // both-limits case.
            if (
               !l_axis.IsUseOriginSig &&
               !l_axis.IsUsePosLimitSig &&
                l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                if (l_axis.StopEdge?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_35";
                else
                    l_Pack = @"Home_36";
            }
            // Origin with both limits and no Z. Here HomeDir Neg is tested first, the reverse of
            // the origin-only block, so anything but Neg, null included, falls to Home_5 to
            // Home_8.
            if (l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
                l_axis.IsUseNegLimitSig &&
               !l_axis.IsUseZSig)
            {
                if (l_axis.HomeDir?.E == Enum_Pole.Neg)
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_22";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_23";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_24";
                    else
                        l_Pack = @"Home_21";
                }
                else
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_5";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_6";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_7";
                    else
                        l_Pack = @"Home_8";
                }
            }
            // Origin with only the positive limit gives the same names as the HomeDir-not-Neg side
            // of the block above, without reading HomeDir.
            if (l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseNegLimitSig &&
               !l_axis.IsUseZSig)
            {
                if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_5";
                else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                    l_Pack = @"Home_6";
                else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_7";
                else
                    l_Pack = @"Home_8";
            }
            // Origin with only the negative limit matches the HomeDir-Neg side of the both-limits
            // block, Home_21 to Home_24.
            if (l_axis.IsUseOriginSig &&
               !l_axis.IsUsePosLimitSig &&
                l_axis.IsUseNegLimitSig &&
               !l_axis.IsUseZSig)
            {
                if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_22";
                else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                    l_Pack = @"Home_23";
                else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_24";
                else
                    l_Pack = @"Home_21";
            }
            // All four flags on: same layout as the both-limits block, giving Home_17 to Home_20
            // for HomeDir Neg and Home_1 to Home_4 otherwise.
            if (l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
                l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                if (l_axis.HomeDir?.E == Enum_Pole.Neg)
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_18";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_19";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_20";
                    else
                        l_Pack = @"Home_17";
                }
                else
                {
                    if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_1";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                        l_Pack = @"Home_2";
                    else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                        l_Pack = @"Home_3";
                    else
                        l_Pack = @"Home_4";
                }
            }
            // Origin, positive limit and Z reuse Home_1 to Home_4 regardless of HomeDir.
            if (l_axis.IsUseOriginSig &&
                l_axis.IsUsePosLimitSig &&
               !l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_1";
                else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                    l_Pack = @"Home_2";
                else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_3";
                else
                    l_Pack = @"Home_4";
            }
            // Origin, negative limit and Z reuse Home_17 to Home_20 regardless of HomeDir.
            if (l_axis.IsUseOriginSig &&
               !l_axis.IsUsePosLimitSig &&
                l_axis.IsUseNegLimitSig &&
                l_axis.IsUseZSig)
            {
                if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_18";
                else if (l_axis.StopEdge?.E == Enum_Pole.Pos && l_axis.StopDir?.E == Enum_Pole.Neg)
                    l_Pack = @"Home_19";
                else if (l_axis.StopEdge?.E == Enum_Pole.Neg && l_axis.StopDir?.E == Enum_Pole.Pos)
                    l_Pack = @"Home_20";
                else
                    l_Pack = @"Home_17";
            }
            // Empty when all four flags are off, or when the origin-only block found no matching
            // StopEdge/StopDir pair.
            if (string.IsNullOrEmpty(l_Pack))
            {
                // Clearing the source and showing Home_Text keeps a stale picture from staying up
                // for a setting that has no image.
                Home_Image.Source = null;
                Home_Text.Visibility = Visibility.Visible;
            }
            else
            {
                // The name must match a PNG compiled as a resource into
                // Draverio.View.MotionControls under Resources/Image.
                Home_Image.Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View.MotionControls;component/Resources/Image/{0}.png", l_Pack)));
                // Freezing makes the bitmap read-only, which WPF requires before a Freezable is
                // used across threads, and which also spares it change tracking.
                Home_Image.Source.Freeze();
                // The fallback text is hidden only once an image name was chosen; Collapsed also
                // frees its layout space.
                Home_Text.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 当Core的属性发生改变时调用
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">事件参数</param>
        void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the seven properties UpdateImage reads trigger a redraw, and other changes on
            // the axis are ignored. A null or empty PropertyName, which some senders use to mean
            // all properties, matches no case.
            switch (e.PropertyName)
            {
                case nameof(ILadderAxis.IsUseOriginSig):
                case nameof(ILadderAxis.IsUsePosLimitSig):
                case nameof(ILadderAxis.IsUseNegLimitSig):
                case nameof(ILadderAxis.IsUseZSig):
                case nameof(ILadderAxis.HomeDir):
                case nameof(ILadderAxis.StopEdge):
                case nameof(ILadderAxis.StopDir):
                    {
                        // Invoke runs UpdateImage on the control's UI thread and blocks the
                        // raising thread until it finishes, so the event may arrive on any thread.
                        // When raised on the UI thread itself, it runs directly.
                        this.Dispatcher.Invoke(() => UpdateImage());
                        break;
                    }
            }
        }

        #endregion
    }
}
