/*
 * What an upload reads: the controller, bar codes, information, or hard-fault data.
 */
namespace Draverio.Common.Comm.Uploads
{
    public enum Enum_UploadTarget
    {
        None,
        PLC,
        PLCBarCode,
        ExpansionUnitBarCode,
        Information,
        Hardfault,
    }
}
