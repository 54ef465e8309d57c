/*
 * Holds the settings of one axis driven through ladder values: units and gearing, soft and
 * hardware limits, speed bounds, homing, and four input signals (origin, positive limit, negative
 * limit, Z), each with a pole, a ladder bit kind and an index. Every setter raises PropertyChanged
 * for its own name and for any property derived from it, such as the mode flags or
 * CanHomeDirSelected. Saving writes each setting by name, with modes, poles and bit kinds as enum
 * values. Loading reads everything in the serialization constructor except the bit kinds, which
 * OnDeserialized finds again in the project once Parent is set.
 */
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.LadderAxis
{
    /// <summary>
    /// Settings of one axis driven by ladder values; each setting raises PropertyChanged. Saved
    /// with its collection (ISerializable).
    /// </summary>
    [Serializable]
    public partial class LadderAxis : ILadderAxis, ISerializable
    {
        /// <summary>
        /// Owning collection; through its Parent chain, SigBaseList reaches the project's value
        /// kinds. It is not saved, so a loaded axis has it null until Parent is assigned.
        /// </summary>
        private LadderAxisCollection parent;
        private string name;
        /// <summary>
        /// The defaults are incremental encoder and linear axis. The full global:: path is used
        /// because, inside this class, the names EncoderMode and AxisMode refer to the properties.
        /// </summary>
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
        /// <summary>
        /// Each of the four signals has a use flag, a pole, a bit kind (null when none is chosen)
        /// and an index into that kind; the kind and index together name the ladder bit that the
        /// signal reads.
        /// </summary>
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
        /// <summary>
        /// Cached bit values that SigSrc creates on the first read of each signal source property
        /// and points again when the kind or index changes. They are not saved.
        /// </summary>
        private ILadVal originsigsrc, poslimitsigsrc, neglimitsigsrc, zsigsrc;
        /// <summary>
        /// Created on the first read of Monitor; not saved.
        /// </summary>
        private LadderAxisMonitor monitor;
        /// <summary>
        /// Info from the serialization constructor. GetPole and GetSigBase read from it, and
        /// OnDeserialized sets it to null when done.
        /// </summary>
        private SerializationInfo _info;

        public LadderAxis(LadderAxisCollection _parent, int _id)
        {
            parent = _parent;
            id = _id;
            // The default name follows the number; for example, number 3 gives "Axis3". Later ID
            // changes do not rename the axis.
            name = "Axis" + _id;
        }

        public LadderAxisCollection Parent { get { return parent; } set { parent = value; } }
        ILadderAxisCollection ILadderAxis.Parent { get { return Parent; } }

        public string Name
        {
            get { return name; }
            set { name = value; IvProp("Name"); }
        }

        /// <summary>
        /// Assigning the same mode again still raises all three names, since no comparison is made.
        /// </summary>
        public IEncoderMode EncoderMode
        {
            get { return encodermode; }
            // The two mode flags are derived from this value, so their names are raised too.
            set { encodermode = value; IvProp("EncoderMode"); IvProp("IsEncoderModeInc"); IvProp("IsEncoderModeAbs"); }
        }

        public bool IsEncoderModeInc
        {
            // With a null mode, both flags read false.
            get { return encodermode?.E == Enum_EncoderMode.inc; }
            // Setting false does nothing; the mode changes only when one of the two flags is set
            // true.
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
            // Besides the mode flags, limit-signal availability is derived from the mode, so
            // CanUsePosLimitSig and CanUseNegLimitSig are raised as well.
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

        /// <summary>
        /// Only the rotary mode disables them; a null mode counts as not rotary, so the limit
        /// signals stay usable.
        /// </summary>
        public bool CanUsePosLimitSig { get { return !IsAxisModeRotary; } }

        public bool CanUseNegLimitSig { get { return !IsAxisModeRotary; } }

        /// <summary>
        /// Homing on a limit signal alone runs toward that limit; otherwise the direction is chosen.
        /// </summary>
        public bool CanHomeDirSelected
        {
            // True when the origin or Z signal is used, or when neither limit signal is used. For
            // example, using only the positive limit gives false, adding the origin signal gives
            // true, and using no signals at all gives true.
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
                // The chain runs from the collection to its parent and then to that parent's
                // parent, which holds VS. A null at any link gives an empty list.
                var vs = parent?.Parent?.Parent?.VS;
                if (vs == null) return new List<IValBaseType>();
                // Built anew on each read, so each caller gets a separate list. Only kinds whose
                // default data type is BOOL and that are not constants, timers or counters are
                // kept.
                return vs.GetBaseTypes()
                    .Where(b => b.DefaultDataType?.E == Enum_IValDataType.BOOL && !b.IsConst && !b.IsTimer && !b.IsCounter)
                    .ToList();
            }
        }

        /// <summary>
        /// The settings from here to HomeTimeout store the value as given and raise PropertyChanged
        /// with their own name.
        /// </summary>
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
            // Whether a homing direction can be chosen depends on the four use flags, so each of
            // their setters also raises CanHomeDirSelected.
            set { isuseoriginsig = value; IvProp("IsUseOriginSig"); IvProp("CanHomeDirSelected"); }
        }

        /// <summary>
        /// The pole is stored independently of the use flag; GetObjectData needs it to be non-null.
        /// </summary>
        public IPole OriginSig
        {
            get { return originsig; }
            set { originsig = value; IvProp("OriginSig"); }
        }

        /// <summary>
        /// Each read goes through SigSrc and may create or re-point the cached value. It is null
        /// while no kind is chosen.
        /// </summary>
        public ILadVal OriginSigSrc { get { return SigSrc(ref originsigsrc, originsigsrcbas, originsigsrcidx); } }

        public IValBaseType OriginSigSrcBas
        {
            get { return originsigsrcbas; }
            // OriginSigSrc is derived from the kind and the index, so it is raised along with each
            // of them.
            set { originsigsrcbas = value; IvProp("OriginSigSrcBas"); IvProp("OriginSigSrc"); }
        }

        public int OriginSigSrcIdx
        {
            get { return originsigsrcidx; }
            set { originsigsrcidx = value; IvProp("OriginSigSrcIdx"); IvProp("OriginSigSrc"); }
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

        /// <summary>
        /// Same pattern as the origin signal: the kind and index build the bit through SigSrc, and
        /// their setters raise this name.
        /// </summary>
        public ILadVal PosLimitSigSrc { get { return SigSrc(ref poslimitsigsrc, poslimitsigsrcbas, poslimitsigsrcidx); } }

        public IValBaseType PosLimitSigSrcBas
        {
            get { return poslimitsigsrcbas; }
            set { poslimitsigsrcbas = value; IvProp("PosLimitSigSrcBas"); IvProp("PosLimitSigSrc"); }
        }

        public int PosLimitSigSrcIdx
        {
            get { return poslimitsigsrcidx; }
            set { poslimitsigsrcidx = value; IvProp("PosLimitSigSrcIdx"); IvProp("PosLimitSigSrc"); }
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

        public ILadVal NegLimitSigSrc { get { return SigSrc(ref neglimitsigsrc, neglimitsigsrcbas, neglimitsigsrcidx); } }

        public IValBaseType NegLimitSigSrcBas
        {
            get { return neglimitsigsrcbas; }
            set { neglimitsigsrcbas = value; IvProp("NegLimitSigSrcBas"); IvProp("NegLimitSigSrc"); }
        }

        public int NegLimitSigSrcIdx
        {
            get { return neglimitsigsrcidx; }
            set { neglimitsigsrcidx = value; IvProp("NegLimitSigSrcIdx"); IvProp("NegLimitSigSrc"); }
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

        /// <summary>
        /// The Z signal follows the same pattern; using it also allows a homing direction to be
        /// chosen in CanHomeDirSelected.
        /// </summary>
        public ILadVal ZSigSrc { get { return SigSrc(ref zsigsrc, zsigsrcbas, zsigsrcidx); } }

        public IValBaseType ZSigSrcBas
        {
            get { return zsigsrcbas; }
            set { zsigsrcbas = value; IvProp("ZSigSrcBas"); IvProp("ZSigSrc"); }
        }

        public int ZSigSrcIdx
        {
            get { return zsigsrcidx; }
            set { zsigsrcidx = value; IvProp("ZSigSrcIdx"); IvProp("ZSigSrc"); }
        }

        /// <summary>
        /// HomeDir is stored whatever CanHomeDirSelected says; that property only reports whether
        /// the choice applies.
        /// </summary>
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

        /// <summary>
        /// One monitor per axis, created on the first read. It is not saved, so a loaded axis
        /// creates a new one when first asked.
        /// </summary>
        public LadderAxisMonitor Monitor { get { return monitor ?? (monitor = new LadderAxisMonitor(this)); } }
        ILadderAxisMonitor ILadderAxis.Monitor { get { return Monitor; } }

        /// <summary>
        /// The bit a signal reads: its base at its index (X3), a value outside any ladder unit made
        /// on first use and pointed again when the base or index changed; null without a base.
        /// </summary>
        private ILadVal SigSrc(ref ILadVal value, IValBaseType bas, int idx)
        {
            if (bas == null) return null;
            // Created once per signal and kept in the field passed by ref, so later reads return
            // the same object.
            if (value == null) value = LadderAxisMonitor.CreateVal(Enum_IValDataType.BOOL, LadValType.Bools);
            // The text is the kind's enum name followed by the kind's own formatting of the index.
            // If the kind prints as X and I2S turns 3 into "3", the text is "X3".
            string text = string.Format("{0}{1}", bas.E, bas.I2S(idx));
            // Text is written only when it differs, so repeated reads with an unchanged kind and
            // index leave the value alone.
            if (value.Text != text) value.Text = text;
            return value;
        }

        public void Dispose()
        {
            // Only drops the collection link; the monitor and the cached signal values are left as
            // they are.
            parent = null;
        }

        #region Saving and loading

        /// <summary>
        /// Every setting by its name; a signal's base by its kind (NULL for none), since the base
        /// types are the project's and are found again in OnDeserialized.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read in the serialization constructor and in
            // OnDeserialized; renaming one stops saved data from loading.
            info.AddValue("ID", id);
            info.AddValue("Name", name);
            // Modes and poles are stored as their enum values and must not be null here, since .E
            // is read directly.
            info.AddValue("EncoderMode", encodermode.E);
            info.AddValue("AxisMode", axismode.E);
            info.AddValue("IsVirtual", isvirtual);
            info.AddValue("IsReverse", isreverse);
            info.AddValue("UseSpeedSwitch", usespeedswitch);
            info.AddValue("UnitPerCycle", unitpercycle);
            info.AddValue("PulsePerCycle", pulsepercycle);
            info.AddValue("ActiveGearNum", activegearnum);
            info.AddValue("PassiveGearNum", passivegearnum);
            info.AddValue("SoftPosLimitEnable", softposlimitenable);
            info.AddValue("SoftNegLimitEnable", softneglimitenable);
            info.AddValue("PosLimit", poslimit);
            info.AddValue("NegLimit", neglimit);
            info.AddValue("RotatePeriod", rotateperiod);
            info.AddValue("LimitBitSlowly", limitbitslowly);
            info.AddValue("AxisErrorSlowly", axiserrorslowly);
            info.AddValue("UsedFollowDiffTh", usedfollowdiffth);
            info.AddValue("FollowDiffTh", followdiffth);
            info.AddValue("MaxVelocity", maxvelocity);
            info.AddValue("MaxAccelerate", maxaccelerate);
            info.AddValue("JogMaxVelocity", jogmaxvelocity);
            info.AddValue("MaxJerk", maxjerk);
            info.AddValue("IsUseOriginSig", isuseoriginsig);
            info.AddValue("OriginSig", originsig.E);
            // A missing kind is stored as Enum_IValBaseType.NULL, so every signal key is always
            // written.
            info.AddValue("OriginSigSrcBas", originsigsrcbas?.E ?? Enum_IValBaseType.NULL);
            info.AddValue("OriginSigSrcIdx", originsigsrcidx);
            info.AddValue("IsUsePosLimitSig", isuseposlimitsig);
            info.AddValue("PosLimitSig", poslimitsig.E);
            info.AddValue("PosLimitSigSrcBas", poslimitsigsrcbas?.E ?? Enum_IValBaseType.NULL);
            info.AddValue("PosLimitSigSrcIdx", poslimitsigsrcidx);
            info.AddValue("IsUseNegLimitSig", isuseneglimitsig);
            info.AddValue("NegLimitSig", neglimitsig.E);
            info.AddValue("NegLimitSigSrcBas", neglimitsigsrcbas?.E ?? Enum_IValBaseType.NULL);
            info.AddValue("NegLimitSigSrcIdx", neglimitsigsrcidx);
            info.AddValue("IsUseZSig", isusezsig);
            info.AddValue("ZSig", zsig.E);
            info.AddValue("ZSigSrcBas", zsigsrcbas?.E ?? Enum_IValBaseType.NULL);
            info.AddValue("ZSigSrcIdx", zsigsrcidx);
            info.AddValue("HomeDir", homedir.E);
            info.AddValue("StopEdge", stopedge.E);
            info.AddValue("StopDir", stopdir.E);
            info.AddValue("HomeFastSpeed", homefastspeed);
            info.AddValue("HomeLowSpeed", homelowspeed);
            info.AddValue("HomeAcc", homeacc);
            info.AddValue("HomeTimeout", hometimeout);
        }

        /// <summary>
        /// Reads every setting except the four signal kinds. Parent, the cached signal values and
        /// the monitor stay null after this constructor.
        /// </summary>
        protected LadderAxis(SerializationInfo info, StreamingContext context)
        {
            // Assigned first because GetPole reads from _info. The bit kinds are left for
            // OnDeserialized, since Parent, and with it SigBaseList, is not available yet.
            _info = info;
            id = info.GetInt32("ID");
            name = info.GetString("Name");
            // Enum values are turned back into the shared mode and pole objects through their Get
            // methods.
            encodermode = global::Draverio.Core.MotionControls.LadderAxis.EncoderMode.Get((Enum_EncoderMode)info.GetValue("EncoderMode", typeof(Enum_EncoderMode)));
            axismode = global::Draverio.Core.MotionControls.LadderAxis.AxisMode.Get((Enum_AxisMode)info.GetValue("AxisMode", typeof(Enum_AxisMode)));
            isvirtual = info.GetBoolean("IsVirtual");
            isreverse = info.GetBoolean("IsReverse");
            usespeedswitch = info.GetBoolean("UseSpeedSwitch");
            unitpercycle = info.GetDouble("UnitPerCycle");
            pulsepercycle = info.GetInt32("PulsePerCycle");
            activegearnum = info.GetInt32("ActiveGearNum");
            passivegearnum = info.GetInt32("PassiveGearNum");
            softposlimitenable = info.GetBoolean("SoftPosLimitEnable");
            softneglimitenable = info.GetBoolean("SoftNegLimitEnable");
            poslimit = info.GetDouble("PosLimit");
            neglimit = info.GetDouble("NegLimit");
            rotateperiod = info.GetDouble("RotatePeriod");
            limitbitslowly = info.GetDouble("LimitBitSlowly");
            axiserrorslowly = info.GetDouble("AxisErrorSlowly");
            usedfollowdiffth = info.GetBoolean("UsedFollowDiffTh");
            followdiffth = info.GetDouble("FollowDiffTh");
            maxvelocity = info.GetDouble("MaxVelocity");
            maxaccelerate = info.GetDouble("MaxAccelerate");
            jogmaxvelocity = info.GetDouble("JogMaxVelocity");
            maxjerk = info.GetDouble("MaxJerk");
            isuseoriginsig = info.GetBoolean("IsUseOriginSig");
            originsig = GetPole("OriginSig");
            // Only the index of each signal source is read here; its kind waits for
            // OnDeserialized.
            originsigsrcidx = info.GetInt32("OriginSigSrcIdx");
            isuseposlimitsig = info.GetBoolean("IsUsePosLimitSig");
            poslimitsig = GetPole("PosLimitSig");
            poslimitsigsrcidx = info.GetInt32("PosLimitSigSrcIdx");
            isuseneglimitsig = info.GetBoolean("IsUseNegLimitSig");
            neglimitsig = GetPole("NegLimitSig");
            neglimitsigsrcidx = info.GetInt32("NegLimitSigSrcIdx");
            isusezsig = info.GetBoolean("IsUseZSig");
            zsig = GetPole("ZSig");
            zsigsrcidx = info.GetInt32("ZSigSrcIdx");
            homedir = GetPole("HomeDir");
            stopedge = GetPole("StopEdge");
            stopdir = GetPole("StopDir");
            homefastspeed = info.GetDouble("HomeFastSpeed");
            homelowspeed = info.GetDouble("HomeLowSpeed");
            homeacc = info.GetDouble("HomeAcc");
            hometimeout = info.GetInt32("HomeTimeout");
        }

        /// <summary>
        /// Call once Parent is set (the project's base types are reached through it): finds the
        /// signals' bases again. Clearing _info makes repeat calls do nothing.
        /// </summary>
        public void OnDeserialized()
        {
            // Returns at once on an axis built with the public constructor, where _info is null,
            // and on any repeated call.
            if (_info == null) return;
            // Each lookup goes through SigBaseList, so if Parent or any link above it is missing,
            // every kind becomes null. A saved kind with no match in the list also becomes null.
            originsigsrcbas = GetSigBase("OriginSigSrcBas");
            poslimitsigsrcbas = GetSigBase("PosLimitSigSrcBas");
            neglimitsigsrcbas = GetSigBase("NegLimitSigSrcBas");
            zsigsrcbas = GetSigBase("ZSigSrcBas");
            // Cleared only after the lookups, which read from it. Later calls return at the first
            // check, and GetPole and GetSigBase can no longer be used.
            _info = null;
        }

        private IPole GetPole(string key)
        {
            // Only valid while _info is set, that is, in the serialization constructor and in
            // OnDeserialized before it clears the field.
            return Pole.Get((Enum_Pole)_info.GetValue(key, typeof(Enum_Pole)));
        }

        private IValBaseType GetSigBase(string key)
        {
            var e = (Enum_IValBaseType)_info.GetValue(key, typeof(Enum_IValBaseType));
            // Builds the list anew on each of the four calls and takes the first kind with the
            // saved enum value, or null if none has it.
            return SigBaseList.FirstOrDefault(b => b.E == e);
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged synchronously on the caller's thread; with no subscribers,
        /// nothing happens.
        /// </summary>
        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
