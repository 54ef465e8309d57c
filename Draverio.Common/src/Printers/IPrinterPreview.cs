
/*
 * An empty class that declares no members.
 */
namespace Draverio.Common.Printers
{
    class IPrinterPreview
    {
    }
}
