/*
 * Pairs a target MDockTree with an Enum_MDockDrop position as a mutable struct, so each copy
 * changes independently.
 */
namespace Draverio.Dock
{
	/// <summary>
	/// 用来表示需要停靠到树的哪些位置
	/// </summary>
	public struct MDockDrop
	{
		private Enum_MDockDrop e;
		private MDockTree tree;

		public MDockDrop( MDockTree _tree, Enum_MDockDrop _e )
		{
			e = _e;
			tree = _tree;
		}

		public Enum_MDockDrop E
		{
			set { e = value; }
			get { return e; }
		}
		public MDockTree Tree
		{
			set { tree = value; }
			get { return tree; }
		}
	}
}
