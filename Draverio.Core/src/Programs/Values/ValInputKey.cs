/*
 * Serves as a comparable key made of an input-key kind, an optional device base type, an optional
 * info object and an integer argument. One constructor keys by info, and the others key by base
 * type, with BaseOnly as the default kind. All constructors set the argument to -1. Equals and
 * GetHashCode use those four parts, while InputText and MatchIndex only carry extra data.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
    /// -------------------------------------------------------------------------
    public class ValInputKey : IValInputKey
    {
        private Enum_IValInputKey e;
        private IValBaseType bas;
        private IValInfo info;
        private int argument;
        private string inputtext;
        private int matchindex;

        public ValInputKey (Enum_IValInputKey _e, IValInfo _info)
        {
            this.e = _e;
            this.bas = null;
            this.info = _info;
            this.argument = -1;
        }
        public ValInputKey (IValBaseType _bas)
        {
            this.e = Enum_IValInputKey.BaseOnly;
            this.bas = _bas;
            this.info = null;
            this.argument = -1;
        }
        public ValInputKey (IValBaseType _bas, Enum_IValInputKey _e)
        {
            this.e = _e;
            this.bas = _bas;
            this.info = null;
            this.argument = -1;
        }

        /************************************************************************************/
        #region " Implements "

        public void Dispose()
        {
            this.bas = null;
            this.info = null;
        }

        public override bool Equals (object obj)
        {
            if (obj is IValInputKey == false) return false;
            IValInputKey key = (IValInputKey)obj;

            if (this.e != key.E) return false;
            // Base types are compared by their E value rather than by reference, and two missing
            // base types count as equal. Info is compared by reference.
            if (this.bas?.E != key.Bas?.E) return false;
            if (this.info != key.Info) return false;
            if (this.argument != key.Argument) return false;

            return true;
        }

        /// <summary>
        /// The hash uses the same fields as Equals, so changing E or Argument while the key sits in
        /// a hash-based collection changes its hash. InputText and MatchIndex are left out of the
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = this.e.GetHashCode();
            // Hashing the base type's E keeps the hash consistent with Equals, which compares E
            // and not the base type object.
            if (this.bas != null) hash ^= this.bas.E.GetHashCode();
            if (this.info != null) hash ^= this.info.GetHashCode();
            hash ^= this.argument.GetHashCode();

            return hash;
        }

        #endregion

        /************************************************************************************/
        #region " Props "

        public Enum_IValInputKey E { get { return this.e; } set { this.e = value; } }
        public IValBaseType Bas { get { return this.bas; } }
        public IValInfo Info { get { return this.info; } }
        public int Argument { get { return this.argument; } set { this.argument = value; } }
        public string InputText { get { return this.inputtext; } set { this.inputtext = value; } }
        public int MatchIndex { get { return this.matchindex; } set { this.matchindex = value; } }

        #endregion
    }
}
