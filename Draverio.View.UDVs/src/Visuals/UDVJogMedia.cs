/*
 * Acts as an execution medium for jogging a robot, and it always reports itself as runtime. It
 * reads the pen target position through an assigned player and writes new absolute targets
 * straight to the robot's pen-aim controller. GetValue and GetPosition depend on Player being set
 * and return null until it is, while SetPosition depends only on the robot having a
 * PenAimController. After a successful write, and whenever IvUpdated is called from outside, the
 * Updated event lets views such as the jog panel re-read the position. Motions, variable records,
 * knife and material are plain holders.
 */
using System;
using System.Collections.Generic;
using Draverio.UDVs.Interfaces.Robots;
using Draverio.UDVs.Interfaces;
using Draverio.Common.MotionControls.GCode;


namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 点动介质
    /// </summary>
    public class UDVJogMedia : IGExecutionMedia
    {
        private readonly IRobot robot;
        private IRobotMediaPlayer player;
        private List<IGMotion> motions;
        private IGKnife knife;
        private IGMaterial material;
        /// <summary>
        /// Flag value passed by reference to GetPenAimAbs and then handed to SetPenAimAbs, so each
        /// write reuses whatever the preceding read left here.
        /// </summary>
        private int robotflags;

        private Dictionary<string, IList<IGVariableChange>> variablerecords = new Dictionary<string, IList<IGVariableChange>>();
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_robot"></param>
        public UDVJogMedia(IRobot _robot)
        {
            robot = _robot;
            motions = new List<IGMotion>();
        }

        /// <summary>
        /// 实时章节
        /// </summary>
        public bool IsRuntime { get { return true; } }

        /// <summary>
        /// 是否是2D
        /// </summary>
        public bool Is2D { get { return false; } }

        /// <summary>
        /// 是否全量保存运动轨迹
        /// </summary>
        public bool IsUseMotions { get { return false; } }

        /// <summary>
        /// 是否有效播放器
        /// </summary>
        public bool IsPlayer { get { return false; } }

        /// <summary>
        /// 是否显示位置
        /// </summary>
        public bool IsShowPosition { get { return true; } }

        /// <summary>
        /// 机器人
        /// </summary>
        public IRobot Robot { get { return robot; } }

        /// <summary>
        /// 可用的播放器
        /// </summary>
        public IRobotMediaPlayer Player { get { return player; } set { player = value; } }

        /// <summary>
        /// 所有的运动
        /// </summary>
        public IList<IGMotion> Motions { get { return motions; } }

        /// <summary>
        /// 变量控制
        /// </summary>
        public IDictionary<string, IList<IGVariableChange>> VariableRecords { get { return variablerecords; } }
        /// <summary>
        /// 刀具切割参数模型
        /// </summary>
        public IGKnife Knife { get { return knife; } set { knife = value; } }
        /// <summary>
        /// 材料介质
        /// </summary>
        public IGMaterial Material { get { return material; } set { material = value; } }
        /// <summary>
        /// 取变量数值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public double? GetValue(string name, double time)
        {
            // A null or empty name and a missing player both give null rather than a number.
            if (string.IsNullOrEmpty(name)) return null;
            if (player == null) return null;

            IGPosition pos = player.GetPenAimGPos();

            // Matching is case-insensitive through ToLower, so "_X" and "_x" both give pos.X; any
            // other name falls through to null.
            switch (name.ToLower())
            {
                case "_x": return pos.X;
                case "_y": return pos.Y;
                case "_z": return pos.Z;
                case "_a": return pos.A;
                case "_b": return pos.B;
                case "_c": return pos.C;
            }
            return null;
        }
        /// <summary>
        /// 取得当前坐标值
        /// </summary>
        /// <returns></returns>
        public IGPosition GetPosition()
        {
            // Null until a player is assigned; the jog panel checks for this before using the
            // result.
            if (player == null) return null;
            return player.GetPenAimGPos();
        }
        /// <summary>
        /// 设置当前坐标
        /// </summary>
        /// <param name="p"></param>
        public void SetPosition(IGPosition p)
        {
            // With no controller the call does nothing and Updated is not raised.
            if (robot.PenAimController != null)
            {
                try
                {
                    // Packs the six axes in X, Y, Z, A, B, C order for the controller's array
                    // argument.
                    double[] _p = new double[] { p.X, p.Y, p.Z, p.A, p.B, p.C };
                    // robotflags is passed by ref so the controller can fill it before the same
                    // value goes to SetPenAimAbs on the next line.
                    robot.PenAimController.GetPenAimAbs(ref robotflags);
                    robot.PenAimController.SetPenAimAbs(_p, robotflags);
                    // Reached only if SetPenAimAbs returns without throwing, so listeners re-read
                    // the position just written.
                    IvUpdated();
                }
                catch(Exception ex)
                {
                    // A controller failure is shown to the user as an error message and swallowed,
                    // so callers never see the exception and Updated is not raised.
                    Common.App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// 当发生变化时
        /// </summary>
        public event EventHandler Updated;
        /// <summary>
        /// 外部调用，引发变化：无参数
        /// </summary>
        public void IvUpdated()
        {
            // Listeners are optional; with none attached the call does nothing.
            if (Updated != null) Updated(this, new EventArgs());
        }
    }
}
