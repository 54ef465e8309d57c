/*
 * Describes a unit series with its use flags and its input and output counts. It also has two
 * methods that turn an id into display text.
 */
namespace Draverio.Common.Params
{
    public interface IExModUnitTypeSeries
    {
        Enum_IExModUnitTypeSeries E { get; }

        bool IsUseInput { get; }
        bool IsUseOutput { get; }
        bool IsUseFilter { get; }

        bool IsTC { get; }
        bool IsPT { get; }

        int InputCount { get; }
        int OutputCount { get; }

        string ShowMemoryUsed0(int id);
        string ShowMemoryUsed1(int id);
    }
}
