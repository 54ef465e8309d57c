/*
 * Undoable command that moves one shape between layers, switching it between the layer it had when
 * the command was built and a given new layer.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 快速绑定图层
	/// </summary>
	public class CADAttachLayer :
		CADCommand
	{
		#region CreateTM

		/// <summary>
		/// 构造函数
		/// </summary>
		public CADAttachLayer(
			ICAD _cad,
			ICADObject _target,
			ICADLayer _newlayer) :
			base(_cad)
		{
			target = _target;
			// The old layer is read here, so the command must be created before the target's layer
			// changes, or Undo would restore the new layer.
			oldlayer = target.Layer;
			newlayer = _newlayer;
		}

		/// <summary>
		/// 目标图形
		/// </summary>
		public ICADObject Target => target;

		/// <summary>
		/// 原图层
		/// </summary>
		public ICADLayer OldLayer => oldlayer;

		/// <summary>
		/// 新图层
		/// </summary>
		public ICADLayer NewLayer => newlayer;

		#endregion
		#region Impl

		private ICADObject target;

		private ICADLayer oldlayer;

		private ICADLayer newlayer;

		#endregion
		#region Override

		public override void Undo()
		{
			cad.AttachLayer(target, oldlayer);
		}

		public override void Redo()
		{
			cad.AttachLayer(target, newlayer);
		}

		#endregion
	}
}
