/*
 * Declares an action that invokes a plugin command, holding both the IPlugin and the
 * IPluginCommand to run.
 */
using Draverio.UDVs.Interfaces;
using Draverio.Common.Programs.Values;
using Draverio.Common.MotionControls;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 插件程序命令对象。
	/// </summary>
	public interface IUDVPluginCommandInvoke : IUDVAction
	{
		#region plugin
		IPlugin Plugin { get; set; }
		#endregion
		#region command
		IPluginCommand Command { get; set; }
		#endregion
	}

}
