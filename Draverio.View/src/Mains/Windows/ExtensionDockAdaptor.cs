/*
 * Wraps an extension's dock content so the dock can show it, taking the header and icon from the
 * content when it implements IExtensionDockAdor. Each time the content changes, it replaces the
 * single keyboard focus binding it holds for that content.
 */
using Draverio.Dock;
using Draverio.Extensions.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
	/// <summary>
	/// 拡張機能が提供するコンテンツアダプター
	/// </summary>
	public class ExtensionDockAdaptor : UserControl, IMDockContent
	{
		/// <summary>
		/// Binding created for the current content; null when the content is not a
		/// FrameworkElement.
		/// </summary>
		private KeyboardFocusBinding focusbinding;


		/// <summary>
		/// Null when the content does not implement IExtensionDockAdor; otherwise the header for
		/// the calling thread's current UI culture.
		/// </summary>
		object IMDockContent.Header
		{
			get
			{
				return (Content as IExtensionDockAdor)?.GetHeader(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
		}

		ImageSource IMDockContent.Icon
		{
			get
			{
				return (Content as IExtensionDockAdor)?.GetIcon(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
		}


		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);
			// Disposes the previous binding before any new one is made, so only one binding exists
			// at a time and it belongs to the current content.
			this.focusbinding?.Dispose();
			this.focusbinding = null;
			if (newContent is FrameworkElement n)
			{
				this.focusbinding = this.FocusBinding(n);
			}
		}
	}
}
