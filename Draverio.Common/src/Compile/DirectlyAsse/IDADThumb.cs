/*
 * One item at a uint address with an OccupiedSize, a name, and operands read by integer id, with
 * OperandCount giving how many there are.
 */
namespace Draverio.Common.Compile.DirectlyAsse
{
    public interface IDADThumb
    {
        string Name { get; }
        int OperandCount { get; }
        string GetOperand(int id);
        uint Address { get; }
        uint OccupiedSize { get; }
    }
}
