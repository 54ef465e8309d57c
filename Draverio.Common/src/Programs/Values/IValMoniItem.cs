using Draverio.Common.Mains.Monitor;
using System.Windows.Media;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// A monitored item that is also an initial-value item and a monitor viewport element, so it
	/// can be drawn and refreshed by the monitor.
	/// </summary>
	public interface IValMoniItem : IValInitItem, IMonitorViewportElement
	{

		/// <summary>
		/// この項目の親のインスタンスを取得します。
		/// </summary>
		IValMoniList Parent
		{
			get;
		}


		/// <summary>
		/// The value's store; the initial-value item and the viewport element name the same one.
		/// </summary>
		new IValStore Store
		{
			get;
			set;
		}


		/// <summary>
		/// このインスタンスの Value 値に対応する文章を取得します。
		/// </summary>
		string ShowValue
		{
			get;
		}


		/// <summary>
		/// StringAu インスタンスを取得します。
		/// </summary>
		IValMoniString StringAux
		{
			get;
		}


		/// <summary>
		/// エレメントを描画する絵筆を取得します。
		/// </summary>
		Brush Background
		{
			get;
		}


		/// <summary>
		/// 設定値書込操作を行います。
		/// Synchronous メソッドを使用してください。
		/// </summary>
		void Write();

	}
}
