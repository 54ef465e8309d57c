namespace Draverio.View.UDVs.Editors.Dialogs
{
    public class UDVContentType
    {
        private Enum_UDVContentType e;

        public UDVContentType(Enum_UDVContentType _e)
        { e = _e; }
        /// <summary>
        /// Display text is the localized entry "UDV.ContentType." plus the enum name.
        /// </summary>
        public override string ToString() => Draverio.Common.App.LS["UDV.ContentType." + (e.ToString())]?.ToString();
        public Enum_UDVContentType E
        { get { return e; } }
    }
}
