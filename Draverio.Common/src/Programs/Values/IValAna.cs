/*
 * Kinds of analysis result, numbered 0 to 10, and the analysis interface with its Analyze,
 * AnalyzeValue and AnalyzeRegisterOnly actions. Its read-only Vzb, Vzi, Dat, Acc, Arg and
 * IsHighHalf match the parameters that IValInfo.GetStore, TryStore and CanStore take.
 */
namespace Draverio.Common.Programs.Values
{
	public enum Enum_IValAna
	{
		Address = 0, Label = 1,
		Const = 2, WordBit = 3, BitWord = 4, Local = 5, Argument = 6,
		Value = 7, NullPtr = 8, String = 9, DNS = 10
	}
	public interface IValAna
	{
		Enum_IValAna E { get; }
		IValError Error { get; }
		IValBaseType Bas { get; }
		IValBaseType Vzb { get; }
		IValDataType Dat { get; }
		IValAccessType Acc { get; }
		IValInfo Info { get; }
		int Idx { get; }
		int Vzi { get; }
		int Arg { get; }
		bool IsHighHalf { get; }
		object Val { get; }
		void Analyze();
		object AnalyzeValue(IValStore vs);
		void AnalyzeRegisterOnly();
	}
}
