using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.MotionControls.LadderAxis
{
    /// <summary>
    /// Settings of one axis driven by ladder values; each setting raises PropertyChanged.
    /// </summary>
    [Serializable]
    public partial class LadderAxis : ILadderAxis
    {
        private LadderAxisCollection parent;
        private string name;
        private IEncoderMode encodermode = global::Draverio.Core.MotionControls.LadderAxis.EncoderMode.Get(Enum_EncoderMode.inc);
        private IAxisMode axismode = global::Draverio.Core.MotionControls.LadderAxis.AxisMode.Get(Enum_AxisMode.linear);
        private int id = 0;
        private bool isvirtual = false;
        private bool isreverse = false;
        private bool usespeedswitch = false;
        private double unitpercycle = 1;
        private int pulsepercycle = 10000;
        private int activegearnum = 1;
        private int passivegearnum = 1;
        private bool softposlimitenable = false;
        private bool softneglimitenable = false;
        private double poslimit = 0;
        private double neglimit = 0;
        private double rotateperiod = 360;
        private double limitbitslowly = 0;
        private double axiserrorslowly = 0;
        private bool usedfollowdiffth = false;
        private double followdiffth = 0;
        private double maxvelocity = 0;
        private double maxaccelerate = 0;
        private double jogmaxvelocity = 0;
        private double maxjerk = 0;
        private bool isuseoriginsig = false;
        private IPole originsig = Pole.Get(Enum_Pole.pos);
        private IValBaseType originsigsrcbas = null;
        private int originsigsrcidx = 0;
        private bool isuseposlimitsig = false;
        private IPole poslimitsig = Pole.Get(Enum_Pole.pos);
        private IValBaseType poslimitsigsrcbas = null;
        private int poslimitsigsrcidx = 0;
        private bool isuseneglimitsig = false;
        private IPole neglimitsig = Pole.Get(Enum_Pole.pos);
        private IValBaseType neglimitsigsrcbas = null;
        private int neglimitsigsrcidx = 0;
        private bool isusezsig = false;
        private IPole zsig = Pole.Get(Enum_Pole.pos);
        private IValBaseType zsigsrcbas = null;
        private int zsigsrcidx = 0;
        private IPole homedir = Pole.Get(Enum_Pole.neg);
        private IPole stopedge = Pole.Get(Enum_Pole.pos);
        private IPole stopdir = Pole.Get(Enum_Pole.pos);
        private double homefastspeed = 0;
        private double homelowspeed = 0;
        private double homeacc = 0;
        private int hometimeout = 0;

        public LadderAxis(LadderAxisCollection _parent, int _id)
        {
            parent = _parent;
            id = _id;
            name = "Axis" + _id;
        }

        public LadderAxisCollection Parent { get { return parent; } }
        ILadderAxisCollection ILadderAxis.Parent { get { return Parent; } }

        public string Name
        {
            get { return name; }
            set { name = value; IvProp("Name"); }
        }

        public IEncoderMode EncoderMode
        {
            get { return encodermode; }
            set { encodermode = value; IvProp("EncoderMode"); IvProp("IsEncoderModeInc"); IvProp("IsEncoderModeAbs"); }
        }

        public bool IsEncoderModeInc
        {
            get { return encodermode?.E == Enum_EncoderMode.inc; }
            set { if (value) EncoderMode = global::Draverio.Core.MotionControls.LadderAxis.EncoderMode.Get(Enum_EncoderMode.inc); }
        }

        public bool IsEncoderModeAbs
        {
            get { return encodermode?.E == Enum_EncoderMode.abs; }
            set { if (value) EncoderMode = global::Draverio.Core.MotionControls.LadderAxis.EncoderMode.Get(Enum_EncoderMode.abs); }
        }

        /// <summary>
        /// A rotary axis has no travel ends, so its limit signals cannot be used.
        /// </summary>
        public IAxisMode AxisMode
        {
            get { return axismode; }
            set { axismode = value; IvProp("AxisMode"); IvProp("IsAxisModeLinear"); IvProp("IsAxisModeRotary"); IvProp("CanUsePosLimitSig"); IvProp("CanUseNegLimitSig"); }
        }

        public bool IsAxisModeLinear
        {
            get { return axismode?.E == Enum_AxisMode.linear; }
            set { if (value) AxisMode = global::Draverio.Core.MotionControls.LadderAxis.AxisMode.Get(Enum_AxisMode.linear); }
        }

        public bool IsAxisModeRotary
        {
            get { return axismode?.E == Enum_AxisMode.rotary; }
            set { if (value) AxisMode = global::Draverio.Core.MotionControls.LadderAxis.AxisMode.Get(Enum_AxisMode.rotary); }
        }

        public bool CanUsePosLimitSig { get { return !IsAxisModeRotary; } }

        public bool CanUseNegLimitSig { get { return !IsAxisModeRotary; } }

        /// <summary>
        /// Homing on a limit signal alone runs toward that limit; otherwise the direction is chosen.
        /// </summary>
        public bool CanHomeDirSelected
        {
            get { return isuseoriginsig || isusezsig || !(isuseposlimitsig || isuseneglimitsig); }
        }

        /// <summary>
        /// Kinds of ladder value that a signal source can use: the project's bit kinds that are
        /// neither constants nor timers or counters.
        /// </summary>
        public IList<IValBaseType> SigBaseList
        {
            get
            {
                var vs = parent?.Parent?.Parent?.VS;
                if (vs == null) return new List<IValBaseType>();
                return vs.GetBaseTypes()
                    .Where(b => b.DefaultDataType?.E == Enum_IValDataType.BOOL && !b.IsConst && !b.IsTimer && !b.IsCounter)
                    .ToList();
            }
        }

        public int ID
        {
            get { return id; }
            set { id = value; IvProp("ID"); }
        }

        public bool IsVirtual
        {
            get { return isvirtual; }
            set { isvirtual = value; IvProp("IsVirtual"); }
        }

        public bool IsReverse
        {
            get { return isreverse; }
            set { isreverse = value; IvProp("IsReverse"); }
        }

        public bool UseSpeedSwitch
        {
            get { return usespeedswitch; }
            set { usespeedswitch = value; IvProp("UseSpeedSwitch"); }
        }

        public double UnitPerCycle
        {
            get { return unitpercycle; }
            set { unitpercycle = value; IvProp("UnitPerCycle"); }
        }

        public int PulsePerCycle
        {
            get { return pulsepercycle; }
            set { pulsepercycle = value; IvProp("PulsePerCycle"); }
        }

        public int ActiveGearNum
        {
            get { return activegearnum; }
            set { activegearnum = value; IvProp("ActiveGearNum"); }
        }

        public int PassiveGearNum
        {
            get { return passivegearnum; }
            set { passivegearnum = value; IvProp("PassiveGearNum"); }
        }

        public bool SoftPosLimitEnable
        {
            get { return softposlimitenable; }
            set { softposlimitenable = value; IvProp("SoftPosLimitEnable"); }
        }

        public bool SoftNegLimitEnable
        {
            get { return softneglimitenable; }
            set { softneglimitenable = value; IvProp("SoftNegLimitEnable"); }
        }

        public double PosLimit
        {
            get { return poslimit; }
            set { poslimit = value; IvProp("PosLimit"); }
        }

        public double NegLimit
        {
            get { return neglimit; }
            set { neglimit = value; IvProp("NegLimit"); }
        }

        public double RotatePeriod
        {
            get { return rotateperiod; }
            set { rotateperiod = value; IvProp("RotatePeriod"); }
        }

        public double LimitBitSlowly
        {
            get { return limitbitslowly; }
            set { limitbitslowly = value; IvProp("LimitBitSlowly"); }
        }

        public double AxisErrorSlowly
        {
            get { return axiserrorslowly; }
            set { axiserrorslowly = value; IvProp("AxisErrorSlowly"); }
        }

        public bool UsedFollowDiffTh
        {
            get { return usedfollowdiffth; }
            set { usedfollowdiffth = value; IvProp("UsedFollowDiffTh"); }
        }

        public double FollowDiffTh
        {
            get { return followdiffth; }
            set { followdiffth = value; IvProp("FollowDiffTh"); }
        }

        public double MaxVelocity
        {
            get { return maxvelocity; }
            set { maxvelocity = value; IvProp("MaxVelocity"); }
        }

        public double MaxAccelerate
        {
            get { return maxaccelerate; }
            set { maxaccelerate = value; IvProp("MaxAccelerate"); }
        }

        public double JogMaxVelocity
        {
            get { return jogmaxvelocity; }
            set { jogmaxvelocity = value; IvProp("JogMaxVelocity"); }
        }

        public double MaxJerk
        {
            get { return maxjerk; }
            set { maxjerk = value; IvProp("MaxJerk"); }
        }

        public bool IsUseOriginSig
        {
            get { return isuseoriginsig; }
            set { isuseoriginsig = value; IvProp("IsUseOriginSig"); IvProp("CanHomeDirSelected"); }
        }

        public IPole OriginSig
        {
            get { return originsig; }
            set { originsig = value; IvProp("OriginSig"); }
        }

        public IValBaseType OriginSigSrcBas
        {
            get { return originsigsrcbas; }
            set { originsigsrcbas = value; IvProp("OriginSigSrcBas"); }
        }

        public int OriginSigSrcIdx
        {
            get { return originsigsrcidx; }
            set { originsigsrcidx = value; IvProp("OriginSigSrcIdx"); }
        }

        public bool IsUsePosLimitSig
        {
            get { return isuseposlimitsig; }
            set { isuseposlimitsig = value; IvProp("IsUsePosLimitSig"); IvProp("CanHomeDirSelected"); }
        }

        public IPole PosLimitSig
        {
            get { return poslimitsig; }
            set { poslimitsig = value; IvProp("PosLimitSig"); }
        }

        public IValBaseType PosLimitSigSrcBas
        {
            get { return poslimitsigsrcbas; }
            set { poslimitsigsrcbas = value; IvProp("PosLimitSigSrcBas"); }
        }

        public int PosLimitSigSrcIdx
        {
            get { return poslimitsigsrcidx; }
            set { poslimitsigsrcidx = value; IvProp("PosLimitSigSrcIdx"); }
        }

        public bool IsUseNegLimitSig
        {
            get { return isuseneglimitsig; }
            set { isuseneglimitsig = value; IvProp("IsUseNegLimitSig"); IvProp("CanHomeDirSelected"); }
        }

        public IPole NegLimitSig
        {
            get { return neglimitsig; }
            set { neglimitsig = value; IvProp("NegLimitSig"); }
        }

        public IValBaseType NegLimitSigSrcBas
        {
            get { return neglimitsigsrcbas; }
            set { neglimitsigsrcbas = value; IvProp("NegLimitSigSrcBas"); }
        }

        public int NegLimitSigSrcIdx
        {
            get { return neglimitsigsrcidx; }
            set { neglimitsigsrcidx = value; IvProp("NegLimitSigSrcIdx"); }
        }

        public bool IsUseZSig
        {
            get { return isusezsig; }
            set { isusezsig = value; IvProp("IsUseZSig"); IvProp("CanHomeDirSelected"); }
        }

        public IPole ZSig
        {
            get { return zsig; }
            set { zsig = value; IvProp("ZSig"); }
        }

        public IValBaseType ZSigSrcBas
        {
            get { return zsigsrcbas; }
            set { zsigsrcbas = value; IvProp("ZSigSrcBas"); }
        }

        public int ZSigSrcIdx
        {
            get { return zsigsrcidx; }
            set { zsigsrcidx = value; IvProp("ZSigSrcIdx"); }
        }

        public IPole HomeDir
        {
            get { return homedir; }
            set { homedir = value; IvProp("HomeDir"); }
        }

        public IPole StopEdge
        {
            get { return stopedge; }
            set { stopedge = value; IvProp("StopEdge"); }
        }

        public IPole StopDir
        {
            get { return stopdir; }
            set { stopdir = value; IvProp("StopDir"); }
        }

        public double HomeFastSpeed
        {
            get { return homefastspeed; }
            set { homefastspeed = value; IvProp("HomeFastSpeed"); }
        }

        public double HomeLowSpeed
        {
            get { return homelowspeed; }
            set { homelowspeed = value; IvProp("HomeLowSpeed"); }
        }

        public double HomeAcc
        {
            get { return homeacc; }
            set { homeacc = value; IvProp("HomeAcc"); }
        }

        public int HomeTimeout
        {
            get { return hometimeout; }
            set { hometimeout = value; IvProp("HomeTimeout"); }
        }

        public void Dispose()
        {
            parent = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
