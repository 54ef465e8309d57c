/*
 * Save progress for a project file measured as items saved out of a total, with an IsCalculating
 * flag that GetValue does not read.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    /// <summary>
    /// EndToDo and EndNext come from SaveProgress.
    /// </summary>
    public class FormattedFileSaveProgress : SaveProgress
    {
        private bool iscalculating;
        private int total;
        private int saved;

        public override string ToString()
        {
            return Common.Properties.Resources.Message_SaveingProject;
        }

        public bool IsCalculating
        {
            get
            {
                return iscalculating;
            }
            set
            {
                iscalculating = value;
            }
        }

        public int Total
        {
            get
            {
                return total;
            }
            set
            {
                total = value;
            }
        }

        public int Saved
        {
            get
            {
                return saved;
            }
            set
            {
                saved = value;
            }
        }

        public override double GetValue()
        {
            if (total == 0)
            {
                return 0;
            }
            // For example, 30 saved of 120 gives 25; while total is 0 the result is 0.
            return saved * 100.0 / total;
        }
    }
}
