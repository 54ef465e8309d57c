using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes.Commands;
using System.Collections.Generic;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 指令组：commands undone and redone as one stack entry (StackBegin to StackEnd,
	/// StackCombine, a committed transform).
	/// </summary>
	public class CADCommandGroup :
		CADCommand,
		ICADCommandGroup
	{
		public CADCommandGroup(ICAD _cad) :
			base(_cad)
		{
		}

		public IList<ICADCommand> Items => items;

		private List<ICADCommand> items = new List<ICADCommand>();

		/// <summary>
		/// Undone last to first, so each command sees the state it left.
		/// </summary>
		public override void Undo()
		{
			for (int i = items.Count - 1; i >= 0; i--)
				items[i].Undo();
		}

		public override void Redo()
		{
			foreach (var item in items)
				item.Redo();
		}
	}
}
