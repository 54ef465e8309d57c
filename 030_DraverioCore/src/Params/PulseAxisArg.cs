using Draverio.Common.Params;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Text;

namespace Draverio.Core.Params
{
    /// <summary>
    /// An axis argument whose register position is packed into its enum value.
    /// </summary>
    public class PulseAxisArg : PulseArg, IPulseAxisArg
    {
        protected PulseAxis parent;
        protected Enum_PulseAxisArg e;

        public PulseAxisArg(PulseAxis _parent, Enum_PulseAxisArg _e)
        {
            parent = _parent;
            e = _e;
            // Enum value layout: bits 16 and up give the offset, bits 8–15 the first bit, bits 0–7
            // the bit count. For example, 0x00050302 gives offset 5, BitStart 3 and BitCount 2. A
            // bit count of 0 makes the argument a full word.
            offset = (int)e >> 16;
            bitstart = ((int)e >> 8) & 0xff;
            bitcount = ((int)e) & 0xff;
            // For list-edited arguments the stored value is the index into the text list, so
            // reordering a list changes what gets written.
            switch (e)
            {
                case Enum_PulseAxisArg.UnitSwitch:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string>() { Resources.PulseArg_PositivePole, Resources.PulseArg_NegativePole };
                    break;
                case Enum_PulseAxisArg.UseToLoop0:
                case Enum_PulseAxisArg.UseToLoop1:
                case Enum_PulseAxisArg.UseToLoop2:
                case Enum_PulseAxisArg.UseToLoop3:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string> { Resources.PulseArg_NotUsed, Resources.PulseArg_IsUsed };
                    break;
                case Enum_PulseAxisArg.DirectForce0:
                case Enum_PulseAxisArg.DirectForce1:
                case Enum_PulseAxisArg.DirectForce2:
                case Enum_PulseAxisArg.DirectForce3:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string>() { Resources.PulseArg_Open, Resources.PulseArg_Close };
                    break;
                case Enum_PulseAxisArg.ForceStop:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string> { Resources.PulseArg_SlowlyStop, Resources.PulseArg_SharplyStop };
                    break;
                case Enum_PulseAxisArg.UnitPerPulse:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string>() { Resources.PulseArg_PulseNumber, Resources.PulseArg_um, Resources.PulseArg_0d01mm, Resources.PulseArg_0d1mm, Resources.PulseArg_mm };
                    break;
                case Enum_PulseAxisArg.PulseMethod:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string>() { Resources.PulseArg_PositiveDirection, Resources.PulseArg_NegativeDirection };
                    break;
                case Enum_PulseAxisArg.MachineOriginMethod:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string>() { Resources.PulseArg_OriginRisingEdge, Resources.PulseArg_NearSignal };
                    break;
                case Enum_PulseAxisArg.OverLimitStop:
                    editstyle = Enum_PulseArgEditStyle.ComboBoxBits;
                    textlist = new List<string>() { Resources.PulseArg_SharplyStop, Resources.PulseArg_SlowlyStop, Resources.PulseArg_SlowlyStopNotThroughOrigin };
                    break;
                // All other arguments are edited as a plain number.
                default:
                    editstyle = Enum_PulseArgEditStyle.TextBox;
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

        /// <summary>
        /// The resource key is "PulseArg_" plus the enum member name. If a member is renamed
        /// without a matching resource, the second part of the name comes out empty.
        /// </summary>
        public override string Name
        {
            get
            {
                return string.Format("{0}-{1}", parent, Resources.ResourceManager.GetString("PulseArg_" + e.ToString()));
            }
        }
    }
}
