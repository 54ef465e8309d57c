/*
 * Groups the project's relink entries for Xs and Ys together with its input logic list.
 */
using System.Collections.Generic;

namespace Draverio.Common.Params
{
    public interface IIORelinkParams
    {
        IProjectParams Parent { get; }

        IList<IIORelinkItem> Xs { get; }
        IList<IIORelinkItem> Ys { get; }
        IList<IIOLogic> InputLogics { get; }
    }
}
