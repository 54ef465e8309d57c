/*
 * Wraps one Enum_ABPhaseHighCounterFreqPower value so it can be shown in a selection list.
 * ToString gives the localized resource text for One, Two or Four, and the type name for any other
 * value.
 */
using Draverio.Common.Properties;
using X = Draverio.Common.Params.Enum_ABPhaseHighCounterFreqPower;
using Draverio.Common.Params;

namespace Draverio.Core.Params
{
    public class ABPhaseHighCounterFreqPower : IABPhaseHighCounterFreqPower
    {
        public ABPhaseHighCounterFreqPower(X _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            switch (e)
            {
                case X.One:
                    return Resources.FreqPower_One;
                case X.Two:
                    return Resources.FreqPower_Two;
                case X.Four:
                    return Resources.FreqPower_Four;
                default:
                    return base.ToString();
            }
        }

        public X E { get { return e; } }

        private X e;
    }
}
