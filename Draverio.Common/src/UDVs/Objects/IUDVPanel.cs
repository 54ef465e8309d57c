using System.Windows;
using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 面板，使用Grid进行放置。
	/// </summary>
    public interface IUDVPanel : IUDVObject, IQObserveList<IUDVObject>
	{
		#region combined
		/// <summary>
		/// Combined decides whether the panel's children are handled as one unit.
		/// </summary>
		bool Combined { get; set; }
		#endregion
		#region border thickness
		int BorderThickness { get; set; }
		#endregion
		#region corner radius
		int CornerRadius { get; set; }
		#endregion
		#region replace collection
		/// <summary>
		/// Id swaps applied to children when the panel is reused; see IUDVPanelReplace.
		/// </summary>
		IUDVPanelReplaceCollection ReplaceCollection { get; }
		#endregion

        void Clear();
        void Add(IUDVObject obj);
        void Remove(IUDVObject obj);
        /// <summary>
        /// Insert and IndexOf use the order of children within the panel.
        /// </summary>
        void Insert(int index, IUDVObject obj);
        int IndexOf(IUDVObject obj);
	}

	/// <summary>
	/// 面板组替代组合。
	/// </summary>
	public interface IUDVPanelReplace : INotifyPropertyChanged
	{
		/// <summary>
		/// 子。
		/// </summary>
		IUDVObject Child { get; }
		/// <summary>
		/// 子名。
		/// </summary>
		string ChildName { get; }
		/// <summary>
		/// 与Child配对的旧id。
		/// </summary>
		int OldId { get; set; }
		/// <summary>
		/// 与Child配对的新id。
		/// </summary>
		int NewId { get; set; }
		/// <summary>
		/// 应用旧id。
		/// </summary>
		/// <param name="parent"></param>
		void ApplyOld(IUDVObject parent);
		/// <summary>
		/// 应用新id。
		/// </summary>
		/// <param name="parent"></param>
		void ApplyNew(IUDVObject parent);
	}

	/// <summary>
	/// Collection of id replacements for a panel.
	/// </summary>
	public interface IUDVPanelReplaceCollection : IQList<IUDVPanelReplace>
	{
		void Add(IUDVPanelReplace item);
	}
}
