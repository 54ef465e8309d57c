/*
 * Computes values of operators and conversions. The methods follow IStErrorChecker's pattern,
 * adding a value object beside each type and an out parameter for the result type.
 */
namespace Draverio.Common.Programs.STs
{
	public interface IStValueAnaloger
	{
		object AnalogOperatorMiddle(IStOper oper, int index, IStType lefttype, object leftvalue, IStType righttype, object rightvalue, out IStType outputtype, out bool stop);
		object AnalogOperatorLeft(IStOper oper, IStType righttype, object rightvalue, out IStType outputtype);
		object AnalogOperatorRight(IStOper oper, IStType lefttype, object leftvalue, out IStType outputtype);
		object AnalogConvert(IStType valuetype, object value, IStType convertto);
	}
}
