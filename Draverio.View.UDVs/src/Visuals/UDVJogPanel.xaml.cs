/*
 * Drives a jog panel with two pages. The joint page holds one control per adjustable joint angle,
 * joint offset and arm size, found by walking the robot's joint/arm tree; the position page holds
 * six axis editors. JogMode picks which page is visible, and setting JogModeList selects its first
 * mode, which the constructor uses to start on Joint. Edits on the joint page call
 * Media.IvUpdated, and edits on the position page are written through Media.SetPosition. The
 * media's Updated event refreshes the six editors, and _ignore_posvaluechanged keeps that refresh
 * from being written back as a new target.
 */
namespace Draverio.View.UDVs.Visuals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Draverio.UDVs.Interfaces.Robots;
    using Draverio.Common.MotionControls.GCode;

    /// <summary>
    /// UDVJogPanel.xaml 的交互逻辑
    /// </summary>
    public partial class UDVJogPanel : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UDVJogPanel()
        {
            InitializeComponent();

            // Assigning a new list fires OnJogModeListChanged, which sets JogMode to Joint, the
            // first entry, so the joint page shows at start.
            JogModeList = new List<UDVJogMode>()
            {
                new UDVJogMode(Enum_UDVJogMode.Joint),
                new UDVJogMode(Enum_UDVJogMode.Position),
            };
        }
        /// <summary>
        /// 机械手
        /// </summary>
        public static readonly DependencyProperty RobotProperty = DependencyProperty.Register(
            "Robot",
            typeof(IRobot),
            typeof(UDVJogPanel),
            new PropertyMetadata(null, OnPropertyChanged_Robot));
        /// <summary>
        /// 机械手
        /// </summary>
        public IRobot Robot
        {
            get { return (IRobot)GetValue(RobotProperty); }
            set { SetValue(RobotProperty, value); }
        }
        private static void OnPropertyChanged_Robot(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPanel)
            {
                ((UDVJogPanel)d).OnRobotChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:机械手
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnRobotChanged(DependencyPropertyChangedEventArgs e)
        {
            // Handlers are detached from the old controls before they are cleared, so discarded
            // controls can no longer raise media updates through this panel.
            foreach (UIElement o in SP_Joint.Children)
            {
                if (o is UDVJogJoint)
                {
                    ((UDVJogJoint)o).AngleChanged -= UDVJogJoint_AngleChanged;
                }
                if (o is UDVJogJointPlace)
                {
                    ((UDVJogJointPlace)o).OffsetChanged -= UDVJogJointPlace_OffsetChanged;
                }
                if (o is UDVJogArm)
                {
                    ((UDVJogArm)o).ArmSizeChanged -= UDVJogArm_SizeChanged;
                }
            }

            SP_Joint.Children.Clear();
            // A null robot leaves the joint page empty; otherwise the controls are rebuilt from
            // the robot's root joint.
            GatherJointControls(Robot?.GetRootJoint());
        }

        /// <summary>
        /// 介质
        /// </summary>
        public static readonly DependencyProperty MediaProperty = DependencyProperty.Register(
            "Media",
            typeof(UDVJogMedia),
            typeof(UDVJogPanel),
            new PropertyMetadata(null, OnPropertyChanged_Media));
        /// <summary>
        /// 介质
        /// </summary>
        public UDVJogMedia Media
        {
            get { return (UDVJogMedia)GetValue(MediaProperty); }
            set { SetValue(MediaProperty, value); }
        }
        private static void OnPropertyChanged_Media(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPanel)
            {
                ((UDVJogPanel)d).OnMediaChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:介质
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnMediaChanged(DependencyPropertyChangedEventArgs e)
        {
            // The Updated subscription moves from the old media to the new one, so only the
            // current media refreshes the editors; a null on either side is skipped.
            if (e.OldValue is UDVJogMedia)
            {
                ((UDVJogMedia)e.OldValue).Updated -= OnMediaUpdated;
            }
            if (e.NewValue is UDVJogMedia)
            {
                ((UDVJogMedia)e.NewValue).Updated += OnMediaUpdated;
            }
        }
        /// <summary>
        /// 运动模式表
        /// </summary>
        public static readonly DependencyProperty JogModeListProperty = DependencyProperty.Register(
            "JogModeList",
            typeof(IList<UDVJogMode>),
            typeof(UDVJogPanel),
            new PropertyMetadata(new List<UDVJogMode>(), OnPropertyChanged_JogModeList));
        /// <summary>
        /// 运动模式表
        /// </summary>
        public IList<UDVJogMode> JogModeList
        {
            get { return (IList<UDVJogMode>)GetValue(JogModeListProperty); }
            set { SetValue(JogModeListProperty, value); }
        }
        private static void OnPropertyChanged_JogModeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPanel)
            {
                ((UDVJogPanel)d).OnJogModeListChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:运动模式表
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnJogModeListChanged(DependencyPropertyChangedEventArgs e)
        {
            // An empty list gives a null JogMode, which hides both pages.
            JogMode = JogModeList.FirstOrDefault();
        }
        /// <summary>
        /// 运动模式
        /// </summary>
        public static readonly DependencyProperty JogModeProperty = DependencyProperty.Register(
            "JogMode",
            typeof(UDVJogMode),
            typeof(UDVJogPanel),
            new PropertyMetadata(null, OnPropertyChanged_JogMode));
        /// <summary>
        /// 运动模式
        /// </summary>
        public UDVJogMode JogMode
        {
            get { return (UDVJogMode)GetValue(JogModeProperty); }
            set { SetValue(JogModeProperty, value); }
        }
        private static void OnPropertyChanged_JogMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPanel)
            {
                ((UDVJogPanel)d).OnJogModeChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:运动模式
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnJogModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Exactly one page is visible for Joint or Position; for a null mode both are
            // collapsed.
            SP_Joint.Visibility = JogMode?.E == Enum_UDVJogMode.Joint ? Visibility.Visible : Visibility.Collapsed;
            SP_Position.Visibility = JogMode?.E == Enum_UDVJogMode.Position ? Visibility.Visible : Visibility.Collapsed;
            // Entering the position page re-reads the current position, so the editors show the
            // live pose on arrival.
            if (Media != null && JogMode?.E == Enum_UDVJogMode.Position)
            {
                UpdatePosition();
            }
        }



        /// <summary>
        /// 将关节的控件添加到列表
        /// </summary>
        /// <param name="joint">关节</param>
        protected void GatherJointControls(IRobotJoint joint)
        {
            // Recursion ends at a null joint. Together with GatherArmControls this walks the tree
            // depth first, so controls appear in tree order: a joint's own controls, then those of
            // each attached arm and its subtree.
            if (joint == null) return;
            // An angle control is added only when the spiral limit gives a real range; equal
            // bounds, such as 0 and 0, mean the joint cannot turn and get no control.
            if (joint.SpiralLimit != null && joint.SpiralLimit.AngleMininum < joint.SpiralLimit.AngleMaxinum)
            {
                UDVJogJoint ui = new UDVJogJoint();
                ui.Joint = joint;
                ui.AngleChanged += UDVJogJoint_AngleChanged;
                SP_Joint.Children.Add(ui);
            }
            // Adds one offset control for each of X, Y and Z that has a variable place, so a joint
            // contributes zero to three of them.
            foreach(XYZ _xyz in new XYZ[] { XYZ.X, XYZ.Y, XYZ.Z })
            {
                if (joint.GetVariablePlace(_xyz) != null)
                {
                    UDVJogJointPlace ui = new UDVJogJointPlace();
                    ui.Joint = joint;
                    ui.XYZ = _xyz;
                    ui.OffsetChanged += UDVJogJointPlace_OffsetChanged;
                    SP_Joint.Children.Add(ui);
                }
            }
            foreach(IRobotArm arm in joint.Attachs)
            {
                GatherArmControls(arm);
            }
        }
        /// <summary>
        /// 将手臂的控件添加到列表
        /// </summary>
        /// <param name="arm"></param>
        protected void GatherArmControls(IRobotArm arm)
        {
            if (arm == null) return;

            // Size indices 0 to 7 are probed; each index with a variable size whose minimum is
            // below its maximum gets a control that carries that index as its ID.
            for(int ixyz=0;ixyz< 8; ixyz++)
            {
                IRobotArmVariableSize varsize = arm.GetVariableSize(ixyz);
                if (varsize != null && varsize.Mininum < varsize.Maxinum)
                {
                    UDVJogArm ui = new UDVJogArm();
                    ui.ID = ixyz;
                    ui.Arm = arm;
                    ui.ArmSizeChanged += UDVJogArm_SizeChanged;
                    SP_Joint.Children.Add(ui);
                }
            }
            foreach(IRobotJoint joint in arm.Attachs)
            {
                GatherJointControls(joint);
            }
        }

        /// <summary>
        /// 更新位置显示
        /// </summary>
        protected void UpdatePosition()
        {
            if (Media == null) return;

            // Set before the editors are written because UDVJogPosition_PosValueChanged returns at
            // once while it is set, so these refreshes are not sent back to the robot as new
            // targets.
            _ignore_posvaluechanged = true;
            IGPosition p = Media.GetPosition();
            // Without a player the media has no position; the flag is cleared before returning so
            // that later edits still go through.
            if (p == null) { _ignore_posvaluechanged = false; return; }
            UI_X.PosValue = p.X;
            UI_Y.PosValue = p.Y;
            UI_Z.PosValue = p.Z;
            UI_A.PosValue = p.A;
            UI_B.PosValue = p.B;
            UI_C.PosValue = p.C;
            _ignore_posvaluechanged = false;
        }
        /// <summary>
        /// 角度变化时
        /// </summary>
        /// <param name="sender">引发对象</param>
        /// <param name="e">参数</param>

        private void UDVJogJoint_AngleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Joint, offset and size edits only notify media listeners; IvUpdated also reaches
            // OnMediaUpdated here and refreshes the position editors.
            Media?.IvUpdated();
        }
        /// <summary>
        /// 偏移量变化时
        /// </summary>
        /// <param name="sender">引发对象</param>
        /// <param name="e">参数</param>
        private void UDVJogJointPlace_OffsetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Media?.IvUpdated();
        }
        /// <summary>
        /// 轴长变化时
        /// </summary>
        /// <param name="sender">引发对象</param>
        /// <param name="e">参数</param>
        private void UDVJogArm_SizeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Media?.IvUpdated();
        }

        // =============================================================================================
        // 位置模式
        // =============================================================================================

        private bool _ignore_posvaluechanged;
        /// <summary>
        /// 位置发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UDVJogPosition_PosValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Skips changes made by UpdatePosition, including the refresh caused by this handler's
            // own SetPosition.
            if (_ignore_posvaluechanged) return;
            if (Media == null) return;

            // Setting the flag also covers the Updated callback of SetPosition, which runs
            // UpdatePosition inside this call and rewrites the editors with the position read back
            // from the player.
            _ignore_posvaluechanged = true;
            IGPosition p = Media.GetPosition();
            if (p == null) { _ignore_posvaluechanged = false; return; }
            // All six displayed values are copied, not only the edited one, so the whole shown
            // pose is sent; for example, raising UI_Z from 10 to 11 sends the current X, Y, A, B
            // and C with Z at 11.
            p.X = UI_X.PosValue;
            p.Y = UI_Y.PosValue;
            p.Z = UI_Z.PosValue;
            p.A = UI_A.PosValue;
            p.B = UI_B.PosValue;
            p.C = UI_C.PosValue;
            Media.SetPosition(p);
            _ignore_posvaluechanged = false;
        }
        /// <summary>
        /// Any Updated from the current media, whether it comes from SetPosition or from joint
        /// edits, refreshes the editors whichever page is shown.
        /// </summary>
        private void OnMediaUpdated(object sender, EventArgs e)
        {
            UpdatePosition();
        }
    }
}
