using Draverio.Common.Comm.Downloads;

namespace Draverio.Comm.Downloads
{
	/// <summary>
	/// 下载进度描述
	/// </summary>
	public class DownloadProgress : IDownloadProgress
	{
		/// <summary>
		/// A new instance starts as Finished and inactive, with an empty message and zero progress.
		/// </summary>
		private	Enum_IDownloadProgress		e;
		private	string			message;
		/// <summary>
		/// Nothing here limits Value to the 0 to 1 range.
		/// </summary>
		private	double			value;
		private	bool			isactive;
		private bool			isscrolling;
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public DownloadProgress()
		{ e = Enum_IDownloadProgress.Finished; message = string.Empty; value = 0; isactive = false; isscrolling = false; }
		/// <summary>
		/// 读取或设置枚举值
		/// </summary>
		public	Enum_IDownloadProgress E { get { return e; } set { e = value; } }
		/// <summary>
		/// 读取或设置消息
		/// </summary>
		public	string	Message { get { return message; } set { message = value; } }
		/// <summary>
		/// 读取或设置 0～1 的进度
		/// </summary>
		public	double Value { get { return value; } set { this.value = value; } }
		/// <summary>
		/// 读取或设置是否活跃着
		/// </summary>
		public bool IsActive { get { return isactive; } set { isactive = value; } }
		/// <summary>
		/// 读取或设置是否滚动
		/// </summary>
		public bool IsScrolling { get { return isscrolling; } set { isscrolling = value; } }
	}
}
