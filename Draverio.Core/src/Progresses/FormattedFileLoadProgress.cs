/*
 * Load progress for a project file read in a byte phase and a text phase, each with an amount
 * loaded and a length.
 */
using Draverio.Common;

namespace Draverio.Core.Progresses
{
    public class FormattedFileLoadProgress : LoadProgress
    {
        private int byteloaded;
        private int bytelength;
        private int textloaded;
        private int textlength;

        public override string ToString()
        {
            return Common.Properties.Resources.Message_LoadingProject;
        }

        public int ByteLoaded
        {
            get
            {
                return byteloaded;
            }
            set
            {
                byteloaded = value;
            }
        }

        public int ByteLength
        {
            get
            {
                return bytelength;
            }
            set
            {
                bytelength = value;
            }
        }

        public int TextLoaded
        {
            get
            {
                return textloaded;
            }
            set
            {
                textloaded = value;
            }
        }

        public int TextLength
        {
            get
            {
                return textlength;
            }
            set
            {
                textlength = value;
            }
        }

        public override double GetValue()
        {
            // Both phases are pooled by length, so the longer phase weighs more. For example, 1000
            // of 1000 bytes and 0 of 3000 text give 1000 of 4000, which is 25 percent.
            int allloaded = byteloaded + textloaded;
            int alllength = bytelength + textlength;
            // Until a length is set both sums are 0, and the result is 0.
            if (alllength == 0)
            {
                return 0;
            }
            return allloaded * 100.0 / alllength;
        }
    }
}
