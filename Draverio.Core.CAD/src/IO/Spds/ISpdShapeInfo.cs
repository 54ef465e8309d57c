/*
 * Shape info from SPD data exposes only its SpdShapeType.
 */
namespace Draverio.Core.CAD.IO.Spds
{
    public interface ISpdShapeInfo
    {
        SpdShapeType Type { get; }
    }
}
