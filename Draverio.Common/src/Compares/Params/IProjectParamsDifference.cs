/*
 * One parameter difference between two IProjectParams objects, reported as a text Message rather
 * than as positions.
 */
using Draverio.Common.Params;

namespace Draverio.Common.Compares.Params
{
    public interface IProjectParamsDifference
    {
        IProjectParams Params0 { get; }
        IProjectParams Params1 { get; }
        string Message { get; }
    }
}
