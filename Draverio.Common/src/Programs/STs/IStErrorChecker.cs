/*
 * Declares type checks for operators and conversions, each returning the resulting IStType, and a
 * Callback event whose handler receives StErrorCheckerCallbackErrorEventArgs.
 */
namespace Draverio.Common.Programs.STs
{
	public delegate void StErrorCheckerCallbackErrorEventHandler(object sender, StErrorCheckerCallbackErrorEventArgs e);
	public interface IStErrorChecker
	{
		IStType CheckOperatorMiddle(IStOper oper, int index, IStType left, IStType right);
		/// <summary>
		/// CheckOperatorLeft takes only the right operand's type, and CheckOperatorRight takes only
		/// the left.
		/// </summary>
		IStType CheckOperatorLeft(IStOper oper, IStType right);
		IStType CheckOperatorRight(IStOper oper, IStType left);
		IStType CheckAutoConversion(IStType origin, IStDataType target);
		IStType CheckForceConversion(IStType origin, IStDataType target);
		event StErrorCheckerCallbackErrorEventHandler Callback;
	}
}
