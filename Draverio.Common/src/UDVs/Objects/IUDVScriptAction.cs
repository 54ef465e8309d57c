
/*
 * Declares an action that calls the script named by ScriptName.
 */
namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 调用脚本程序命令对象。
	/// </summary>
	public interface IUDVScriptAction : IUDVAction
	{
		#region script name
		string ScriptName { get; set; }
		#endregion
	}

}
