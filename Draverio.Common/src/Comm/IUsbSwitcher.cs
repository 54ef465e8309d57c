/*
 * Reports whether it is free, and switches the USB link to the HMI or to the PLC.
 */
namespace Draverio.Common.Comm
{
    public interface IUsbSwitcher
    {
        bool IsFree { get; }
        ICommSystem Com { get; }

        void SwitchHmi();
        void SwitchPlc();
    }
}
