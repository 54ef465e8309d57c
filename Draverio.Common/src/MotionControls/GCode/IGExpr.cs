/*
 * Expression node: a list of child objects joined by one operator.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGExpr : IGObject, IQList<IGObject>
    {
        Enum_GOperator Operator { get; set; }
    }
}
