/*
 * Wraps the FontStatus value of one font status choice.
 */
using Draverio.Common.UI.Fonts;

namespace Draverio.Common.Configs.Fonts
{
    public interface IConfigFontStatus
    {
        FontStatus Status { get; }
    }
}
