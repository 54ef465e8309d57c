/*
 * Wraps a comparison enum value so that ToString yields the App.LS entry keyed "UDV.CompareType."
 * plus the value's name, or null.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVCompareType
    {
        private Enum_UDVComparsion e;
        public UDVCompareType(Enum_UDVComparsion _e)
        { e = _e; }
        public override string ToString() => Draverio.Common.App.LS["UDV.CompareType." + (e.ToString())]?.ToString();
        public Enum_UDVComparsion E
        { get { return e; } }
    }
}
