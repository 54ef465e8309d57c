/*
 * Value types of DXF fields: strings, floats, doubles, integers and hex integers.
 */
namespace Draverio.Core.CAD.IO.Dxfs
{
    enum Enum_DxfDataType
    {
        String,
        Float,
        Double,
        Int8,
        Int16,
        Int32,
        Hex8,
        Hex16,
        Hex32,
    }
}
