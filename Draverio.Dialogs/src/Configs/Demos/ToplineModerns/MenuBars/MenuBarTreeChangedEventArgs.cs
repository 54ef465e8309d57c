/*
 * Carries, as read-only values, the node a MenuBarTree change concerns and the action performed,
 * for handlers of the tree's Changed event.
 */
using System;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    public class MenuBarTreeChangedEventArgs
    {
        private MenuBarTree tree;
        private Enum_MenuBarTreeChangeAction action;

        public MenuBarTreeChangedEventArgs(MenuBarTree _tree,Enum_MenuBarTreeChangeAction _action)
        {
            tree = _tree;
            action = _action;
        }

        public MenuBarTree Tree { get { return tree; } }
        public Enum_MenuBarTreeChangeAction Action { get { return action; } }
    }
}
