/*
 * Declares a value bound to one member of a plugin object: Plugin and PluginObject pick the
 * instance, and a reflection PropertyInfo picks the property. The generic form adds typed access
 * through IUDVValue<T>.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.UDVs.Interfaces;
using System.Reflection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 插件对象成员对象。
	/// </summary>
	public interface IUDVPluginObjectMember : IUDVValue
	{
		#region plugin
		IPlugin Plugin { get; set; }
		#endregion
		#region plugin object
		IPluginObject PluginObject { get; set; }
		#endregion
		#region property info
		PropertyInfo PropertyInfo { get; set; }
		#endregion
	}

	/// <summary>
	/// 类型为 T 的插件对象成员。
	/// </summary>
	public interface IUDVPluginObjectMember<T> : IUDVPluginObjectMember, IUDVValue<T>
	{
	}
}
