/*
 * Wraps the ColorStatus value of one color status choice.
 */
using Draverio.Common.UI.Colors;

namespace Draverio.Common.Configs.Colors
{
    public interface IConfigColorStatus
    {
        ColorStatus Status { get; }
    }
}
