/*
 * Compares two IProjectParams objects and returns each difference it finds as an
 * IProjectParamsDifference that carries a text message.
 */
using Draverio.Common.Params;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Params
{
    public interface IProjectParamsComparer
    {
        IProjectParams Params0 { get; }
        IProjectParams Params1 { get; }
        IList<IProjectParamsDifference> GetResults();
    }
}
