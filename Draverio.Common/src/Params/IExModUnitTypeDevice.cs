/*
 * Wraps a device kind value together with a flag for client devices.
 */
namespace Draverio.Common.Params
{
    public interface IExModUnitTypeDevice
    {
        Enum_IExModUnitTypeDevice E { get; }

        bool IsClient { get; }
    }
}
