using System.Windows;

using Config = Draverio.Common.Packs.Configs.IConfigLive;
using Draverio.Common.Packs.Configs;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// Marks a port as an input or an output; only these two values exist.
    /// </summary>
    public enum MCPortIO
    {
        Input ,
        Output
    }
}
