/*
 * Declares the base contract of user-defined visual objects. Each one reports property changes
 * both before and after they happen, can be disposed, and sits in a tree reached through Project,
 * Screen and Parent. Layout comes from Rect, Margin, the two alignments, SizeToContent and four
 * follow-screen flags. Appearance comes from brushes, the Styles selector and the XAML Style and
 * Template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 用户定义视觉对象。
	/// </summary>
	public interface IUDVObject : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
	{
		IUDVProject Project { get; }
		IUDVScreen Screen { get; }
		IUDVObject Parent { get; }
		#region flags
		Enum_UDVFlag Flags { get; set; }
		#endregion
		#region name
		string Name { get; set; }
		#endregion
		#region rect
		Rect Rect { get; set; }
		#endregion
		#region margin
		Thickness Margin { get; set; }
		#endregion
		#region size to content
		bool SizeToContent { get; set; }
		#endregion
		#region background
		Brush Background { get; set; }
		#endregion
		#region foreground
		Brush Foreground { get; set; }
		#endregion
		#region valign
		VerticalAlignment VerticalAlignment { get; set; }
		#endregion
		#region halign
		HorizontalAlignment HorizontalAlignment { get; set; }
		#endregion
		#region is enabled
		/// <summary>
		/// Unlike the plain settings, these are IUDVValue&lt;bool&gt;, which raises
		/// PropertyChanged, so enabled and visible state can follow a changing source without the
		/// property being reassigned.
		/// </summary>
		IUDVValue<bool> IsEnabled { get; set; }
		#endregion
		#region is visible
		IUDVValue<bool> IsVisible { get; set; }
		#endregion
		#region style selector
		/// <summary>
		/// Styles has no setter, so its style list is edited in place.
		/// </summary>
		IUDVStyleSelector Styles { get; }
		#endregion
		#region resize width follow screen
		bool ResizeWidthFollowScreen { get; set; }
		#endregion
		#region resize height follow screen
		bool ResizeHeightFollowScreen { get; set; }
		#endregion
		#region move x follow screen
		bool MoveXFollowScreen { get; set; }
		#endregion
		#region move y follow screen
		bool MoveYFollowScreen { get; set; }
		#endregion
		#region width less zero
		double WidthLessZero { get; set; }
		#endregion
		#region height less zero
		double HeightLessZero { get; set; }
		#endregion

		Type WpfTargetType { get; }
		IUDVXamlStyle Style { get; set; }
		IUDVXamlControlTemplate Template { get; set; }

		bool IsChildOf(IUDVObject that);
		IUDVObject FindMovableAncestor();

		/// <summary>
		/// Create, Clone and CloneCommon each return a new IUDVObject, while Load and LoadCommon
		/// take another instance as their source; the Common variants form a separate pair from the
		/// full ones.
		/// </summary>
		IUDVObject Create();
		IUDVObject Clone();
		IUDVObject CloneCommon();
		void Load(IUDVObject that);
		void LoadCommon(IUDVObject that);
		void LoadInstance();
		void LoadXamlResource();
	}
}
