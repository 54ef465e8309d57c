using Draverio.Common.Collection;

namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// The Slots of a device.
    /// </summary>
    public interface ISlotCollection : IQList<ISlot>
    {
    }
}
