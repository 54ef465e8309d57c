/*
 * Pairs a drop position with the dock tree it targets, so a drop target can be passed around as
 * one value.
 */
namespace Draverio.Dock
{
    /// <summary>
    /// MDock拖放值
    /// </summary>
    public struct MDockDrop
    {
        #region 属性/字段
        private Enum_MDockDrop e;
        public Enum_MDockDrop E { get { return e; } set { e = value; } }
        private MDockTree tree;
        public MDockTree Tree { get { return tree; } set { tree = value; } }
        #endregion
        public MDockDrop(MDockTree _tree, Enum_MDockDrop _e) { e = _e; tree = _tree; }
    }
}
