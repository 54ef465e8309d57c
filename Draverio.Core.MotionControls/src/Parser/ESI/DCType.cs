/*
 * Reads a distributed-clock element into three flags from its attributes and, in document order,
 * one operation mode for each OpMode child; other attributes and children are skipped. Load fills
 * the object, Clone copies the flags and clones the modes where it can, and Dispose disposes the
 * modes before clearing the list.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// 分散クロック設定（ESIのDc要素）：属性のフラグと運転モード（OpMode）の並び。
    /// </summary>
    public class DCType : IDCType, IDisposable, ICloneable
    {
        private bool unknownfrmw;
        private bool unknown64bit;
        private bool potentialreferenceclock;
        /// <summary>
        /// Filled in the order of the OpMode children.
        /// </summary>
        private List<IOpModeType> modes = new List<IOpModeType>();

        public void Dispose()
        {
            foreach (var m in this.modes) (m as IDisposable)?.Dispose();
            this.modes.Clear();
        }

        public bool UnknownFRMW { get { return this.unknownfrmw; } }

        public bool Unknown64Bit { get { return this.unknown64bit; } }

        public bool PotentialReferenceClock { get { return this.potentialreferenceclock; } }

        /// <summary>
        /// Returns the list itself, so a caller that adds or removes modes changes this object.
        /// </summary>
        public IList<IOpModeType> Modes { get { return this.modes; } }

        public static DCType Load(XElement xe)
        {
            var v = new DCType();
            // Flags whose attributes are absent stay false.
            foreach (var a in xe.Attributes())
            {
                switch (a.Name.LocalName)
                {
                    case "UnknownFRMW":
                        v.unknownfrmw = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "Unknown64Bit":
                        v.unknown64bit = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "PotentialReferenceClock":
                        v.potentialreferenceclock = ESIParser.ParseStringToBool(a.Value);
                        break;
                }
            }
            foreach (var e in xe.Elements())
            {
                if (e.Name.LocalName == "OpMode")
                    v.modes.Add(OpModeType.Load(e));
            }
            return v;
        }

        public DCType Clone()
        {
            var v = new DCType()
            {
                unknownfrmw = this.unknownfrmw,
                unknown64bit = this.unknown64bit,
                potentialreferenceclock = this.potentialreferenceclock,
            };
            // A mode that is ICloneable and clones to an IOpModeType is replaced by its clone; any
            // other mode is shared as the same instance by both objects, so Dispose on either one
            // disposes it.
            foreach (var m in this.modes) v.modes.Add((m as ICloneable)?.Clone() as IOpModeType ?? m);
            return v;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
