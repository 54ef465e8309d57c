using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes.Commands;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 指令基类
	/// </summary>
	public abstract class CADCommand :
		ICADCommand
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		protected CADCommand(ICAD _cad)
		{
			cad = _cad;
		}

		/// <summary>
		/// 管理对象的CAD
		/// </summary>
		public ICAD CAD => cad;

		protected ICAD cad;

		public abstract void Undo();

		public abstract void Redo();
	}
}
