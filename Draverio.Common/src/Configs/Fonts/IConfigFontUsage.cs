/*
 * Wraps a FontUsage value together with the Enum_DemoView tied to it.
 */
using Draverio.Common.Configs.Demos;
using Draverio.Common.UI.Fonts;

namespace Draverio.Common.Configs.Fonts
{
    public interface IConfigFontUsage
    {
        FontUsage Usage { get; }
        Enum_DemoView Demo { get; }
    }
}
