/*
 * Declares an object that hosts a plugin user interface, given by an IPlugin and its
 * IPluginUIProvider.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 插件用户界面。
	/// </summary>
	public interface IUDVPluginUI : IUDVObject
	{
		#region plguin
		IPlugin Plugin { get; set; }
		#endregion
		#region provider
		IPluginUIProvider Provider { get; set; }
		#endregion
	}
}
