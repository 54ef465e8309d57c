/*
 * The values are powers of two so they can be OR-ed together; Normal is Cross | Select, which
 * equals 3.
 */
namespace Draverio.View.CAD
{
    public enum Enum_CADCursorType
    {
        None = 0, Cross = 1, Select = 2, Multi = 4, Plus = 8, Subtract = 0x10,
        Normal = Cross | Select
    }
}
