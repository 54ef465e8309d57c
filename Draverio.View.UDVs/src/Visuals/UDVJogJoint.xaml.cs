/*
 * Lets the user jog the angle of an IRobotJoint in steps of AngleDelta; the joint's SpiralLimit
 * holds both the angle and its allowed range. Angle mirrors SpiralLimit.Angle. It is read when
 * Joint changes and whenever SpiralLimit raises PropertyChanged. A local change is range-checked
 * in SetAngle and again in OnAngleChanged before being written to SpiralLimit.Angle. The
 * _ignore_anglechanged flag marks the control's own changes, so reads are not written back and
 * writes are not read back. Failures are reported through App.MW.ShowUnder, and only SetAngle
 * throws to its caller.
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
    /// UDVJogJoint.xaml 的交互逻辑
    /// </summary>
    public partial class UDVJogJoint : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 初始化 UDVJogJoint 类型的新实例。
        /// </summary>
        public UDVJogJoint()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Joint
        /// <summary>
        /// 获取设置属性 Joint 值。
        /// </summary>
        public Draverio.UDVs.Interfaces.Robots.IRobotJoint Joint
        {
            get
            {
                return (Draverio.UDVs.Interfaces.Robots.IRobotJoint)this.GetValue(UDVJogJoint.JointProperty);
            }
            set
            {
                this.SetValue(UDVJogJoint.JointProperty, value);
            }
        }
        /// <summary>
        /// 标识 Joint 属性。
        /// </summary>
        public static readonly DependencyProperty JointProperty = DependencyProperty.Register(
			"Joint"
			, typeof(Draverio.UDVs.Interfaces.Robots.IRobotJoint)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogJoint)
			, new PropertyMetadata(default(Draverio.UDVs.Interfaces.Robots.IRobotJoint), new PropertyChangedCallback(OnPropertyChanged_Joint))
			);
        /// <summary>
        /// 当 Joint 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_Joint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJoint dobj)
                dobj.OnJointChanged(e);
        }
        /// <summary>
        /// 处理 Joint 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnJointChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the SpiralLimit object present when Joint changes gets the PropertyChanged
            // subscription; if the joint or its SpiralLimit is null, nothing is subscribed.
            if (e.OldValue is IRobotJoint oldValue)
            {
                if (oldValue.SpiralLimit != null)
                    oldValue.SpiralLimit.PropertyChanged -= this.OnJointSpiralLimitPropertyChanged;
            }
            if (e.NewValue is IRobotJoint newValue)
            {
                if (newValue.SpiralLimit != null)
                    newValue.SpiralLimit.PropertyChanged += this.OnJointSpiralLimitPropertyChanged;
            }

            // With a joint that has a SpiralLimit, its current angle becomes Angle; otherwise
            // Angle keeps its last value.
            if (this.Joint?.SpiralLimit != null)
            {
                // Makes OnAngleChanged return early, so the angle read here is neither written
                // back nor reported through AngleChanged.
                this._ignore_anglechanged = true;
                try
                {

                    this.SetValue(UDVJogJoint.AngleProperty, this.Joint.SpiralLimit.Angle);
                }
                catch (Exception ex)
                {
                    App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                }
                this._ignore_anglechanged = false;
            }
        }
        #endregion

        #region Angle
        /// <summary>
        /// 获取设置属性 Angle 值。
        /// </summary>
        public double Angle
        {
            get
            {
                return (double)this.GetValue(UDVJogJoint.AngleProperty);
            }
            set
            {
                // Going through SetAngle means an out-of-range value throws and Angle stays
                // unchanged; the jog buttons catch this.
                this.SetAngle(value);
            }
        }
        /// <summary>
        /// 设置 Angle。
        /// </summary>
        /// <param name="value">角度值。</param>
        public void SetAngle(double value)
        {
            // A joint without a SpiralLimit, or a range whose minimum is not below its maximum,
            // can't be rotated. The bounds are inclusive: with a range of -90 to 90, the value 90
            // is stored and 90.1 throws Above the maxinum.
            var vp = this.Joint?.SpiralLimit;
            if (vp == null)
                throw new Exception("Disable to rotate this joint.");
            if (vp.AngleMininum >= vp.AngleMaxinum)
                throw new Exception("Disable to rotate this joint.");

            if (value < vp.AngleMininum)
                throw new Exception(string.Format("{0} : Below the mininum.", this.Joint.Name));
            if (value > vp.AngleMaxinum)
                throw new Exception(string.Format("{0} : Above the maxinum.", this.Joint.Name));

            this.SetValue(UDVJogJoint.AngleProperty, value);
        }
        /// <summary>
        /// 标识 Angle 属性。
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
			"Angle"
			, typeof(double)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogJoint)
			, new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged_Angle))
			);
        /// <summary>
        /// 发生事件当 Angle 属性值发生改变时执行。
        /// </summary>
        public event DependencyPropertyChangedEventHandler AngleChanged;
        /// <summary>
        /// 当 Angle 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_Angle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJoint dobj)
                dobj.OnAngleChanged(e);
        }
        /// <summary>
        /// 引发 <see cref="E:AngleChanged"/> 事件。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnAngleChanged(DependencyPropertyChangedEventArgs e)
        {
            // Skips the control's own changes: reads in OnJointChanged and
            // OnJointSpiralLimitPropertyChanged, and nested changes while this method writes to
            // SpiralLimit.
            if (this._ignore_anglechanged)
                return;

            if (this.Joint?.SpiralLimit != null)
            {
                // Held true while vp.Angle is set, so a PropertyChanged that SpiralLimit raises
                // during the write is ignored by OnJointSpiralLimitPropertyChanged.
                this._ignore_anglechanged = true;
                try
                {
                    // The range is checked again because a SetValue on AngleProperty, such as one
                    // from a binding, does not pass through SetAngle.
                    var vp = this.Joint?.SpiralLimit;
                    if (vp == null)
                        throw new Exception("Disable to rotate this joint.");
                    if (vp.AngleMininum >= vp.AngleMaxinum)
                        throw new Exception("Disable to rotate this joint.");

                    if (this.Angle < vp.AngleMininum)
                        throw new Exception(string.Format("{0} : Below the mininum.", this.Joint.Name));
                    if (this.Angle > vp.AngleMaxinum)
                        throw new Exception(string.Format("{0} : Above the maxinum.", this.Joint.Name));

                    vp.Angle = this.Angle;
                }
                catch (Exception ex)
                {
                    // Errors are only reported: Angle keeps the rejected value, and AngleChanged
                    // below is still raised with it.
                    App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                }
                this._ignore_anglechanged = false;
            }

            // Raised for every change that passes the flag check, including when no joint or
            // SpiralLimit is bound and nothing was written.
            this.AngleChanged?.Invoke(this, e);
        }
        /// <summary>
        /// True while the control itself changes Angle or the joint's angle; read by OnAngleChanged
        /// and OnJointSpiralLimitPropertyChanged.
        /// </summary>
        private bool _ignore_anglechanged = false;
        #endregion

        #region AngleDelta
        /// <summary>
        /// 获取设置属性 AngleDelta 值。
        /// </summary>
        public double AngleDelta
        {
            get
            {
                return (double)this.GetValue(UDVJogJoint.AngleDeltaProperty);
            }
            set
            {
                this.SetValue(UDVJogJoint.AngleDeltaProperty, value);
            }
        }
        /// <summary>
        /// 标识 AngleDelta 属性。
        /// </summary>
        public static readonly DependencyProperty AngleDeltaProperty = DependencyProperty.Register(
			"AngleDelta"
			, typeof(double)
			, typeof(Draverio.View.UDVs.Visuals.UDVJogJoint)
			, new PropertyMetadata(1.0, new PropertyChangedCallback(OnPropertyChanged_AngleDelta))
			);
        /// <summary>
        /// 当 AngleDelta 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_AngleDelta(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJoint dobj)
                dobj.OnAngleDeltaChanged(e);
        }
        /// <summary>
        /// 处理 AngleDelta 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnAngleDeltaChanged(DependencyPropertyChangedEventArgs e) { }
        #endregion

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: with a range of -90 to 90, an Angle of 88 and an AngleDelta of 5, the
                // sum is 93. SetAngle throws Above the maxinum, the message is shown, and Angle
                // stays 88.
                this.Angle += this.AngleDelta;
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
                this.Angle -= this.AngleDelta;
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
        }

        private void OnJointSpiralLimitPropertyChanged(
            object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Returns when the notification comes from this control's own write in OnAngleChanged.
            if (this._ignore_anglechanged)
                return;

            this._ignore_anglechanged = true;
            try
            {
                // Any property change on SpiralLimit, not only its angle, re-reads the current
                // Joint's SpiralLimit.Angle. The flag keeps OnAngleChanged from writing that value
                // back or raising AngleChanged.
                this.SetValue(UDVJogJoint.AngleProperty, this.Joint.SpiralLimit.Angle);
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
            this._ignore_anglechanged = false;
        }
    }
}
