/*
 * Wraps one Enum_LibValRangeShareMode value for LibValRange, whose static list holds a Private and
 * a Shared instance. ToString gives the localized text for those two values and the default object
 * text otherwise.
 */
using Draverio.Common.Libraries.Values;

namespace Draverio.Core.Libraries.Values
{
    public class LibValRangeShareMode : ILibValRangeShareMode
    {
        private Enum_LibValRangeShareMode e;
        public LibValRangeShareMode( Enum_LibValRangeShareMode _e )
        {
            e = _e;
        }
        public Enum_LibValRangeShareMode E { get { return e; } }
        public override string ToString()
        {
            switch( e )
            {
            case Enum_LibValRangeShareMode.Private: return Draverio.Common.Properties.Resources.LibValRangeShareMode_Private;
            case Enum_LibValRangeShareMode.Shared: return Draverio.Common.Properties.Resources.LibValRangeShareMode_Shared;
            default: return base.ToString();
            }
        }
    }
    
}
