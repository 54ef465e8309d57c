using System.Windows;

namespace Draverio.MarkDown.View.Booster
{
	/// <summary>
	/// 綺麗な表を描いたり図を描いたりする基本要素
	/// </summary>
	public abstract class MDVTPObject : MDVElement
	{
		/// <summary>
		/// 要素内容を生成する
		/// </summary>
		/// <returns></returns>
		public virtual FrameworkElement CreateControl()
		{
			// Returns null unless a subclass overrides it, so callers must expect no control.
			return null;
		}
	}
}
