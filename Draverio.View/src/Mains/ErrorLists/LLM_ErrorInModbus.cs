/*
 * Holds the deep-thinking flag and progress tracker for a Modbus error-fix request; this class
 * stores both values without reading or acting on them.
 */
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common;
using Draverio.LLM.Gens;
using System;
using Draverio.Common.LLM.Gens;

namespace Draverio.View.Mains.ErrorLists
{
    public class LLM_ErrorInModbus
    {
        private bool isdeepthinking;
        public bool IsDeepThinking
        {
            get { return isdeepthinking; }
            set { isdeepthinking = value; }
        }

        private LLM_ErrorFixProgress progress;
        public LLM_ErrorFixProgress Progress
        {
            get { return progress; }
            set { progress = value; }
        }
    }
}
