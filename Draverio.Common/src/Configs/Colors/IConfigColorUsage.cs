/*
 * Wraps a ColorUsage value together with the Enum_DemoView tied to it.
 */
using Draverio.Common.Configs.Demos;
using Draverio.Common.UI.Colors;

namespace Draverio.Common.Configs.Colors
{
    public interface IConfigColorUsage
    {
        ColorUsage Usage { get; }
        Enum_DemoView Demo { get; }
    }
}
