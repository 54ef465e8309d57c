/*
 * Payload of MenuBarTree.Changed: the action, plus the node that was inserted or removed, or for a
 * Reset the node whose children were cleared. Both values are fixed at construction.
 */
using System;

namespace Draverio.View.Mains.MenuBars
{
    public class MenuBarTreeChangedEventArgs
    {
        private MenuBarTree tree;
        private Enum_MenuBarTreeChangeAction action;

        public MenuBarTreeChangedEventArgs(MenuBarTree _tree, Enum_MenuBarTreeChangeAction _action)
        {
            this.tree = _tree;
            this.action = _action;
        }

        public MenuBarTree Tree { get { return tree; } }
        public Enum_MenuBarTreeChangeAction Action { get { return action; } }
    }
}
