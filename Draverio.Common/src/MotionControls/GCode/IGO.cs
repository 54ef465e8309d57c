/*
 * Word node with a code, a name and an operand; it checks head and tail pairing with other words
 * and the operand's kind.
 */
using System;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGO : IGObject
    {
        Enum_GO E { get; set; }
        IGObject Name { get; set; }
        IGObject Operand { get; set; }
        Boolean CanHead();
        Boolean CanTail();
        Boolean IsHeadOf(IGO tail);
        Boolean IsTailOf(IGO head);
        Boolean HasArgumentOperands();
        Boolean HasExpressionOperand();
    }
}
