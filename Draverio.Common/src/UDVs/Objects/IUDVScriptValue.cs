
namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 脚本值。
	/// </summary>
	public interface IUDVScriptValue : IUDVValue
	{
		#region getter name
		/// <summary>
		/// Names of the scripts that read and write the value.
		/// </summary>
		string GetterName { get; set; }
		#endregion
		#region setter name
		string SetterName { get; set; }
		#endregion
	}


	/// <summary>
	/// 类型为 T 的脚本值。
	/// </summary>
	public interface IUDVScriptValue<T> : IUDVScriptValue, IUDVValue<T>
	{
	}
}
