/*
 * Wraps an Enum_CADManuAction so it can serve as button content. ToString looks up
 * "CAD.ManuAction.Type." plus the enum name in App.LS, and E returns the wrapped value.
 */
using System;

using MC = Draverio.Common;

namespace Draverio.View.CAD.Dialogs
{
    public struct CADManuActionTypeItem
    {
        private Common.CAD.Routes.Enum_CADManuAction e;

        public CADManuActionTypeItem(Common.CAD.Routes.Enum_CADManuAction _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            return MC.App.LS["CAD.ManuAction.Type." + e.ToString()]?.ToString();
        }

        public Common.CAD.Routes.Enum_CADManuAction E => e;
    }
}
