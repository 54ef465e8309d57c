using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// Builds error messages for the connected device. Each overload takes the context of one
	/// analysis step.
	/// </summary>
	public interface IValErrorTalker
	{
		IDevice Device { get; set; }
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage(Enum_IValError err, IValInfo info, IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
    string GetMessage(Enum_IValError err, ILadValType valtype, ILadVal val);
    ///<summary> The message of a ladder error a value of the unit raised (multiple coil, timer, counter). </summary>
    string GetMessage(Enum_ILadError err, ILadUnit unit, ILadVal val);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage(Enum_IValError err, IValAna ana, string text, string[] frags, int[] fragends);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage(Enum_IValError err, IValAna ana, string text, IValStore store);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage_AnalyzeH(Enum_IValError err, IValAna ana, string text);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage_AnalyzeRegisterOnly(Enum_IValError err, IValAna ana, string text);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage_AnalyzeIdx(Enum_IValError err, IValAna ana, string text, IValBaseType arr, string idx);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage_AnalyzeVZ(Enum_IValError err, IValAna ana, string text, IValBaseType vzb, string vzi);
    ///<summary> 障害の解析結果に対して、文字列の生成処理をします。 </summary>
		string GetMessage_AnalyzeArray(Enum_IValError err, IValAna ana, string text, string idx);
	}
}
