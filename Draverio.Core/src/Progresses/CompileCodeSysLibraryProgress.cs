/*
 * Tracks the compilation of an editable CodeSys library as four per-POU counters (checked,
 * simulation file created, final file created, finished) plus a success flag, all set from
 * outside. GetValue turns the counters into a percentage.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys.Libraries.Editable;

namespace Draverio.Core.Progresses
{
    public class CompileCodeSysLibraryProgress : ICompileCodeSysLibraryProgress
    {
        private ICsEditableLibrary library;
        private int pouscount;
        private int pouschecked;
        private int poussimufilecreated;
        private int pousfinalfilecreated;
        private int pousfinished;
        private bool issuccess;

        public CompileCodeSysLibraryProgress(ICsEditableLibrary _library)
        {
            library = _library;
        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Compiling;
        }

        public ICsEditableLibrary Library
        {
            get
            {
                return library;
            }
        }

        public int PousCount
        {
            get
            {
                return pouscount;
            }
            set
            {
                pouscount = value;
            }
        }

        public int PousChecked
        {
            get
            {
                return pouschecked;
            }
            set
            {
                pouschecked = value;
            }
        }

        public int PousSimuFileCreated
        {
            get
            {
                return poussimufilecreated;
            }
            set
            {
                poussimufilecreated = value;
            }
        }

        public int PousFinalFileCreated
        {
            get
            {
                return pousfinalfilecreated;
            }
            set
            {
                pousfinalfilecreated = value;
            }
        }

        public int PousFinished
        {
            get
            {
                return pousfinished;
            }
            set
            {
                pousfinished = value;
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

        public double GetValue()
        {
            // Each POU passes four stages, so the total is four times the POU count. For example,
            // 5 POUs with 5 checked, 5 simulation files, 2 final files and 0 finished give 12 of
            // 20, which is 60 percent.
            int total = pouscount * 4;
            int accept = pouschecked + poussimufilecreated + pousfinalfilecreated + pousfinished;
            // With no POUs the result is 0 instead of a division by zero.
            if (total == 0)
            {
                return 0;
            }
            // Nothing clamps the counters, so values above PousCount push the result past 100. The
            // 100.0 makes the division floating point, so partial stages are not truncated.
            return accept * 100.0 / total;
        }
    }
}
