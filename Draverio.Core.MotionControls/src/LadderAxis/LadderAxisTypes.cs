using Draverio.Common.MotionControls.LadderAxis;
using System.Collections.Generic;

namespace Draverio.Core.MotionControls.LadderAxis
{
    /// <summary>
    /// Encoder kind of an axis: incremental or absolute. One shared instance per value; List is indexed by the value.
    /// </summary>
    public class EncoderMode : IEncoderMode
    {
        public static readonly List<EncoderMode> List = new List<EncoderMode>
        {
            new EncoderMode(Enum_EncoderMode.inc),
            new EncoderMode(Enum_EncoderMode.abs),
        };

        public static EncoderMode Get(Enum_EncoderMode _e) { return List[(int)_e]; }

        public EncoderMode(Enum_EncoderMode _e) { E = _e; }

        public Enum_EncoderMode E { get; private set; }

        public override string ToString() { return E.ToString(); }
    }

    /// <summary>
    /// Travel of an axis: linear or rotary. One shared instance per value; List is indexed by the value.
    /// </summary>
    public class AxisMode : IAxisMode
    {
        public static readonly List<AxisMode> List = new List<AxisMode>
        {
            new AxisMode(Enum_AxisMode.linear),
            new AxisMode(Enum_AxisMode.rotary),
        };

        public static AxisMode Get(Enum_AxisMode _e) { return List[(int)_e]; }

        public AxisMode(Enum_AxisMode _e) { E = _e; }

        public Enum_AxisMode E { get; private set; }

        public override string ToString() { return E.ToString(); }
    }

    /// <summary>
    /// Polarity or direction of a signal: positive or negative. One shared instance per value; List is indexed by the value.
    /// </summary>
    public class Pole : IPole
    {
        public static readonly List<Pole> List = new List<Pole>
        {
            new Pole(Enum_Pole.pos),
            new Pole(Enum_Pole.neg),
        };

        public static Pole Get(Enum_Pole _e) { return List[(int)_e]; }

        public Pole(Enum_Pole _e) { E = _e; }

        public Enum_Pole E { get; private set; }

        public override string ToString() { return E.ToString(); }
    }

    /// <summary>
    /// Speed curve of a move. One shared instance per value; List is indexed by the value.
    /// </summary>
    public class CurveType : ICurveType
    {
        public static readonly List<CurveType> List = new List<CurveType>
        {
            new CurveType(Enum_CurveType.T0),
            new CurveType(Enum_CurveType.T1),
            new CurveType(Enum_CurveType.S2),
        };

        public static CurveType Get(Enum_CurveType _e) { return List[(int)_e]; }

        public CurveType(Enum_CurveType _e) { E = _e; }

        public Enum_CurveType E { get; private set; }

        public override string ToString() { return E.ToString(); }
    }

    /// <summary>
    /// Positioning mode of a move: absolute or relative. One shared instance per value; List is indexed by the value.
    /// </summary>
    public class LadderAxisCtrlMode : ILadderAxisCtrlMode
    {
        public static readonly List<LadderAxisCtrlMode> List = new List<LadderAxisCtrlMode>
        {
            new LadderAxisCtrlMode(Enum_LadderAxisCtrlMode.Absolute),
            new LadderAxisCtrlMode(Enum_LadderAxisCtrlMode.Relative),
        };

        public static LadderAxisCtrlMode Get(Enum_LadderAxisCtrlMode _e) { return List[(int)_e]; }

        public LadderAxisCtrlMode(Enum_LadderAxisCtrlMode _e) { E = _e; }

        public Enum_LadderAxisCtrlMode E { get; private set; }

        public override string ToString() { return E.ToString(); }
    }
}
