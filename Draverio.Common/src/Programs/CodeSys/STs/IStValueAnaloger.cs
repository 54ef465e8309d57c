/*
 * Declares the ST WHILE loop and the analoger that evaluates operations on known values. The
 * analoger methods match the error checker's: a binary operator, a one-sided operator or a
 * conversion each takes operand types and values and returns the computed value, with its result
 * type given through an out parameter.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// 相对它来说，有名称，而没有后缀运算符的是：
    /// <list type="bullet">
    ///     <item>空值::IStConst</item>
    ///     <item>ROOT值::IStName</item>
    ///     <item>赋值::IStOper</item>
    /// </list>
    /// </summary>
    public interface IStWhile : IQList<IStObject>
    {
        /// <summary>
        /// Loop condition; the body statements are the list items.
        /// </summary>
        IStObject Condition { get; set; }

    }

    public interface IStValueAnaloger
    {
        /// <summary>
        /// Unlike the one-sided forms, this one also takes an operand index and returns a stop flag
        /// alongside the output type.
        /// </summary>
        object AnalogOperatorMiddle(IStOper oper, int index, IStType lefttype, object leftvalue,
            IStType righttype, object rightvalue, out IStType outputtype, out bool stop);
        
        object AnalogOperatorLeft(IStOper oper, 
            IStType righttype, object rightvalue,
            out IStType outputtype);

        object AnalogOperatorRight(IStOper oper, 
            IStType lefttype, object leftvalue,
            out IStType outputtype);

        object AnalogConvert(IStType valuetype, object value, IStType convertto);

    }

}
