/*
 * Defines a family of error records, each carrying an Enum_CsError code and a message, plus a
 * Location text saying where the error sits. The base class reports an empty location. Subclasses
 * point at a POU, a caret or a POU argument, and fall back to the empty base value when that
 * reference is null. The AsSt variants also keep an IStError. The POU variant uses that IStError's
 * index to add a line and column.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using System;
using System.Linq;

namespace Draverio.Core.CodeSys
{
    public class CsError : ICsError
    {
        protected Enum_CsError e;
        protected string message;

        public CsError(Enum_CsError _e, string _message)
        {
            e = _e;
            message = _message;
        }

        public Enum_CsError E
        {
            get => e;
        }

        public string Message
        {
            get => message;
        }

        /// <summary>
        /// Virtual so each subclass can describe its own place; the empty string means no place is
        /// known.
        /// </summary>
        public virtual string Location
        {
            get => string.Empty;
        }
    }

    public class PouError: CsError, IPouError
    {
        protected IPou pou;

        public PouError(Enum_CsError _e, string _message, IPou _pou): base(_e, _message)
        {
            pou = _pou;
        }

        public IPou Pou
        {
            get => pou;
        }

        public override string Location
        {
            // Yields the empty base location when either pou or its Name is null.
            get => pou?.Name ?? base.Location;
        }
    }
    public class PouErrorAsSt: PouError, IPouErrorAsSt
    {
        IStError sterror;

        public PouErrorAsSt(Enum_CsError _e, string _message, IPou _pou, IStError _sterror): base(_e, _message, _pou)
        {
            sterror = _sterror;
        }

        public IStError StError
        {
            get => sterror;
        }

        public override string Location
        {
            get
            {
                int n;
                // GetCodeLineAndColumn turns the error's character index into a line, returned,
                // and a column, written to n.
                int l = pou.GetCodeLineAndColumn(sterror.Index, out n);

                // Appends line (行) and column (列) to the POU name; a POU named Main with l = 3 and
                // n = 5 gives "Main(行3,列5)".
                return $"{base.Location}(行{l},列{n})";
            }
        }
    }
    public class PouCaretError : CsError, IPouCaretError
    {
        private IPouCaret caret;

        public PouCaretError(Enum_CsError _e, string _message, IPouCaret _caret): base(_e, _message)
        {
            caret = _caret;
        }

        public IPouCaret Caret
        {
            get => caret;
        }

        public override string Location
        {
            // Uses the caret's own location message, or the empty base location when there is no
            // caret.
            get => caret?.ToLocationMessage() ?? base.Location;
        }
    }
    public class PouCaretErrorAsSt : PouCaretError, IPouCaretErrorAsSt
    {
        /// <summary>
        /// This class does not override Location, so it reports the caret location inherited from
        /// PouCaretError.
        /// </summary>
        IStError sterror;

        public PouCaretErrorAsSt(Enum_CsError _e, string _message, IPouCaret _caret, IStError _sterror): base(_e, _message, _caret)
        {
            sterror = _sterror;
        }

        public IStError StError
        {
            get => sterror;
        }
    }

    public class PouArgError: CsError, IPouArgError
    {
        protected IPouArg arg;

        public PouArgError(Enum_CsError _e, string _message, IPouArg _arg): base(_e, _message)
        {
            arg = _arg;
        }

        public IPouArg Arg
        {
            get => arg;
        }

        public override string Location
        {
            // The argument is cast to IPouObj to reach ToLocationMessage; a null argument yields
            // the empty base location.
            get => ((IPouObj)arg)?.ToLocationMessage() ?? base.Location;
        }
    }
    public class PouArgInputErrorAsSt : PouArgError, IPouArgInputErrorAsSt
    {
        IStError sterror;

        public PouArgInputErrorAsSt(Enum_CsError _e, string _message, IPouArg _arg, IStError _sterror): base(_e, _message, _arg)
        {
            sterror = _sterror;
        }

        public IStError StError
        {
            get => sterror;
        }
    }
}
