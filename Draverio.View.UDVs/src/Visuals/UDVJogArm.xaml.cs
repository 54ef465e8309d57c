/*
 * Lets the user jog the size of one variable-size segment of an IRobotArm, chosen by ID, in steps
 * of SizeDelta using two buttons. Size mirrors the arm's value in both directions. ReadSize pulls
 * it from Arm.GetSize whenever Arm or ID changes, and changes the arm reports through SizeChanged
 * flow back into Size. A local change is range-checked and pushed to Arm.SetSize in OnSizeChanged.
 * The _ignore_sizechanged flag keeps the two directions apart, so a value read from the arm is not
 * written back to it. Errors are reported through App.MW.ShowUnder, and only SetSize throws to its
 * caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.UDVs.Interfaces.Robots;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVJogArm.xaml 的交互逻辑
    /// </summary>
    public partial class UDVJogArm : UserControl
    {

        #region 构造函数
        /// <summary>
        /// 初始化 UDVJogArm 类型的新实例。
        /// </summary>
        public UDVJogArm()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Arm
        /// <summary>
        /// 获取设置属性 Arm 值。
        /// </summary>
        public Draverio.UDVs.Interfaces.Robots.IRobotArm Arm
        {
            get
            {
                return (Draverio.UDVs.Interfaces.Robots.IRobotArm)this.GetValue(UDVJogArm.ArmProperty);
            }
            set
            {
                this.SetValue(UDVJogArm.ArmProperty, value);
            }
        }
        /// <summary>
        /// 标识 Arm 属性。
        /// </summary>
        public static readonly DependencyProperty ArmProperty = DependencyProperty.Register(
			"Arm"
			, typeof(Draverio.UDVs.Interfaces.Robots.IRobotArm)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogArm)
			, new PropertyMetadata(default(Draverio.UDVs.Interfaces.Robots.IRobotArm), new PropertyChangedCallback(OnPropertyChanged_Arm))
			);
        /// <summary>
        /// 当 Arm 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_Arm(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogArm dobj)
                dobj.OnArmChanged(e);
        }
        /// <summary>
        /// 处理 Arm 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnArmChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moving the SizeChanged subscription from the old arm to the new one stops a replaced
            // arm from still updating this control; the type patterns skip whichever side is null.
            if (e.OldValue is IRobotArm oldValue)
            {
                oldValue.SizeChanged -= OnArmSizeChanged;
            }
            if (e.NewValue is IRobotArm newValue)
            {
                newValue.SizeChanged += OnArmSizeChanged;
            }

            // Pulls the size for the current ID from the newly bound arm; with a null arm ReadSize
            // does nothing and Size keeps its last value.
            this.ReadSize();
        }
        #endregion

        #region ID
        /// <summary>
        /// 获取设置属性 ID 值。
        /// </summary>
        public int ID
        {
            get
            {
                return (int)this.GetValue(UDVJogArm.IDProperty);
            }
            set
            {
                this.SetValue(UDVJogArm.IDProperty, value);
            }
        }
        /// <summary>
        /// 标识 ID 属性。
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register(
			"ID"
			, typeof(int)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogArm)
			, new PropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged_ID))
			);
        /// <summary>
        /// 当 ID 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogArm dobj)
                dobj.OnIDChanged(e);
        }
        /// <summary>
        /// 处理 ID 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnIDChanged(DependencyPropertyChangedEventArgs e)
        {
            // A different ID names a different segment, so the shown size is read again from the
            // arm.
            this.ReadSize();
        }
        #endregion

        #region Size
        /// <summary>
        /// 获取设置属性 Size 值。
        /// </summary>
        public double Size
        {
            get
            {
                return (double)this.GetValue(UDVJogArm.SizeProperty);
            }
            set
            {
                // Going through SetSize means an out-of-range value throws before the dependency
                // property changes, so callers such as the jog buttons must catch it.
                this.SetSize(value);
            }
        }

        /// <summary>
        /// 读取 Size。
        /// </summary>
        public void ReadSize()
        {
            // With no arm bound there is nothing to read, and Size is left as it is.
            if (this.Arm != null)
            {
                // Makes OnSizeChanged return early, so the value just read is not written back to
                // the arm and ArmSizeChanged is not raised for it.
                this._ignore_sizechanged = true;
                try
                {
                    this.SetValue(UDVJogArm.SizeProperty, this.Arm.GetSize(this.ID));
                }
                catch (Exception ex)
                {
                    // A failing GetSize is reported instead of rethrown, and Size keeps its
                    // previous value.
                    App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                }
                this._ignore_sizechanged = false;
            }
        }
        /// <summary>
        /// 设置 Size。
        /// </summary>
        /// <param name="value">尺寸。</param>
        public void SetSize(double value)
        {
            // No range, or a range whose minimum is not below its maximum, means the segment can't
            // be scaled. The bounds are inclusive: with a range of 10 to 50, the value 50 is
            // stored and 50.5 throws Above the maxinum.
            var vp = this.Arm.GetVariableSize(this.ID);
            if (vp == null)
                throw new Exception("Disable to scale this arm");
            if (vp.Mininum >= vp.Maxinum)
                throw new Exception("Disable to scale this arm");

            if (value < vp.Mininum)
                throw new Exception(string.Format("{0} : Below the mininum.", this.Arm.Name));
            if (value > vp.Maxinum)
                throw new Exception(string.Format("{0} : Above the maxinum.", this.Arm.Name));

            // Storing the value runs OnSizeChanged, which checks the range again and hands the
            // value to the arm.
            this.SetValue(UDVJogArm.SizeProperty, value);
        }
        /// <summary>
        /// 标识 Size 属性。
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
			"Size"
			, typeof(double)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogArm)
			, new PropertyMetadata(0.0 , new PropertyChangedCallback(OnPropertyChanged_Size))
			);
        /// <summary>
        /// 发生事件当 Size 属性值发生改变时执行。
        /// </summary>
        public event DependencyPropertyChangedEventHandler ArmSizeChanged;
        /// <summary>
        /// 当 Size 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_Size(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogArm dobj)
                dobj.OnSizeChanged(e);
        }
        /// <summary>
        /// 引发 <see cref="E:ArmSizeChanged"/> 事件。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Returns during ReadSize, during the restore below, and while this method is itself
            // writing to the arm, so none of those nested changes is pushed again.
            if (this._ignore_sizechanged)
                return;

            if (this.Arm != null)
            {
                // Held true while Arm.SetSize runs. If the arm raises SizeChanged during that
                // call, OnArmSizeChanged sets Size again, and this method stops at the check above
                // instead of echoing the value back.
                this._ignore_sizechanged = true;
                try
                {
                    // The range is checked again because a SetValue on SizeProperty, such as one
                    // from a binding, does not pass through SetSize.
                    var vp = this.Arm.GetVariableSize(this.ID);
                    if (vp == null)
                        throw new Exception("Disable to scale this arm");
                    if (vp.Mininum >= vp.Maxinum)
                        throw new Exception("Disable to scale this arm");

                    if (this.Size < vp.Mininum)
                        throw new Exception(string.Format("{0} : Below the mininum.", this.Arm.Name));
                    if (this.Size > vp.Maxinum)
                        throw new Exception(string.Format("{0} : Above the maxinum.", this.Arm.Name));

                    this.Arm.SetSize(this.ID, this.Size);
                }
                catch (Exception ex)
                {
                    App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                    // Restores the previous size while the flag is still true, so the restore does
                    // not reach the arm. The return then skips ArmSizeChanged for the rejected
                    // value.
                    this.SetValue(UDVJogArm.SizeProperty, e.OldValue);
                    this._ignore_sizechanged = false;
                    return;
                }
                this._ignore_sizechanged = false;
            }

            // Raised once the arm accepted the value, and also when no arm is bound.
            this.ArmSizeChanged?.Invoke(this, e);
        }
        /// <summary>
        /// True while the control itself changes Size, so that change is not handled as a user
        /// edit; read only by OnSizeChanged.
        /// </summary>
        private bool _ignore_sizechanged = false;
        #endregion

        #region SizeDelta
        /// <summary>
        /// 获取设置属性 SizeDelta 值。
        /// </summary>
        public double SizeDelta
        {
            get
            {
                return (double)this.GetValue(UDVJogArm.SizeDeltaProperty);
            }
            set
            {
                this.SetValue(UDVJogArm.SizeDeltaProperty, value);
            }
        }
        /// <summary>
        /// 标识 SizeDelta 属性。
        /// </summary>
        public static readonly DependencyProperty SizeDeltaProperty = DependencyProperty.Register(
			"SizeDelta"
			, typeof(double)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogArm)
			, new PropertyMetadata(1.0 , new PropertyChangedCallback(OnPropertyChanged_SizeDelta))
			);
        /// <summary>
        /// 当 SizeDelta 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_SizeDelta(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogArm dobj)
                dobj.OnSizeDeltaChanged(e);
        }
        /// <summary>
        /// 处理 SizeDelta 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnSizeDeltaChanged(DependencyPropertyChangedEventArgs e) { }
        #endregion

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: with a range of 10 to 50, a Size of 48 and a SizeDelta of 5, the sum is
                // 53. SetSize throws Above the maxinum, the message is shown, and Size stays 48.
                this.Size += this.SizeDelta;
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
        }

        private void BN_Sub_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Size -= this.SizeDelta;
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
        }

        private void OnArmSizeChanged(object sender, RobotArmSizeChangedEventArgs e)
        {
            // The arm reports changes for every segment; only those for this control's ID are
            // applied.
            if (e.Index != this.ID)
                return;

            // Assigning through the Size setter sends the value through SetSize and OnSizeChanged,
            // so it is range-checked and passed to Arm.SetSize unless the flag is set. A value
            // equal to the current one raises no property change and stops there.
            this.Size = e.NewSize;
        }
    }
}
