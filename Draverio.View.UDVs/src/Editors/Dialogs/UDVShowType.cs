/*
 * Wraps a show-type enum value so that ToString yields the App.LS entry keyed "UDV.ShowType." plus
 * the value's name, or null.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVShowType
    {
        private Enum_UDVShowType e;

        public UDVShowType(Enum_UDVShowType _e)
        { e = _e; }
        public override string ToString() => Draverio.Common.App.LS["UDV.ShowType." + (e.ToString())]?.ToString();
        public Enum_UDVShowType E
        { get { return e; } }
    }
}
