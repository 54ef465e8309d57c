/*
 * Holds one in/out call element of the ST tree: a kind value E plus an input and an output
 * StObject, with no checks of its own. The IStCallInOut members forward to the typed properties,
 * so the interface and the class share the same two fields.
 */
namespace Draverio.Core.STs.Expressions {
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StCallInOut : StExpr, IStCallInOut {

        private Enum_StCallInOut e;
        private StObject inobj;
        private StObject outobj;

        public StCallInOut(IStCore _core)
            : base(_core) {
            core = _core;
        }

        public Enum_StCallInOut E {
            get { return e; }
            set { e = value; }
        }
        public StObject In {
            get { return inobj; }
            set { inobj = value; }
        }
        /// <summary>
        /// Setting through the interface casts to StObject, so a value of any other IStObject type
        /// throws InvalidCastException.
        /// </summary>
        IStObject IStCallInOut.In {
            get { return In; }
            set { In = (StObject)value; }
        }
        public StObject Out {
            get { return outobj; }
            set { outobj = value; }
        }
        IStObject IStCallInOut.Out {
            get { return Out; }
            set { Out = (StObject)value; }
        }
    }
}
