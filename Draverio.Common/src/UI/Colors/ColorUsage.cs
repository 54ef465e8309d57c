/*
 * Wraps an Enum_ColorUsage value with an optional parent usage and a localized display name.
 */
namespace Draverio.Common.UI.Colors
{
    public class ColorUsage
    {
        Enum_ColorUsage e;
        public override string ToString()
        {
            // Null when the localization lookup for this key returns null.
            return App.LS[$"Color.Usage.{E}"]?.ToString();
        }

        public ColorUsage(Enum_ColorUsage _e)
        {
            e = _e;
            parent = null;
        }

        public Enum_ColorUsage E { get { return e; } }

        ColorUsage parent;
        public ColorUsage Parent { get { return parent; } set { parent = value; } }
    }
}
