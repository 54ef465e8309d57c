/*
 * Holds the counters and flags of a compile. Ladder nets and function blocks each have a count and
 * a finished tally, and there are flags for background work, error gathering and success, plus
 * what to do when the compile ends. GetValue turns the counters into a percentage.
 */
using System;
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class CompileProgress : ICompileProgress
    {
        private int ladnetcount;
        private int ladnetfinished;
        private int funcblockcount;
        private int funcblockfinished;
        /// <summary>
        /// IsBackWork and IsGatherError are only stored here; GetValue ignores them.
        /// </summary>
        private bool isbackwork;
        private bool isgathererror;
        private bool issuccess;
        /// <summary>
        /// EndToDo and EndNext are carried for the code that ends the compile; nothing in this
        /// class reads or invokes them.
        /// </summary>
        private Enum_ProjectProgressEndToDo endtodo;
        private Action endnext;

        /// <summary>
        /// Every counter and flag starts at its default: zero, false, the enum's zero value and a
        /// null action.
        /// </summary>
        public CompileProgress()
        {

        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Compiling;
        }

        public int LadNetCount
        {
            get
            {
                return ladnetcount;
            }
            set
            {
                ladnetcount = value;
            }
        }

        public int LadNetFinished
        {
            get
            {
                return ladnetfinished;
            }
            set
            {
                ladnetfinished = value;
            }
        }

        public int FuncBlockCount
        {
            get
            {
                return funcblockcount;
            }
            set
            {
                funcblockcount = value;
            }
        }

        public int FuncBlockFinished
        {
            get
            {
                return funcblockfinished;
            }
            set
            {
                funcblockfinished = value;
            }
        }

        public bool IsBackWork
        {
            get
            {
                return isbackwork;
            }
            set
            {
                isbackwork = value;
            }
        }

        public bool IsGatherError
        {
            get
            {
                return isgathererror;
            }
            set
            {
                isgathererror = value;
            }
        }

        public bool IsSuccess
        {
            get
            {
                return issuccess;
            }
            set
            {
                issuccess = value;
            }
        }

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

        public double GetValue()
        {
            // Nets and function blocks weigh the same per item. For example, 8 nets with 5 done
            // and 2 blocks with 1 done give 6 of 10, which is 60 percent.
            int total = ladnetcount + funcblockcount;
            int accept = ladnetfinished + funcblockfinished;
            if (total == 0)
            {
                // With no nets and no blocks the result is 0.
                return 0;
            }
            return accept * 100.0 / total;
        }
    }
}
