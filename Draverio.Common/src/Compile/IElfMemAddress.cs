/*
 * A named memory entry read from an ELF file, with a uint address and size.
 */
namespace Draverio.Common.Compile
{
    public interface IElfMemAddress
    {
        string Name { get; }
        uint Address { get; }
        uint Size { get; }
    }
}
