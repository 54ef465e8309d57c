/*
 * Mapped hardware port with a name and value text for display, freeze and edit flags, a lookup for
 * its partner port, and Clear.
 */
namespace Draverio.Common.MotionControls.Hardwares
{
    public interface IHardwarePort : IMappedSource
    {
        string XName { get; }

        string ShowName { get; }
        string ShowValue { get; }

        bool IsFrozen { get; set; }
        bool IsEditable { get; }

        IHardwarePort GetOtherPort();
        void Clear();
    }
}
