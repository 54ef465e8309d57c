namespace Draverio.Dock
{
    /// <summary>
    /// 鼠标所指的树与其边（MDockPanel.MouseSide 的值）
    /// </summary>
    public struct MDockSide
    {
        private MDockTree tree;
        private Enum_MDock side;

        /// <summary>
        /// A default instance holds a null tree and Content, the same as new MDockSide(null, Content).
        /// </summary>
        public MDockSide(MDockTree _tree, Enum_MDock _side)
        {
            tree = _tree;
            side = _side;
        }

        /// <summary>
        /// 所指的树
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
        }
        /// <summary>
        /// 所指的边
        /// </summary>
        public Enum_MDock Side
        {
            get { return side; }
        }
    }
}
