/*
 * Holds the deep-thinking flag and progress tracker for an SDO Modbus error-fix request; nothing
 * here uses them.
 */
using System;

namespace Draverio.View.Mains.ErrorLists
{
    public class LLM_ErrorInSDOModbus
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
