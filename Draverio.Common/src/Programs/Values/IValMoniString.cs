/*
 * Declares the viewport element range that links a monitored item, given as Source, to the text it
 * displays.
 */
using Draverio.Common.Mains.Monitor;


namespace Draverio.Common.Programs.Values
{
	public interface IValMoniString : IMonitorViewportElementRange
	{

		/// <summary>
		/// 文字列の参照元を取得します。
		/// </summary>
		IValMoniItem Source
		{
			get;
		}


		/// <summary>
		/// 表示する文字列を取得します。
		/// </summary>
		string Text
		{
			get;
		}
	}
}
