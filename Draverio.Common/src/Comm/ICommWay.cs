/*
 * Pairs a link kind with the core that carries it.
 */
namespace Draverio.Common.Comm
{
    public interface ICommWay
    {
        Enum_CommWay E { get; }
        ICommCore Core { get; set; }
    }
}
