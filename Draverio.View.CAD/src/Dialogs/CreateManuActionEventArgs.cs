/*
 * Carries the Enum_CADManuAction chosen in CADNewManuActionSelector to Create handlers. E can be
 * set only by the constructor.
 */
using System;

namespace Draverio.View.CAD.Dialogs
{
    public class CreateManuActionEventArgs : EventArgs
    {
        public CreateManuActionEventArgs(Common.CAD.Routes.Enum_CADManuAction _e)
        {
            E = _e;
        }
        public Common.CAD.Routes.Enum_CADManuAction E
        {
            get;
            private set;
        }
    }
}
