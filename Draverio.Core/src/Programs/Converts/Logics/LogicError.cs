using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using System.Text;

namespace Draverio.Core.Programs.Converts.Logics
{
	/// <summary>
	/// 逻辑错误对象
	/// </summary>
	public class LogicError : ILogicError
	{
		/// <summary>
		/// 错误类型
		/// </summary>
		private Enum_ILogicError e;
		/// <summary>
		/// 错误消息
		/// </summary>
		private string message;
		/// <summary>
		/// 梯形图单元
		/// </summary>
		private ILadUnit ladunit;
		/// <summary>
		/// FBD单元
		/// </summary>
		private IFbdUnit fbdunit;
		/// <summary>
		/// STL单元
		/// </summary>
		private IStlUnit stlunit;

		/// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="_e">错误类型</param>
		public LogicError(Enum_ILogicError _e)
		{
			// The message and the units stay null until assigned.
			this.e = _e;
		}

		/// <summary>
		/// 求对象的字符串形式
		/// </summary>
		/// <returns>返回对象的字符串形式</returns>
		public override string ToString()
		{
			// This looks up "LogicError_" plus the enum member name in the shared resources for
			// Resources.Culture. GetString returns null when no such entry exists.
			return Draverio.Common.Properties.Resources.ResourceManager.GetString(string.Format("LogicError_{0}", this.e), Draverio.Common.Properties.Resources.Culture);
		}
		/// <summary>
		/// 错误类型
		/// </summary>
		public Enum_ILogicError E
		{
			get
			{
				return this.e;
			}
		}
		/// <summary>
		/// 错误消息
		/// </summary>
		public string Message
		{
			get
			{
				// This never returns null; an unset message reads as an empty string.
				return this.message ?? string.Empty;
			}
			set
			{
				this.message = value;
			}
		}
		/// <summary>
		/// 梯形图单元
		/// </summary>
		public ILadUnit LadUnit
		{
			get
			{
				return this.ladunit;
			}
			set
			{
				this.ladunit = value;
			}
		}
		/// <summary>
		/// FBD单元
		/// </summary>
		public IFbdUnit FbdUnit
		{
			get
			{
				return this.fbdunit;
			}
			set
			{
				this.fbdunit = value;
			}
		}
		/// <summary>
		/// STL单元
		/// </summary>
		public IStlUnit StlUnit
		{
			get
			{
				return this.stlunit;
			}
			set
			{
				this.stlunit = value;
			}
		}
	}
}
