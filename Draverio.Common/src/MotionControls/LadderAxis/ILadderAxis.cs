/*
 * Configuration of one axis in a collection: identity, pulse and gear scaling, encoder and axis
 * modes, soft limits, speed limits, signal sources and homing settings, plus a live monitor.
 * Origin, positive limit, negative limit and Z signals each follow the same pattern: a use flag, a
 * pole, a source split into a base type and an index, and a resolved ladder value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxis : INotifyPropertyChanged, IDisposable
    {
        ILadderAxisCollection Parent { get; }

        int ID { get; set; }
        String Name { get; set; }

        Boolean IsVirtual { get; set; }
        Boolean IsReverse { get; set; }
        Boolean UseSpeedSwitch { get; set; }
        double UnitPerCycle { get; set; }
        int PulsePerCycle { get; set; }
        int ActiveGearNum { get; set; }
        int PassiveGearNum { get; set; }
        /// <summary>
        /// Encoder mode is exposed as a wrapper and also as two booleans, one for each
        /// Enum_EncoderMode value.
        /// </summary>
        IEncoderMode EncoderMode { get; set; }
        Boolean IsEncoderModeInc { get; set; }
        Boolean IsEncoderModeAbs { get; set; }
        /// <summary>
        /// Axis mode follows the same pattern, with one boolean for each Enum_AxisMode value.
        /// </summary>
        IAxisMode AxisMode { get; set; }
        Boolean IsAxisModeLinear { get; set; }
        Boolean IsAxisModeRotary { get; set; }

        /// <summary>
        /// Each side of the soft limits has its own enable flag and position.
        /// </summary>
        Boolean SoftPosLimitEnable { get; set; }
        Boolean SoftNegLimitEnable { get; set; }
        double PosLimit { get; set; }
        double NegLimit { get; set; }
        double RotatePeriod { get; set; }
        double LimitBitSlowly { get; set; }
        double AxisErrorSlowly { get; set; }
        Boolean UsedFollowDiffTh { get; set; }
        double FollowDiffTh { get; set; }
        double MaxVelocity { get; set; }
        double MaxAccelerate { get; set; }
        double JogMaxVelocity { get; set; }
        double MaxJerk { get; set; }

        /// <summary>
        /// A list of IValBaseType values, the same type as each signal's SrcBas property below.
        /// </summary>
        IList<IValBaseType> SigBaseList { get; }

        Boolean IsUseOriginSig { get; set; }
        IPole OriginSig { get; set; }
        /// <summary>
        /// Src is get-only while Bas and Idx are settable, so a signal's source is set through its
        /// base type and index.
        /// </summary>
        ILadVal OriginSigSrc { get; }
        IValBaseType OriginSigSrcBas { get; set; }
        int OriginSigSrcIdx { get; set; }

        Boolean IsUsePosLimitSig { get; set; }
        /// <summary>
        /// Of the four signals, only the limit signals have a Can flag next to their use flag.
        /// </summary>
        Boolean CanUsePosLimitSig { get; }
        IPole PosLimitSig { get; set; }
        ILadVal PosLimitSigSrc { get; }
        IValBaseType PosLimitSigSrcBas { get; set; }
        int PosLimitSigSrcIdx { get; set; }

        Boolean IsUseNegLimitSig { get; set; }
        Boolean CanUseNegLimitSig { get; }
        IPole NegLimitSig { get; set; }
        ILadVal NegLimitSigSrc { get; }
        IValBaseType NegLimitSigSrcBas { get; set; }
        int NegLimitSigSrcIdx { get; set; }

        Boolean IsUseZSig { get; set; }
        IPole ZSig { get; set; }
        ILadVal ZSigSrc { get; }
        IValBaseType ZSigSrcBas { get; set; }
        int ZSigSrcIdx { get; set; }

        /// <summary>
        /// Homing uses poles for direction, stop edge and stop direction, two speeds, an
        /// acceleration and an integer timeout.
        /// </summary>
        IPole HomeDir { get; set; }
        Boolean CanHomeDirSelected { get; }
        IPole StopEdge { get; set; }
        IPole StopDir { get; set; }
        double HomeFastSpeed { get; set; }
        double HomeLowSpeed { get; set; }
        double HomeAcc { get; set; }
        int HomeTimeout { get; set; }

        /// <summary>
        /// Monitor is get-only, and its Parent points back to an ILadderAxis.
        /// </summary>
        ILadderAxisMonitor Monitor { get; }
    }
}
