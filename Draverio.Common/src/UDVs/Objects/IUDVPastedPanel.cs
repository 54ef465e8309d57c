/*
 * Declares a panel that may change parent to show on top; RecordHistory and the read-only
 * HistoriesChildren sequence keep the child history used when loading.
 */
using System.Collections.Generic;
using System.Windows;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 面板，允许改变父子来显示在顶层（打开面板时如果替换子将失效）。
	/// </summary>
	public interface IUDVPastedPanel : IUDVPanel
	{
		#region childrens replacement for loading
		IEnumerable<IUDVObject> HistoriesChildren { get; }
		#endregion

		void RecordHistory();
	}

}
