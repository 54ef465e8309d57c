/*
 * Abstract base for save progresses that stores what to do when saving ends and an action to run
 * next; subclasses supply GetValue.
 */
using System;
using Microsoft.Win32;
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public abstract class SaveProgress : IProjectProgress
    {
        private Enum_ProjectProgressEndToDo endtodo;
        /// <summary>
        /// The action is stored and returned only; nothing here invokes it.
        /// </summary>
        private Action endnext;

        public Enum_ProjectProgressEndToDo EndToDo
        {
            get
            {
                return endtodo;
            }
            set
            {
                endtodo = value;
            }
        }

        public Action EndNext
        {
            get
            {
                return endnext;
            }
            set
            {
                endnext = value;
            }
        }

        public abstract double GetValue();
    }
}
