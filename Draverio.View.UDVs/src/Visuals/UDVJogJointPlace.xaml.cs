/*
 * Lets the user jog one coordinate of an IRobotJoint's PlacedOfArm point in steps of OffsetDelta;
 * the XYZ property chooses the axis. Offset mirrors that coordinate. ReadOffset pulls it when
 * Joint or XYZ changes, and OnJointPropertyChanged pulls it when the joint reports a PlacedOfArm
 * change. A local change is checked against the joint's GetVariablePlace range for the axis, then
 * written back in OnOffsetChanged as a new point. The _ignore_offsetchanged flag marks the
 * control's own changes, so the two directions don't feed each other. Errors are reported through
 * App.MW.ShowUnder, and only SetOffset throws to its caller.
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
    /// UDVJogJointPlace.xaml 的交互逻辑
    /// </summary>
    public partial class UDVJogJointPlace : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 初始化 UDVJogJointPlace 类型的新实例。
        /// </summary>
        public UDVJogJointPlace()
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
                return (Draverio.UDVs.Interfaces.Robots.IRobotJoint)this.GetValue(UDVJogJointPlace.JointProperty);
            }
            set
            {
                this.SetValue(UDVJogJointPlace.JointProperty, value);
            }
        }
        /// <summary>
        /// 标识 Joint 属性。
        /// </summary>
        public static readonly DependencyProperty JointProperty = DependencyProperty.Register(
            "Joint"
            , typeof(Draverio.UDVs.Interfaces.Robots.IRobotJoint)
            , typeof(Draverio.View.UDVs.Visuals.UDVJogJointPlace)
            , new PropertyMetadata(default(Draverio.UDVs.Interfaces.Robots.IRobotJoint), new PropertyChangedCallback(OnPropertyChanged_Joint))
            );
        /// <summary>
        /// 当 Joint 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_Joint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJointPlace dobj)
                dobj.OnJointChanged(e);
        }
        /// <summary>
        /// 处理 Joint 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnJointChanged(DependencyPropertyChangedEventArgs e)
        {
            // The PropertyChanged subscription follows the bound joint, so a replaced joint no
            // longer updates Offset.
            if (e.OldValue is Draverio.UDVs.Interfaces.Robots.IRobotJoint oldValue)
                oldValue.PropertyChanged -= this.OnJointPropertyChanged;
            if (e.NewValue is Draverio.UDVs.Interfaces.Robots.IRobotJoint newValue)
                newValue.PropertyChanged += this.OnJointPropertyChanged;

            // Refreshes Offset from the new joint for the current axis.
            this.ReadOffset();
        }

        #endregion

        #region XYZ
        /// <summary>
        /// 获取设置属性 XYZ 值。
        /// </summary>
        public Draverio.UDVs.Interfaces.Robots.XYZ XYZ
        {
            get
            {
                return (Draverio.UDVs.Interfaces.Robots.XYZ)this.GetValue(UDVJogJointPlace.XYZProperty);
            }
            set
            {
                this.SetValue(UDVJogJointPlace.XYZProperty, value);
            }
        }
        /// <summary>
        /// 标识 XYZ 属性。
        /// </summary>
        public static readonly DependencyProperty XYZProperty = DependencyProperty.Register(
            "XYZ"
            , typeof(Draverio.UDVs.Interfaces.Robots.XYZ)
            , typeof(Draverio.View.UDVs.Visuals.UDVJogJointPlace)
            , new PropertyMetadata(Draverio.UDVs.Interfaces.Robots.XYZ.X, new PropertyChangedCallback(OnPropertyChanged_XYZ))
            );
        /// <summary>
        /// 当 XYZ 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_XYZ(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJointPlace dobj)
                dobj.OnXYZChanged(e);
        }
        /// <summary>
        /// 处理 XYZ 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnXYZChanged(DependencyPropertyChangedEventArgs e)
        {
            // A new axis means a different coordinate and a different allowed range, so Offset is
            // read again for it.
            this.ReadOffset();
        }
        #endregion

        #region Offset
        /// <summary>
        /// 获取设置属性 Offset 值。
        /// </summary>
        public double Offset
        {
            get
            {
                return (double)this.GetValue(UDVJogJointPlace.OffsetProperty);
            }
            set
            {
                // Going through SetOffset means an out-of-range value throws before the property
                // changes; the jog buttons catch it.
                this.SetOffset(value);
            }
        }
        /// <summary>
        /// 设置 Offset。
        /// </summary>
        /// <param name="value">偏移值。</param>
        public void SetOffset(double value)
        {
            // The range depends on the joint and the current axis. No joint, no range, or a
            // minimum not below the maximum means the joint can't be moved on this axis. The
            // bounds are inclusive: with a range of 0 to 100, the value 100 passes and 100.5
            // throws Above the maxinum.
            var vp = this.Joint?.GetVariablePlace(this.XYZ);
            if (vp == null)
                throw new Exception("Disable to move this joint.");
            if (vp.Mininum >= vp.Maxinum)
                throw new Exception("Disable to move this joint.");

            if (value < vp.Mininum)
                throw new Exception(string.Format("{0} : Below the mininum.", this.Joint.Name));
            if (value > vp.Maxinum)
                throw new Exception(string.Format("{0} : Above the maxinum.", this.Joint.Name));

            this.SetValue(UDVJogJointPlace.OffsetProperty, value);
        }
        /// <summary>
        /// 标识 Offset 属性。
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
            "Offset"
            , typeof(double)
            , typeof(Draverio.View.UDVs.Visuals.UDVJogJointPlace)
            , new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged_Offset))
            );
        /// <summary>
        /// 发生事件当 Offset 属性值发生改变时执行。
        /// </summary>
        public event DependencyPropertyChangedEventHandler OffsetChanged;
        /// <summary>
        /// 当 Offset 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_Offset(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJointPlace dobj)
                dobj.OnOffsetChanged(e);
        }
        /// <summary>
        /// 引发 <see cref="E:OffsetChanged"/> 事件。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
            // With no joint the method returns before the flag check, so OffsetChanged is not
            // raised for this change.
            if (this.Joint == null)
                return;
            // Skips values this control set itself in ReadOffset or OnJointPropertyChanged, and
            // changes made while this method writes PlacedOfArm.
            if (this._ignore_offsetchanged)
                return;

            // Held true while PlacedOfArm is assigned, so a PlacedOfArm notification the joint
            // raises during the assignment is ignored by OnJointPropertyChanged.
            this._ignore_offsetchanged = true;
            try
            {
                // The range is checked again because a SetValue on OffsetProperty, such as one
                // from a binding, does not go through SetOffset.
                var vp = this.Joint?.GetVariablePlace(this.XYZ);
                if (vp == null)
                    throw new Exception("Disable to move this joint.");
                if (vp.Mininum >= vp.Maxinum)
                    throw new Exception("Disable to move this joint.");

                if (this.Offset < vp.Mininum)
                    throw new Exception(string.Format("{0} : Below the mininum.", this.Joint.Name));
                if (this.Offset > vp.Maxinum)
                    throw new Exception(string.Format("{0} : Above the maxinum.", this.Joint.Name));

                // Point3D is a value type, so the coordinate can't be changed in place on the
                // property. A new point is built from the two kept coordinates and the new one.
                // Example: with XYZ set to Y, PlacedOfArm at (10, 20, 30) and Offset at 25, the
                // result is (10, 25, 30). An XYZ value that matches no case writes nothing.
                switch (this.XYZ)
                {
                    case Draverio.UDVs.Interfaces.Robots.XYZ.X:
                        this.Joint.PlacedOfArm = new System.Windows.Media.Media3D.Point3D(
                            this.Offset,
                            this.Joint.PlacedOfArm.Y,
                            this.Joint.PlacedOfArm.Z);
                        break;
                    case Draverio.UDVs.Interfaces.Robots.XYZ.Y:
                        this.Joint.PlacedOfArm = new System.Windows.Media.Media3D.Point3D(
                            this.Joint.PlacedOfArm.X,
                            this.Offset,
                            this.Joint.PlacedOfArm.Z);
                        break;
                    case Draverio.UDVs.Interfaces.Robots.XYZ.Z:
                        this.Joint.PlacedOfArm = new System.Windows.Media.Media3D.Point3D(
                            this.Joint.PlacedOfArm.X,
                            this.Joint.PlacedOfArm.Y,
                            this.Offset);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are only reported: Offset keeps the rejected value, PlacedOfArm is
                // unchanged, and OffsetChanged below is still raised.
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }

            this._ignore_offsetchanged = false;
            // Raised after the flag is cleared, whether or not the write to the joint succeeded.
            this.OffsetChanged?.Invoke(this, e);
        }
        #endregion
        /// <summary>
        /// True while the control itself changes Offset or the joint's position; read by
        /// OnOffsetChanged and OnJointPropertyChanged.
        /// </summary>
        private bool _ignore_offsetchanged = false;

        #region OffsetDelta
        /// <summary>
        /// 获取设置属性 OffsetDelta 值。
        /// </summary>
        public double OffsetDelta
        {
            get
            {
                return (double)this.GetValue(UDVJogJointPlace.OffsetDeltaProperty);
            }
            set
            {
                this.SetValue(UDVJogJointPlace.OffsetDeltaProperty, value);
            }
        }
        /// <summary>
        /// 标识 OffsetDelta 属性。
        /// </summary>
        public static readonly DependencyProperty OffsetDeltaProperty = DependencyProperty.Register(
            "OffsetDelta"
            , typeof(double)
            , typeof(Draverio.View.UDVs.Visuals.UDVJogJointPlace)
            , new PropertyMetadata(1.0, new PropertyChangedCallback(OnPropertyChanged_OffsetDelta))
            );
        /// <summary>
        /// 当 OffsetDelta 属性值发生改变时执行。
        /// </summary>
        /// <param name="d">属性所在的依赖对象。</param>
        /// <param name="e">属性值改变的内容。</param>
        private static void OnPropertyChanged_OffsetDelta(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogJointPlace dobj)
                dobj.OnOffsetDeltaChanged(e);
        }
        /// <summary>
        /// 处理 OffsetDelta 属性值的改变。
        /// </summary>
        /// <param name="e">事件数据。</param>
        protected virtual void OnOffsetDeltaChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        /// <summary>
        /// 读取元件的位置。
        /// </summary>
        protected void ReadOffset()
        {
            // Without a joint, or when the joint has no variable range on this axis, Offset is not
            // refreshed and keeps its last value.
            if (this.Joint == null)
                return;
            if (this.Joint.GetVariablePlace(this.XYZ) == null)
                return;

            // Makes OnOffsetChanged return early, so a value read from the joint is not written
            // back to it and OffsetChanged is not raised for it.
            this._ignore_offsetchanged = true;
            try
            {
                // Copies only the coordinate named by XYZ; an XYZ value matching no case leaves
                // Offset unchanged.
                switch (this.XYZ)
                {
                    case Draverio.UDVs.Interfaces.Robots.XYZ.X:
                        this.SetValue(UDVJogJointPlace.OffsetProperty, this.Joint.PlacedOfArm.X);
                        break;
                    case Draverio.UDVs.Interfaces.Robots.XYZ.Y:
                        this.SetValue(UDVJogJointPlace.OffsetProperty, this.Joint.PlacedOfArm.Y);
                        break;
                    case Draverio.UDVs.Interfaces.Robots.XYZ.Z:
                        this.SetValue(UDVJogJointPlace.OffsetProperty, this.Joint.PlacedOfArm.Z);
                        break;
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
            this._ignore_offsetchanged = false;
        }

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example: with a range of 0 to 100, an Offset of 98 and an OffsetDelta of 5, the
                // sum is 103. SetOffset throws Above the maxinum, the message is shown, and Offset
                // stays 98.
                this.Offset += this.OffsetDelta;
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
                this.Offset -= this.OffsetDelta;
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
        }

        private void OnJointPropertyChanged(object sender, 
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only PlacedOfArm notifications matter; nameof yields the plain member name
            // PlacedOfArm for the comparison.
            if (e.PropertyName == nameof(this.Joint.PlacedOfArm))
            {
                // A notification raised while this control writes PlacedOfArm is skipped, since
                // Offset already holds the written coordinate.
                if (!this._ignore_offsetchanged)
                {
                    this._ignore_offsetchanged = true;
                    try
                    {
                        // The same copy as in ReadOffset, but without its GetVariablePlace check,
                        // so the coordinate is mirrored even on an axis with no variable range.
                        switch (this.XYZ)
                        {
                            case Draverio.UDVs.Interfaces.Robots.XYZ.X:
                                this.SetValue(UDVJogJointPlace.OffsetProperty, this.Joint.PlacedOfArm.X);
                                break;
                            case Draverio.UDVs.Interfaces.Robots.XYZ.Y:
                                this.SetValue(UDVJogJointPlace.OffsetProperty, this.Joint.PlacedOfArm.Y);
                                break;
                            case Draverio.UDVs.Interfaces.Robots.XYZ.Z:
                                this.SetValue(UDVJogJointPlace.OffsetProperty, this.Joint.PlacedOfArm.Z);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                    }

                    this._ignore_offsetchanged = false;
                }
            }
        }
    }
}
