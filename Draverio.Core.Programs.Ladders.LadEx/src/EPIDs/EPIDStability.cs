/*
 * Wraps an Enum_EPIDStability value so lists can show it. E returns the raw value, and ToString
 * gives localized text for Auto and User.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    public class EPIDStability
    {
        private Enum_EPIDStability e;

        public EPIDStability(Enum_EPIDStability _e)
        {
            this.e = _e;
        }

        public Enum_EPIDStability E { get { return e; } }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_EPIDStability.Auto: return Draverio.Common.Properties.Resources.EPID_AutoAssertStability;
                case Enum_EPIDStability.User: return Draverio.Common.Properties.Resources.EPID_UserAssertStability;
                // Any other value falls back to object's ToString, which gives the type name.
                default: return base.ToString();
            }
        }
    }
}
