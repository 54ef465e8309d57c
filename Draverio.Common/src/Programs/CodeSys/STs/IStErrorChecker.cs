/*
 * Type-checks ST operators and conversions. Each Check method takes operand types and returns the
 * resulting IStType for a binary operator, a one-sided operator, or an automatic or forced
 * conversion to a target data type. Problems are reported through the Callback event.
 */
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStErrorChecker
    {

        IStType CheckOperatorMiddle(IStOper oper, int index, IStType left, IStType right);

        IStType CheckOperatorLeft(IStOper oper, IStType right);

        IStType CheckOperatorRight(IStOper oper, IStType left);

        IStType CheckAutoConversion(IStType origin, ICsDataType target);

        IStType CheckForceConversion(IStType origin, ICsDataType target);


        event StErrorCheckerCallbackErrorEventHandler Callback;

    }

    public delegate void StErrorCheckerCallbackErrorEventHandler(object sender, StErrorCheckerCallbackErrorEventArgs e);

}
