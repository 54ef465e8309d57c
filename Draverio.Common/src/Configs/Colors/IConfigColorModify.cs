/*
 * An editable color setting that pairs a usage and a status with a settable ColorUnit.
 */
using Draverio.Common.UI.Colors;

namespace Draverio.Common.Configs.Colors
{
    public interface IConfigColorModify
    {
        IConfigColorUsage Usage { get; }
        IConfigColorStatus Status { get; }
        ColorUnit Color { get; set; }
    }
}
