/*
 * Wraps a source-type enum value so that ToString yields the App.LS entry keyed "UDV.SourceType."
 * plus the value's name, or null.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVSourceType
    {
        private Enum_UDVSourceType e;
        public UDVSourceType(Enum_UDVSourceType _e)
        { e = _e; }
        public override string ToString() => Draverio.Common.App.LS["UDV.SourceType." + (e.ToString())]?.ToString();
        public Enum_UDVSourceType E
        { get { return e; } }
    }
}
