/*
 * Wraps an SFC type so it can serve as a tooltip. ToString returns the resource string named
 * "SfcButton_" plus the enum name, for example SfcButton_Step.
 */
using System;
using System.Text;
using Draverio.Common.Programs.SFCs;
using R = Draverio.Common.Properties.Resources;

namespace Draverio.View.Programs.SFCs.Inputs
{
    public class SfcInputButtonTooltipCore
    {
        private Enum_SfcType e;

        public SfcInputButtonTooltipCore(Enum_SfcType _e)
        {
            e = _e;
        }

        public override String ToString()
        {
            return R.ResourceManager.GetString($"SfcButton_{e}");
        }
    }
}
