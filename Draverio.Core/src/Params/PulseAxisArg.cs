/*
 * Specializes PulseArg for axis-level arguments. The Enum_PulseAxisArg value itself encodes where
 * the argument lives, and the constructor unpacks it into Offset, BitStart and BitCount. It then
 * picks the edit style and, for choice-type arguments, a localized option list. Because Text
 * indexes TextList by Data, the order of each option list decides which stored number selects
 * which option. Name combines the owning axis's display string with a resource looked up by the
 * enum member's name.
 */
using Draverio.Common.Params;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Text;

namespace Draverio.Core.Params
{
    public class PulseAxisArg : PulseArg, IPulseAxisArg
    {
        protected PulseAxis parent;
        protected Enum_PulseAxisArg e;

        public PulseAxisArg(PulseAxis _parent, Enum_PulseAxisArg _e)
        {
            parent = _parent;
            e = _e;
            // Bits 16 and up give the offset, bits 8 to 15 the starting bit and bits 0 to 7 the
            // bit count; for example, a code of 0x00050304 means offset 5, starting at bit 3, four
            // bits wide.
            offset = (int)e >> 16;
            bitstart = ((int)e >> 8) & 0xff;
            bitcount = ((int)e) & 0xff;
            // Arguments not listed here fall to the default branch: they are edited as plain
            // integers with no TextList, so their Text is always empty.
            switch (e)
            {
                case Enum_PulseAxisArg.DirectionPole:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    textlist = new List<string>() { Resources.PulseArg_PositivePole, Resources.PulseArg_NegativePole };
                    break;
                case Enum_PulseAxisArg.IsUsedSoftLimit:
                case Enum_PulseAxisArg.IsUsePositiveUtimateSignal:
                case Enum_PulseAxisArg.IsUseNegativeUtimateSignal:
                case Enum_PulseAxisArg.IsUseZPhaseSignal:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    // Index 0 is the not-used entry and index 1 the used entry, so a Data of 1
                    // shows as used.
                    textlist = new List<string> { Resources.PulseArg_NotUsed, Resources.PulseArg_IsUsed };
                    break;
                case Enum_PulseAxisArg.OriginSignalPole:
                case Enum_PulseAxisArg.PositiveUtimateSignalPole:
                case Enum_PulseAxisArg.NegativeUtimateSignalPole:
                case Enum_PulseAxisArg.ZPhaseSignalPole:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    textlist = new List<string>() { Resources.PulseArg_Open, Resources.PulseArg_Close };
                    break;
                case Enum_PulseAxisArg.UtimateSignalStopMode:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    textlist = new List<string> { Resources.PulseArg_SlowlyStop, Resources.PulseArg_SharplyStop };
                    break;
                case Enum_PulseAxisArg.PulseUnit:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    // Five entries, so Data 0 to 4 select them in the order listed.
                    textlist = new List<string>() { Resources.PulseArg_PulseNumber, Resources.PulseArg_um, Resources.PulseArg_0d01mm, Resources.PulseArg_0d1mm, Resources.PulseArg_mm };
                    break;
                case Enum_PulseAxisArg.MachineReturnDefaultDirection:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    textlist = new List<string>() { Resources.PulseArg_PositiveDirection, Resources.PulseArg_NegativeDirection };
                    break;
                case Enum_PulseAxisArg.ReturnMode:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    textlist = new List<string>() { Resources.PulseArg_OriginRisingEdge, Resources.PulseArg_NearSignal };
                    break;
                case Enum_PulseAxisArg.InstructionDisableMode:
                    editstyle = Enum_PulseArgEditStyle.Selection;
                    textlist = new List<string>() { Resources.PulseArg_SharplyStop, Resources.PulseArg_SlowlyStop, Resources.PulseArg_SlowlyStopNotThroughOrigin };
                    break;
                default:
                    editstyle = Enum_PulseArgEditStyle.Int;
                    break;
            }
        }
        public PulseAxis Parent
        {
            get
            {
                return parent;
            }
        }
        IPulseAxis IPulseAxisArg.Parent
        {
            get
            {
                return Parent;
            }
        }
        public Enum_PulseAxisArg E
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
                // Resource keys are "PulseArg_" plus the enum member name;
                // ResourceManager.GetString returns null for a missing key, which formats as an
                // empty part after the dash.
                return string.Format("{0}-{1}", parent, Resources.ResourceManager.GetString("PulseArg_" + e.ToString()));
            }
        }
    }
}
