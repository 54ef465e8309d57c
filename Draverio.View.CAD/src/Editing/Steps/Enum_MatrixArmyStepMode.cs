/*
 * Five modes for a matrix army step, numbered 0 to 4 by default.
 */
namespace Draverio.View.CAD.Editing.Steps
{
    public enum Enum_MatrixArmyStepMode
    {
        BasePoint, RowNumber, RowSpan, ColumnNumber, ColumnSpan
    }
}
