/*
 * Pairs a bool with the display text ON or OFF; the shared On and Off instances make up List, in
 * that order, for selection lists.
 */
using System.Collections.Generic;

namespace Draverio.Wizard.Core
{
    public class ValInitBoolItem
    {
        public static readonly ValInitBoolItem On = new ValInitBoolItem(true);
        public static readonly ValInitBoolItem Off = new ValInitBoolItem(false);
        public static readonly List<ValInitBoolItem> List = new List<ValInitBoolItem>
        { On,Off};

        public ValInitBoolItem(bool _value)
        {
            value = _value;
        }

        bool value;
        public bool Value => value;

        public override string ToString()
        {
            if (!value)
                return "OFF";
            else
                return "ON";
        }
    }
}
