/*
 * Holds one operating mode read from XML: its name, its description, an AssignActivate value, and
 * the cycle and shift times for Sync0 and Sync1. Load reads the direct children by local name, and
 * each timing child carries its number as element text. CycleTimeSync0, CycleTimeSync1 and
 * ShiftTimeSync0 also read an optional Factor attribute through GetI. A field stays null, or at
 * its default value, when its child is missing, so callers can tell an absent time from zero.
 * Dispose has nothing to release, and Clone copies each of the ten fields into a fresh instance.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Op Mode Type クラスの定義を提供します。
    /// </summary>
    public class OpModeType : IOpModeType, IDisposable, ICloneable
    {
        private string name;
        private string desc;
        /// <summary>
        /// Not nullable, so a mode without AssignActivate reads as the default HexDecValue.
        /// </summary>
        private HexDecValue assignactivate;
        /// <summary>
        /// The timing fields are nullable, so an absent timing element stays null and is not
        /// mistaken for a time of 0.
        /// </summary>
        private int? cycletimesync0;
        /// <summary>
        /// Set only when the matching timing element has a Factor attribute; otherwise it stays
        /// null even though the time itself was read.
        /// </summary>
        private int? factor_cyclesync0;
        private int? shifttimesync0;
        private int? factor_shiftsync0;
        private int? cycletimesync1;
        private int? factor_cyclesync1;
        private int? shifttimesync1;

        /// <summary>
        /// Op Mode Type クラスのインスタンスを初期化します。
        /// </summary>
        public OpModeType() : base()
        {
        }
        /// <summary>
        /// Empty: the instance holds no lists or resources to clear.
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// 動作モード名を取得します。
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// 動作モードの説明を取得します。
        /// </summary>
        public string Desc
        {
            get { return desc; }
        }

        /// <summary>
        /// 動作モード時に活性化するSiiWordを16進数で取得します。
        /// </summary>
        public HexDecValue AssignActivate
        {
            get { return assignactivate; }
        }

        /// <summary>
        /// Sync0の周期を取得します。
        /// </summary>
        public int? CycleTimeSync0
        {
            get { return cycletimesync0; }
        }

        /// <summary>
        /// Sync0の係数を取得します。
        /// </summary>
        public int? Factor_CycleSync0
        {
            get { return factor_cyclesync0; }
        }

        /// <summary>
        /// Sync0のシフトタイムを取得します。
        /// </summary>
        public int? ShiftTimeSync0
        {
            get { return shifttimesync0; }
        }

        /// <summary>
        /// Sync0のシフトタイム係数を取得します。
        /// </summary>
        public int? Factor_ShiftSync0
        {
            get { return factor_shiftsync0; }
        }

        /// <summary>
        /// Sync1の周期を取得します。
        /// </summary>
        public int? CycleTimeSync1
        {
            get { return cycletimesync1; }
        }


        /// <summary>
        /// Sync1の係数を取得します。
        /// </summary>
        public int? Factor_CycleSync1
        {
            get { return factor_cyclesync1; }
        }

        /// <summary>
        /// Sync1のシフトタイムを取得します。
        /// </summary>
        public int? ShiftTimeSync1
        {
            get { return shifttimesync1; }
        }

        /// <summary>
        /// xmlからOp Mode Typeを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static OpModeType Load(XElement xe)
        {
            var v = new OpModeType();
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "Name":
                        // XElement.Value joins all descendant text, so any markup inside Name or
                        // Desc is flattened into one string.
                        v.name = e.Value;
                        break;
                    case "Desc":
                        v.desc = e.Value;
                        break;
                    case "AssignActivate":
                        v.assignactivate = HexDecValue.Parse(e.Value);
                        break;

                    case "CycleTimeSync0":
                        // int.Parse throws FormatException on text such as "1ms", which ends the
                        // load of the whole mode.
                        v.cycletimesync0 = int.Parse(e.Value);
                        // The null check keeps a missing Factor attribute from reaching GetI, so
                        // the factor simply stays null.
                        if (e.Attribute("Factor") != null)
                        {
                            v.factor_cyclesync0 = e.GetI("Factor");
                        }
                        break;

                    case "CycleTimeSync1":
                        v.cycletimesync1 = int.Parse(e.Value);
                        if (e.Attribute("Factor") != null)
                        {
                            v.factor_cyclesync1 = e.GetI("Factor");
                        }
                        break;

                    case "ShiftTimeSync0":
                        v.shifttimesync0 = int.Parse(e.Value);
                        if (e.Attribute("Factor") != null)
                        {
                            v.factor_shiftsync0 = e.GetI("Factor");
                        }
                        break;

                    case "ShiftTimeSync1":
                        v.shifttimesync1 = int.Parse(e.Value);
                        break;
                }
            }
            return v;
        }


        public OpModeType Clone()
        {
            // The object initializer assigns each field straight from this instance, and no
            // assignment depends on another.
            return new OpModeType()
            {
                name = this.name,
                desc = this.desc,
                assignactivate = this.assignactivate,
                cycletimesync0 = this.cycletimesync0,
                factor_cyclesync0 = this.factor_cyclesync0,
                cycletimesync1 = this.cycletimesync1,
                factor_cyclesync1 = this.factor_cyclesync1,
                shifttimesync0 = this.shifttimesync0,
                factor_shiftsync0 = this.factor_shiftsync0,
                shifttimesync1 = this.shifttimesync1,
            };
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
