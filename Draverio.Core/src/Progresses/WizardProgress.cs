/*
 * Tracks a wizard run against its core and runner as steps done out of a length, and gives done
 * over length as a percentage.
 */
namespace Draverio.Core.Progresses
{
    public class WizardProgress : Common.Wizard.IWizardProgress
    {
        /// <summary>
        /// core, runner and length are protected so derived progresses can set them directly. done
        /// is private and, outside the constructor, changes only through Done.
        /// </summary>
        protected Common.Wizard.IWizardCore core;
        protected Common.Wizard.IWizardRunner runner;
        protected int length;
        private int done;

        public WizardProgress(Common.Wizard.IWizardCore _core, Common.Wizard.IWizardRunner _runner)
        {
            core = _core;
            runner = _runner;
            length = 0;
            done = 0;
        }

        /// <summary>
        /// Only core and runner are dropped; length and done keep their values, so GetValue still
        /// works afterwards.
        /// </summary>
        public void Dispose()
        {
            core = null;
            runner = null;
        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_WizardHandling;
        }

        public Common.Wizard.IWizardCore Core
        {
            get
            {
                return core;
            }
        }

        public Common.Wizard.IWizardRunner Runner
        {
            get
            {
                return runner;
            }
        }

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        public int Done
        {
            get
            {
                return done;
            }
            set
            {
                done = value;
            }
        }

        public double GetValue()
        {
            if (length == 0)
            {
                return 0;
            }
            // For example, 3 done of 12 gives 25, and a length of 0 gives 0.
            return done * 100.0 / length;
        }
    }
}
