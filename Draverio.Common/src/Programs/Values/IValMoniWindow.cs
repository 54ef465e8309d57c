using Draverio.Common.Mains.Monitor;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// A monitor view holding value monitor items. The monitoring side calls MonitorPrepare before
	/// use and MonitorFinalize when that preparation must be ended.
	/// </summary>
	public interface IValMoniWindow : IMonitorViewport
	{

		/// <summary>
		/// コメント列を表示します。
		/// </summary>
		void ShowCommentColumn();


		/// <summary>
		/// コメント列を非表示にします。
		/// </summary>
		void HideCommentColumn();


		/// <summary>
		/// 必要であれば、このインスタンスが表示する ValMoniItem に対して前準備を行います。
		/// </summary>
		void MonitorPrepare();


		/// <summary>
		/// このインスタンスが表示する ValMoniItem に対する前準備を終わらせる必要がある場合にモニタリング系から呼ばれます。
		/// </summary>
		void MonitorFinalize();


		/// <summary>
		/// このインスタンスが保有する値診断項目が（診断可能な項目それぞれでも）問題ないかを再度診断します。
		/// </summary>
		void CheckValMoniItem();
	}
}
