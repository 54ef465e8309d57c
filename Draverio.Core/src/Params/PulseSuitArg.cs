/*
 * Specializes PulseArg for suit arguments, giving each a fixed offset within the suit's block and
 * a display style; only CurveType is a choice, with its options indexed by Data.
 */
using Draverio.Common.Params;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Text;

namespace Draverio.Core.Params
{
    public class PulseSuitArg : PulseArg, IPulseSuitArg
    {
        private PulseSuit parent;
        private Enum_PulseSuitArg e;

        public PulseSuitArg(PulseSuit _parent, Enum_PulseSuitArg _e)
        {
            parent = _parent;
            e = _e;
            // Offsets step by 2: CurveType 0, MaxinumVelocity 2, Loop 4, AddStep 6, WaitMillisec
            // 8. Any other enum member keeps the default offset of 0.
            switch (e)
            {
                case Enum_PulseSuitArg.CurveType:
                    offset = 0;
                    break;
                case Enum_PulseSuitArg.MaxinumVelocity:
                    offset = 2;
                    break;
                case Enum_PulseSuitArg.Loop:
                    offset = 4;
                    break;
                case Enum_PulseSuitArg.AddStep:
                    offset = 6;
                    break;
                case Enum_PulseSuitArg.WaitMillisec:
                    offset = 8;
                    break;
            }
            if (e == Enum_PulseSuitArg.CurveType)
            {
                editstyle = Enum_PulseArgEditStyle.Selection;
                // Data values 0, 1 and 2 select these three entries in the order listed.
                textlist = new List<string>() { Resources.PulseArg_Line, Resources.PulseArg_SCurve, Resources.PulseArg_SinCurve };
            }
            else
            {
                editstyle = Enum_PulseArgEditStyle.Int;
            }
        }
        public PulseSuit Parent
        {
            get
            {
                return parent;
            }
        }
        IPulseSuit IPulseSuitArg.Parent
        {
            get
            {
                return Parent;
            }
        }
        public Enum_PulseSuitArg E
        {
            get
            {
                return e;
            }
        }

        public override string Name
        {
            get
            {
                // Builds the axis text, then the suit label formatted with the suit ID, then the
                // localized argument name, joined with dashes.
                return string.Format("{0}-{1}-{2}", parent.Parent,
                    string.Format(Resources.Format_SuitArgument_0Suit, parent.ID),
                    Resources.ResourceManager.GetString("PulseArg_" + e.ToString()));
            }
        }
    }
}
