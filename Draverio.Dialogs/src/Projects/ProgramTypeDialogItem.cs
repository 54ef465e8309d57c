/*
 * Wraps an Enum_ProgramType so that a list shows its localized name, while E returns the wrapped
 * value.
 */
namespace Draverio.Dialogs.Projects
{
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common;

    public class ProgramTypeDialogItem
    {
        private Enum_ProgramType e;

        public ProgramTypeDialogItem(Enum_ProgramType _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_ProgramType.Lad: return Draverio.Common.Properties.Resources.Lad;
                case Enum_ProgramType.Stl: return Draverio.Common.Properties.Resources.Stl;
                case Enum_ProgramType.Fbd: return Draverio.Common.Properties.Resources.Fbd;
                // Values other than Lad, Stl and Fbd fall back to the type name from
                // object.ToString.
                default: return base.ToString();
            }
        }

        public Enum_ProgramType E { get { return e; } }
    }
}
