/*
 * An editable font setting that pairs a usage and a status with a settable FontUnit.
 */
using Draverio.Common.UI.Fonts;

namespace Draverio.Common.Configs.Fonts
{
    public interface IConfigFontModify
    {
        IConfigFontUsage Usage { get; }
        IConfigFontStatus Status { get; }
        FontUnit Font { get; set; }
    }
}
