using Draverio.Common.Comm.Uploads;

namespace Draverio.Comm.Uploads
{
	/// <summary>
	/// 上传进度描述
	/// </summary>
	public class UploadProgress : IUploadProgress
	{
		private	Enum_IUploadProgress		e;
		private	string			message;
		private	double			value;
		private	bool			isactive;
		private bool			isscrolling;
		/// <summary>
		/// A new instance is idle (None, inactive), with an empty message and zero progress.
		/// </summary>
		public UploadProgress()
		{ e = Enum_IUploadProgress.None; message = string.Empty; value = 0; isactive = false; isscrolling = false; }
		public	Enum_IUploadProgress E { get { return e; } set { e = value; } }
		public	string	Message { get { return message; } set { message = value; } }
		/// <summary>
		/// 读取或设置 0～1 的进度
		/// </summary>
		public	double Value { get { return value; } set { this.value = value; } }
		public bool IsActive { get { return isactive; } set { isactive = value; } }
		public bool IsScrolling { get { return isscrolling; } set { isscrolling = value; } }
	}
}
