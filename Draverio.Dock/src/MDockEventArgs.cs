/*
 * Carries the data for a dock event: the event kind, the node that raised it and, optionally, the
 * name of a changed property. The values are set only by the constructors and are exposed
 * read-only.
 */
namespace Draverio.Dock
{
    /// <summary>
    /// DockTree 事件参数
    /// </summary>
    public class MDockEventArgs
    {
        private Enum_MDockEvent e;
        private MDockTree tree;
        private string propname;

        public MDockEventArgs(Enum_MDockEvent _e, MDockTree _tree)
        {
            e = _e;
            tree = _tree;
            // The two-argument form stores an empty string rather than null, so readers of
            // PropName need no null check.
            propname = string.Empty;
        }

        public MDockEventArgs(Enum_MDockEvent _e, MDockTree _tree, string _propname)
        {
            e = _e;
            tree = _tree;
            propname = _propname;
        }

        /// <summary>
        /// 事件类型
        /// </summary>
        public Enum_MDockEvent E
        {
            get { return e; }
        }
        /// <summary>
        /// 触发该事件的节点
        /// </summary>
        public MDockTree Tree
        {
            get { return tree; }
        }
        public string PropName
        {
            get { return propname; }
        }
    }
}
