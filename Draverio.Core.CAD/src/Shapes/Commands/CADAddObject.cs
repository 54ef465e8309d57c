/*
 * Undoable commands that record adding shapes to the CAD object, one for a single shape and one
 * for a list; Undo reverses the addition with a remove call and Redo replays it with an add call.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using System.Collections.Generic;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 指令模式
	/// </summary>
	public class CADAddObject :
		CADCommand,
		ICADAddObject
	{
		#region CreateTM

		/// <summary>
		/// 构造函数
		/// </summary>
		public CADAddObject(ICAD _cad, ICADObject _target) :
			base(_cad)
		{
			// Only stores the shape; building the command does not add it, so the caller adds it
			// to cad separately.
			target = _target;
		}

		/// <summary>
		/// 添加的图形
		/// </summary>
		public ICADObject Target => target;

		/// <summary>
		/// 添加的图形
		/// </summary>
		private ICADObject target;

		#endregion
		#region Override

		public override void Undo()
		{
			cad.RemoveObject(target);
		}

		public override void Redo()
		{
			cad.AddObject(target);
		}

		#endregion

	}

	/// <summary>
	/// 添加图形序列
	/// </summary>
	public class CADAddObjectList :
		CADCommand,
		ICADAddObjectList
	{
		#region Create

		/// <summary>
		/// 初始化构造函数
		/// </summary>
		/// <param name="_cad">CAD对象</param>
		public CADAddObjectList(
			ICAD _cad) :
			base(_cad)
		{
			// Items starts empty and is filled by the caller; Undo and Redo pass this same list,
			// so its contents when they run decide what is removed or added.
			items = new List<ICADObject>();
		}

		#endregion
		#region ICADAddObjectList

		/// <summary>
		/// 图形路径列表
		/// </summary>
		public IList<ICADObject> Items => items;

		/// <summary>
		/// 图形路径列表
		/// </summary>
		private List<ICADObject> items;

		#endregion
		#region Command

		public override void Undo()
		{
			cad.RemoveObjects(items);
		}

		public override void Redo()
		{
			cad.AddObjects(items);
		}

		#endregion
	}
}
