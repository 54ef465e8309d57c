/*
 * Looks up fonts and colors by usage; each lookup has an overload that also takes a status to pick
 * the variant for that status.
 */
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;

namespace Draverio.Common.Configs
{
    public interface IAppConfig
    {
        FontUnit GetFont(Enum_FontUsage eusage);
        FontUnit GetFont(Enum_FontUsage eusage, Enum_FontStatus estatus);
        ColorUnit GetColor(Enum_ColorUsage eusage);
        ColorUnit GetColor(Enum_ColorUsage eusage, Enum_ColorStatus estatus);
    }
}
