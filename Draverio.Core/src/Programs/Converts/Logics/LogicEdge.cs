using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using System.Linq;

namespace Draverio.Core.Programs.Converts.Logics
{
	/// <summary>
	/// 逻辑连线对象
	/// </summary>
	public class LogicEdge : ILogicEdge
	{
		/// <summary>
		/// 网络
		/// </summary>
		private LogicNet parent;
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
		/// FBD数值
		/// </summary>
		private IFbdVal fbdval;
		/// <summary>
		/// 后期追加数值块指定形式源接口信息
		/// </summary>
		private int eafrom;
		/// <summary>
		/// 后期追加数值块指定形式目标接口信息
		/// </summary>
		private int eato;
		/// <summary>
		/// FBD数值块输入端口
		/// </summary>
		private int fbdfrom;
		/// <summary>
		/// FBD数值块输出端口
		/// </summary>
		private int fbdto;
		/// <summary>
		/// 源节点
		/// </summary>
		private ILogicNode from;
		/// <summary>
		/// 目标节点
		/// </summary>
		private ILogicNode to;
		/// <summary>
		/// 是否是虚连线
		/// </summary>
		private bool isvirtual;

		/// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="_parent">在网络内创建连线</param>
		public LogicEdge(LogicNet _parent)
		{
			// fbdval and the four port numbers keep their defaults, null and 0, until set.
			this.parent = _parent;
			this.ladunit = null;
			this.stlunit = null;
			this.fbdunit = null;
			this.from = null;
			this.to = null;
			this.isvirtual = false;
		}
		/// <summary>
		/// 释放对象
		/// </summary>
		public void Dispose()
		{
			// Only references are dropped; the units and nodes themselves are not disposed here.
			this.parent = null;
			this.ladunit = null;
			this.stlunit = null;
			this.fbdunit = null;
			this.from = null;
			this.to = null;
		}

		/// <summary>
		/// 求对象的字符串形式
		/// </summary>
		/// <returns>返回对象的字符串形式</returns>
		public override string ToString()
		{
			// A missing endpoint prints as empty text, so an edge without a target shows its
			// source ID followed by "=>".
			return string.Format("{0}=>{1}", this.from?.ID, this.to?.ID);
		}
		/// <summary>
		/// 网络
		/// </summary>
		public LogicNet Parent
		{
			get
			{
				return this.parent;
			}
		}
		/// <summary>
		/// 网络
		/// </summary>
		ILogicNet ILogicEdge.Parent
		{
			get
			{
				return this.Parent;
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
		/// <summary>
		/// FBD数值
		/// </summary>
		public IFbdVal FbdVal
		{
			get
			{
				return this.fbdval;
			}
			set
			{
				this.fbdval = value;
			}
		}
		/// <summary>
		/// 后期追加数值块指定形式源接口信息
		/// </summary>
		public int EAFrom
		{
			get
			{
				return this.eafrom;
			}
			set
			{
				this.eafrom = value;
			}
		}
		/// <summary>
		/// 后期追加数值块指定形式目标接口信息
		/// </summary>
		public int EATo
		{
			get
			{
				return this.eato;
			}
			set
			{
				this.eato = value;
			}
		}
		/// <summary>
		/// FBD数值块输入端口
		/// </summary>
		public int FbdFrom
		{
			get
			{
				return this.fbdfrom;
			}
			set
			{
				this.fbdfrom = value;
			}
		}
		/// <summary>
		/// FBD数值块输出端口
		/// </summary>
		public int FbdTo
		{
			get
			{
				return this.fbdto;
			}
			set
			{
				this.fbdto = value;
			}
		}
		/// <summary>
		/// 源节点
		/// </summary>
		public ILogicNode From
		{
			get
			{
				return this.from;
			}
			set
			{
				this.from = value;
			}
		}
		/// <summary>
		/// 目标节点
		/// </summary>
		public ILogicNode To
		{
			get
			{
				return this.to;
			}
			set
			{
				this.to = value;
			}
		}
		/// <summary>
		/// 是否是虚连线
		/// </summary>
		public bool IsVirtual
		{
			get
			{
				return this.isvirtual;
			}
			set
			{
				this.isvirtual = value;
			}
		}
		/// <summary>
		/// 程序类型
		/// </summary>
		public Enum_ProgramType ProgramType
		{
			get
			{
				// This reads the network's program type. parent is null after Dispose, so reading
				// this afterward throws.
				return this.parent.ProgramType;
			}
		}

	}
}
