/*
 * Wraps each Enum_ValElemMode value in an object whose ToString returns a localized label from
 * Resources, so the modes can be listed for display directly. List holds one instance per enum
 * value, built once; ValElemCore compares modes by E rather than by instance.
 */
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Wizard.Core
{
    public class ValElemMode
    {
        public ValElemMode(Enum_ValElemMode _e)
        {
            this._e = _e;
        }

        Enum_ValElemMode _e;
        public Enum_ValElemMode E => _e;

        public static readonly List<ValElemMode> List = Enum.GetValues(typeof(Enum_ValElemMode)).Cast<Enum_ValElemMode>().Select(e => new ValElemMode(e)).ToList();
        public override string ToString()
        {
            switch (_e)
            {
                case Enum_ValElemMode.NewItem:
                    return Resources.ValElemMode_NewItem;
                case Enum_ValElemMode.NewTable:
                    return Resources.ValElemMode_NewTable;
                case Enum_ValElemMode.TECAM:
                    return Resources.ValElemMode_TECAM;
                case Enum_ValElemMode.EPID:
                    return Resources.ValElemMode_EPID;
                default:
                    // Enum values without a label fall back to the type name.
                    return base.ToString();
            }
        }
    }
}
