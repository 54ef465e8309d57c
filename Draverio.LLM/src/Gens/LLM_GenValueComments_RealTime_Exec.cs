/*
 * Runs the base value-comment generation only while IsEnabled is true, and writes each generated
 * label and comment straight onto the matching entry in App.VS. Match passes a single IL
 * instruction to GatherComments_IL with false as its second argument.
 */
using Draverio.Common;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;
using System;

namespace Draverio.LLM.Gens
{
    public class LLM_GenValueComments_RealTime_Exec : LLM_GenValueComments_Exec
    {
        private bool firstexecuted = false;
        private bool isenabled = true;
        private LLM_MD_IL il_zone = null;
        public LLM_GenValueComments_RealTime_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) :
            base(_todo ,_md_root)
        {
        }
        public bool IsEnabled
        {
            get { return isenabled; }
            set { isenabled = value; }
        }
        public bool FirstExexcuted => firstexecuted;
        public LLM_MD_IL IL_Zone
        {
            get { return il_zone; }
            set { il_zone = value; }
        }
        public override void Exec()
        {
            if (!IsEnabled) { return; }
            // This is set before base.Exec runs, so FirstExexcuted reports true even if the base
            // run throws or produces nothing.
            firstexecuted = true;
            base.Exec();
        }
        protected override void DoName(string varname, string newname)
        {
            try
            {
                // Any exception from the lookup or the assignment is swallowed, so a name that
                // App.VS cannot resolve is skipped without notice.
                App.VS[varname].Label = newname;
            }
            catch(Exception)
            {
            }
        }
        protected override void DoComment(string varname, string comment)
        {
            try
            {
                // Failures are ignored here too, in the same way as in DoName.
                App.VS[varname].Comment = comment;
            }
            catch(Exception)
            {
            }
        }
        public void Match(LLM_MD_IL_Inst il_inst)
        {
            GatherComments_IL(il_inst, false);
        }
    }
}
