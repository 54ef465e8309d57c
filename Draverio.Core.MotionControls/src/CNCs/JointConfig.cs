/*
 * Configuration of one CNC joint: its type, limits, backlash, following-error bounds, homing
 * settings and an ordered list of pitch compensation entries, with each setter raising
 * PropertyChanged. Defaults come from ResetZ and ResetNZ, which Initialize runs from the base
 * constructor, so they are in place before either constructor body here. Load copies another
 * joint's settings and rebuilds its pitch entries as new objects, which Clone relies on. The pitch
 * editing methods swap in a new list and then announce Pitches. State is written in GetObjectData
 * and read back only when OnDeserialized is called on an instance built by the serialization
 * constructor.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Core.MotionControls.Bus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows;

namespace Draverio.Core.MotionControls.CNCs
{
    [Serializable]
    public class JointConfig : AxisConfigBase, IJointConfig
    {
        public JointConfig(CNCConfig _parent) : base(_parent)
        {
            // Initialize has already run from the base constructor, so this replaces the type
            // chosen in ResetNZ with the first entry of TypeList.
            Type = TypeList[0];
        }

        public override void Dispose()
        {
            // pitches is created during Initialize, so it exists on every constructed instance; it
            // is emptied before the base clears Parent.
            pitches.Clear();

            base.Dispose();
        }

        /// <summary>
        /// Built from ID, e.g. ID 3 gives Joint3.
        /// </summary>
        public virtual string Name { get { return "Joint" + ID; } }

        #region IJointConfig 成员

        #region 螺距补偿
        private bool ispitchenable;
        public bool IsPitchEnable
        {
            get
            { return ispitchenable; }
            set
            {
                ispitchenable = value;
                IvProp("IsPitchEnable");
            }
        }

        private List<PitchParams> pitches;
        /// <summary>
        /// Returns the live list; the editing methods below assign a new list, so a reference taken
        /// earlier stops tracking later edits.
        /// </summary>
        public IList<PitchParams> Pitches { get { return pitches; } }
        /// <summary>
        /// Gives the same entries as the interface type through a lazily cast sequence over the
        /// list current at the time of the call.
        /// </summary>
        IEnumerable<IPitchParams> IJointConfig.Pitches { get { return Pitches.Cast<IPitchParams>(); } }

        public string PitchMessage
        {
            get
            {
                // Checked in this order: disabled wins over empty, and an enabled non-empty list
                // shows an ellipsis.
                if (!IsPitchEnable)
                    return Draverio.Common.Properties.Resources.MC_Not_Enabled;
                else if (pitches.Count == 0)
                    return Draverio.Common.Properties.Resources.MC__Empty;
                else
                    return "...";
            }
        }
        #endregion

        #region Type
        private IJointType type;
        public IJointType Type
        {
            get { return type; }
            set
            {
                type = value;
                IvProp("Type");
            }
        }
        /// <summary>
        /// Returns the shared static JointType list, so every joint offers the same instances that
        /// Get returns.
        /// </summary>
        public IList<JointType> TypeList
        {
            get { return CNCs.JointType.List; }
        }
        #endregion

        #region 背隙补偿
        private double backlash;
        public double BackLash
        {
            get { return backlash; }
            set
            {
                backlash = value;
                IvProp("BackLash");
            }
        }
        #endregion

        #region 跟随误差
        private double maxfollowdiff;
        public double MaxFollowDiff
        {
            get { return maxfollowdiff; }
            set
            {
                maxfollowdiff = value;
                IvProp("MaxFollowDiff");
            }
        }

        private double minfollowdiff;
        public double MinFollowDiff
        {
            get { return minfollowdiff; }
            set
            {
                minfollowdiff = value;
                IvProp("MinFollowDiff");
            }
        }

        private bool ignorefollowdiffalert;
        public bool IgnoreFollowDiffAlert
        {
            get { return ignorefollowdiffalert; }
            set
            {
                ignorefollowdiffalert = value;
                IvProp("IgnoreFollowDiffAlert");
            }
        }
        #endregion

        #region 运动学参数
        /// <summary>
        /// Runs from the base constructors before any JointConfig constructor body; the two resets
        /// supply the homing and non-homing defaults and create the pitch list.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            ResetZ();
            ResetNZ();
        }

        public IJointConfig Clone()
        {
            // The copy shares this joint's parent; Load then overwrites the defaults it got from
            // Initialize.
            var copy = new JointConfig(parent);
            copy.Load(this);
            return copy;
        }

        public void Load(IJointConfig that)
        {
            Type = that.Type;
            MaxVelocity = that.MaxVelocity;
            MaxAccelerate = that.MaxAccelerate;
            MaxLimit = that.MaxLimit;
            MinLimit = that.MinLimit;
            BackLash = that.BackLash;
            MaxFollowDiff = that.MaxFollowDiff;
            MinFollowDiff = that.MinFollowDiff;
            IgnoreFollowDiffAlert = that.IgnoreFollowDiffAlert;
            IsPitchEnable = that.IsPitchEnable;
            HomeFinalVelocity = that.HomeFinalVelocity;
            HomeSearchVelocity = that.HomeSearchVelocity;
            HomeCatchVelocity = that.HomeCatchVelocity;
            HomeAbsEncode = that.HomeAbsEncode;
            HomeOffset = that.HomeOffset;
            HomeFinal = that.HomeFinal;
            UsedZPulse = that.UsedZPulse;
            HomeHardLimitProc = that.HomeHardLimitProc;
            IsPitchEnable = that.IsPitchEnable;

            // Entries are rebuilt as new PitchParams with the same three values, so the two joints
            // never share entry objects.
            pitches.Clear();
            foreach (var pitch in that.Pitches)
            {
                var _pitch = new PitchParams();
                _pitch.Target = pitch.Target;
                _pitch.Forward = pitch.Forward;
                _pitch.Backward = pitch.Backward;
                pitches.Add(_pitch);
            }
        }

        /// <summary>
        /// Restores only homing settings, e.g. search speed 5, catch speed 1, final speed 0 and
        /// hard-limit handling StopAtOtherLimit.
        /// </summary>
        public void ResetZ()
        {
            HomeFinalVelocity = 0;
            HomeSearchVelocity = 5;
            HomeCatchVelocity = 1;
            HomeAbsEncode = false;
            HomeOffset = 0;
            HomeFinal = 0;
            UsedZPulse = false;
            HomeHardLimitProc = CNCs.HomeHardLimitProc.Get(Enum_HomeHardLimitProc.StopAtOtherLimit);
        }
        /// <summary>
        /// Restores the other settings: Linear type, speed 100, acceleration 20, limits from -1000
        /// to 1000, zero backlash and follow-error bounds, pitch compensation off and a fresh empty
        /// pitch list.
        /// </summary>
        public void ResetNZ()
        {
            Type = CNCs.JointType.Get(Enum_JointType.Linear);
            MaxVelocity = 100;
            MaxAccelerate = 20;
            MaxLimit = 1000;
            MinLimit = -1000;
            BackLash = 0;

            MaxFollowDiff = 0;
            MinFollowDiff = 0;
            IgnoreFollowDiffAlert = false;
            IsPitchEnable = false;
            pitches = new List<PitchParams>();
        }
        #endregion

        #region 螺距补偿
        public void PitchAddFirst()
        {
            // Prepends a zeroed entry by building a new list, so anything bound to Pitches sees a
            // new collection.
            pitches = new PitchParams[] { new PitchParams() }.Concat(pitches).ToList();
            IvProp("Pitches");
        }
        public void PitchAddLast()
        {
            pitches = pitches.Concat(new PitchParams[] { new PitchParams() }).ToList();
            IvProp("Pitches");
        }
        /// <summary>
        /// Out-of-range indexes are not rejected: below zero prepends, and at or past the end
        /// appends.
        /// </summary>
        public void PitchInsert(int index)
        {
            if (index < 0)
            {
                PitchAddFirst();
                return;
            }
            else if (index >= pitches.Count())
            {
                PitchAddLast();
                return;
            }

            pitches.Insert(index, new PitchParams());
            // Copies the list after the in-place insert so Pitches returns a new reference, as the
            // other editing methods do.
            pitches = pitches.ToList();
            IvProp("Pitches");
        }
        /// <summary>
        /// Does nothing unless the whole block from start to start+count lies inside the list; e.g.
        /// with 5 entries, start 3 and count 3 give 6 &gt; 5 and the call returns.
        /// </summary>
        public void PitchRemove(int start, int count)
        {
            if (start < 0) return;
            if (start >= pitches.Count()) return;
            if (count <= 0) return;
            if (start + count > pitches.Count()) return;

            pitches.RemoveRange(start, count);
            pitches = pitches.ToList();
            IvProp("Pitches");
        }
        /// <summary>
        /// Moves the block from start to start+count up by one and puts the entry just above it
        /// after the block. E.g. A B C D E with start 2 and count 2 joins A, C D, B and E into A C
        /// D B E. start must be at least 1, since the first entry has nothing above it.
        /// </summary>
        public void PitchUp(int start, int count)
        {
            if (start <= 0) return;
            if (start >= pitches.Count()) return;
            if (count <= 0) return;
            if (start + count > pitches.Count()) return;

            pitches = pitches.GetRange(0, start - 1).
                Concat(pitches.GetRange(start, count)).
                Concat(new PitchParams[] { pitches[start - 1] }).
                Concat(pitches.GetRange(start + count, pitches.Count() - start - count)).ToList();
            IvProp("Pitches");
        }
        /// <summary>
        /// Moves the block down by one and puts the entry just below it before the block. E.g. A B
        /// C D E with start 1 and count 2 gives A D B C E. The guard uses &gt;= because a block
        /// ending at the last entry has nothing below it.
        /// </summary>
        public void PitchDown(int start, int count)
        {
            if (start < 0) return;
            if (start >= pitches.Count()) return;
            if (count <= 0) return;
            if (start + count >= pitches.Count()) return;

            pitches = pitches.GetRange(0, start).
                Concat(new PitchParams[] { pitches[start + count] }).
                Concat(pitches.GetRange(start, count)).
                Concat(pitches.GetRange(start + count + 1, pitches.Count() - start - count - 1)).ToList();
            IvProp("Pitches");
        }
        #endregion
        #endregion

        #region Home运行参数
        private double homefinalvelocity;
        public double HomeFinalVelocity
        {
            get { return homefinalvelocity; }
            set
            {
                homefinalvelocity = value;
                IvProp("HomeFinalVelocity");
            }
        }

        private double homesearchvelocity;
        public double HomeSearchVelocity
        {
            get { return homesearchvelocity; }
            set
            {
                homesearchvelocity = value;
                IvProp("HomeSearchVelocity");
            }
        }

        private double homecatchvelocity;
        public double HomeCatchVelocity
        {
            get { return homecatchvelocity; }
            set
            {
                homecatchvelocity = value;
                IvProp("HomeCatchVelocity");
            }
        }

        private bool homeabsencode;
        public bool HomeAbsEncode
        {
            get { return homeabsencode; }
            set
            {
                homeabsencode = value;
                IvProp("HomeAbsEncode");
            }
        }

        private double homeoffset;
        public double HomeOffset
        {
            get { return homeoffset; }
            set
            {
                homeoffset = value;
                IvProp("HomeOffset");
            }
        }

        private double homefinal;
        public double HomeFinal
        {
            get { return homefinal; }
            set
            {
                homefinal = value;
                IvProp("HomeFinal");
            }
        }

        private bool usedzpulse;
        public bool UsedZPulse
        {
            get { return usedzpulse; }
            set
            {
                usedzpulse = value;
                IvProp("UsedZPulse");
            }
        }

        private IHomeHardLimitProc homehardlimitproc;
        public IHomeHardLimitProc HomeHardLimitProc
        {
            get { return homehardlimitproc; }
            set
            {
                homehardlimitproc = value;
                IvProp("HomeHardLimitProc");
            }
        }
        /// <summary>
        /// Shared static list that OnDeserialized searches to map a stored enum value back to an
        /// instance.
        /// </summary>
        public IList<HomeHardLimitProc> HomeHardLimitProcList
        {
            get { return CNCs.HomeHardLimitProc.List; }
        }
        #endregion

        #region Button
        /// <summary>
        /// 只用来显示的。显示"..."之类的东西
        /// </summary>
        public string Button_Setting
        {
            get
            {
                return "...";
            }
        }

        /// <summary>
        /// 只用来显示的。显示"启用"或"未启用"。
        /// </summary>
        public string Button_Pitch
        {
            get
            {
                if (!IsPitchEnable)
                    return "未启用";

                return "启用";
            }
        }
        #endregion

        #region Serializable
        /// <summary>
        /// The base constructor runs Initialize, so defaults are set; the stored info is only read
        /// later by OnDeserialized.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected JointConfig(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _info = info;
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Type and hard-limit handling are stored as enum values, as a byte and an int;
            // several keys differ from the property names and must match the ones read in
            // OnDeserialized.
            info.AddValue("Type", (byte)Type.E);
            info.AddValue("BackLash", BackLash);
            info.AddValue("FError", MaxFollowDiff);
            info.AddValue("MinFError", MinFollowDiff);
            info.AddValue("HomeFinalVer", HomeFinalVelocity);
            info.AddValue("HomeSearchVer", HomeSearchVelocity);
            info.AddValue("HomeLatchVer", HomeCatchVelocity);
            info.AddValue("HomeAbsEncode", HomeAbsEncode);
            info.AddValue("IgnoreFError", IgnoreFollowDiffAlert);
            info.AddValue("HomeOffset", HomeOffset);
            info.AddValue("Home", HomeFinal);
            info.AddValue("HomeUseIndex", UsedZPulse);
            info.AddValue("HomeIgnoreLimitsIndex", (int)HomeHardLimitProc.E);
            info.AddValue("IsPitchEnable", IsPitchEnable);
            info.AddValue("Pitches", pitches, typeof(List<PitchParams>));

            // Base entries are added after this class's own, into the same info.
            base.GetObjectData(info, context);
        }

        SerializationInfo _info;

        /// <summary>
        /// Does nothing on instances made with the public constructor, since only the serialization
        /// constructor sets _info. It carries no deserialization attribute, so it runs only when
        /// called.
        /// </summary>
        public override void OnDeserialized()
        {
            if (_info != null)
            {
                var info = _info;
                base.OnDeserialized();

                var enum_joint = (Enum_JointType)info.GetByte("Type");
                var enum_home = (Enum_HomeHardLimitProc)info.GetInt32("HomeIgnoreLimitsIndex");
                // FirstOrDefault leaves Type null if the stored byte matches no JointType.
                Type = TypeList.FirstOrDefault((_type) => { return _type.E == enum_joint; });
                // Data without a BackLash entry keeps the current value.
                try
                {
                    BackLash = info.GetDouble("BackLash");
                }
                catch (SerializationException)
                {
                }
                // These keys are required: GetDouble and GetBoolean throw SerializationException
                // when an entry is missing, and that exception leaves the method.
                MaxFollowDiff = info.GetDouble("FError");
                MinFollowDiff = info.GetDouble("MinFError");
                HomeFinalVelocity = info.GetDouble("HomeFinalVer");
                HomeSearchVelocity = info.GetDouble("HomeSearchVer");
                HomeCatchVelocity = info.GetDouble("HomeLatchVer");
                HomeAbsEncode = info.GetBoolean("HomeAbsEncode");
                IgnoreFollowDiffAlert = info.GetBoolean("IgnoreFError");
                HomeOffset = info.GetDouble("HomeOffset");
                HomeFinal = info.GetDouble("Home");
                UsedZPulse = info.GetBoolean("HomeUseIndex");
                HomeHardLimitProc = HomeHardLimitProcList.FirstOrDefault((_proc) => { return _proc.E == enum_home; });

                // IsPitchEnable and Pitches may be absent from stored data; then pitch
                // compensation is off and the list is empty.
                try
                {
                    IsPitchEnable = info.GetBoolean("IsPitchEnable");
                }
                catch (SerializationException)
                {
                    IsPitchEnable = false;
                }
                try
                {
                    // The stored list object is assigned directly rather than copied.
                    pitches = (List<PitchParams>)info.GetValue("Pitches", typeof(List<PitchParams>));
                }
                catch (SerializationException)
                {
                    pitches = new List<PitchParams>();
                }
            }
        }
        #endregion
    }
}
