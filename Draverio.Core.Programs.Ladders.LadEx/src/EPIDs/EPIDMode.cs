/*
 * Wraps an Enum_EPIDMode value so lists can show it. E returns the raw value, and ToString gives
 * localized resource text for the Custom, Handle and Suitilize cases.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    public class EPIDMode
    {
        private Enum_EPIDMode e;

        public EPIDMode(Enum_EPIDMode _e)
        {
            this.e = _e;
        }

        public Enum_EPIDMode E { get { return e; } }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_EPIDMode.Custom: return Draverio.Common.Properties.Resources.EPID_Mode_Custom;
                case Enum_EPIDMode.Handle: return Draverio.Common.Properties.Resources.EPID_Mode_Handle;
                case Enum_EPIDMode.Suitilize: return Draverio.Common.Properties.Resources.EPID_Mode_Suitilize;
                // Any other value falls back to object's ToString, which gives the type name.
                default: return base.ToString();
            }
        }
    }
}
