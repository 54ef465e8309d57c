/*
 * Two undoable commands take objects out of the drawing. Redo removes one target, or every object
 * in a list, through the CAD, and Undo adds the same objects back. The list command starts empty
 * and must be filled through Items before it runs.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using System.Collections.Generic;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 删除图形：the reverse of CADAddObject.
	/// </summary>
	public class CADRemoveObject :
		CADCommand,
		ICADRemoveObject
	{
		public CADRemoveObject(ICAD _cad, ICADObject _target) :
			base(_cad)
		{
			target = _target;
		}

		public ICADObject Target => target;

		private ICADObject target;

		public override void Undo()
		{
			// Undo adds back the very object that Redo removed, not a copy.
			cad.AddObject(target);
		}

		public override void Redo()
		{
			cad.RemoveObject(target);
		}
	}

	/// <summary>
	/// 删除图形序列：the reverse of CADAddObjectList.
	/// </summary>
	public class CADRemoveObjectList :
		CADCommand,
		ICADRemoveObjectList
	{
		public CADRemoveObjectList(ICAD _cad) :
			base(_cad)
		{
		}

		public IList<ICADObject> Items => items;

		private List<ICADObject> items = new List<ICADObject>();

		public override void Undo()
		{
			cad.AddObjects(items);
		}

		public override void Redo()
		{
			cad.RemoveObjects(items);
		}
	}
}
