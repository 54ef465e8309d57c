/*
 * Wraps the path wizard's modes as list items: List holds one instance per Enum_ValPathMode value,
 * and ToString gives each its display text from the resources.
 */
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Wizard.Core
{
    public class ValPathMode
    {
        public ValPathMode(Enum_ValPathMode _e)
        {
            this._e = _e;
        }

        Enum_ValPathMode _e;
        public Enum_ValPathMode E => _e;

        public static readonly List<ValPathMode> List = Enum.GetValues(typeof(Enum_ValPathMode)).Cast<Enum_ValPathMode>().Select(e => new ValPathMode(e)).ToList();

        public override string ToString()
        {
            switch (_e)
            {
                case Enum_ValPathMode.NewItem:
                    return Resources.ValPathMode_NewItem;
                default:
                    // Values without a resource text show the type's name.
                    return base.ToString();
            }
        }
    }
}
