/*
 * Local module that exposes a set of property groups, each with ports.
 */
using System.Collections.Generic;

namespace Draverio.Common.MotionControls.Hardwares.BaseIOs
{
    public interface ILocalMModule : ILocalModule
    {
        IEnumerable<ILocalMProperties> Properties { get; }
    }
}
