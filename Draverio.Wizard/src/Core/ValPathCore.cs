/*
 * Holds the state behind a wizard that picks a value target: the mode, a base type with start
 * index and bit argument, a V or Z base with its own index switched by IsVz, a data type and a
 * repeat count. Each setter stores its field and raises PropertyChanged through IvProp for the
 * property and for derived limits such as IdxMax, ArgMax or MultiCountMax. Setting Mode to NewItem
 * moves the wizard to the Home.Add page once the wizard core has been assigned through
 * IWizardData.Core. Navigating to the Home page clears Mode again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static Draverio.Common.App;
using Draverio.Common.Programs.Values;
using Draverio.Common.Wizard;
using Draverio.Common.Properties;



using V = Draverio.Common.Programs.Values;


namespace Draverio.Wizard.Core
{
    // ============================================================
    /// <summary>
    ///   듐딨돨벨왉붶샙렘법눼쉔暠愷뙈匡숭쨌쓺濫콘.
    /// </summary>
    // ============================================================
    public class ValPathCore : INotifyPropertyChanged, IWizardData
    {
        public ValPathCore()
        {
            // Base types whose E is NULL are dropped; every data type is kept.
            baslist  = VS.GetBaseTypes().Where(_bas => _bas.E != V.Enum_IValBaseType.NULL).ToList();
            datlist  = VS.GetDataTypes().ToList();
            // This list always has two slots, V then Z. A slot is null when that
            // type is missing from baslist.
            vzblist  = new List<V::IValBaseType>() {
                baslist.FirstOrDefault(_bas => _bas.E == V::Enum_IValBaseType.V),
                baslist.FirstOrDefault(_bas => _bas.E == V::Enum_IValBaseType.Z),
            };
            // Defaults are written to the fields directly. No notifications fire, and Dat is not
            // replaced by the base's default during construction. Either one stays null if its
            // list is empty, and Idx, Arg, Vzi and MultiCount start at 0.
            bas = baslist.FirstOrDefault();
            dat = datlist.FirstOrDefault();
            vzb = VzbList.FirstOrDefault();
        }

        // --------------------------------------------------
        /// <summary>
        ///   숌덜친駕.
        /// </summary>
        // --------------------------------------------------
        public ValPathMode Mode
        {
            get { return mode; }
            set { _SetMode(value); }
        }
        ValPathMode mode;
        public IList<ValPathMode> ModeList
        {
            // Returns the shared static ValPathMode.List, the same list object for every instance.
            get { return ValPathMode.List; }
        }
        public bool IsNewItem
        {
            // Compares E rather than the instance, so a null Mode gives false.
            get { return Mode?.E == Enum_ValPathMode.NewItem; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   샘깊잚謹莉목駕.
        /// </summary>
        // --------------------------------------------------
        public IValBaseType Bas
        {
            get { return bas; }
            set { _SetBas(value); }
        }
        V.IValBaseType bas;
        public IList<V.IValBaseType> BasList
        {
            get { return baslist; }
        }
        IList<V.IValBaseType> baslist;


        // --------------------------------------------------
        /// <summary>
        ///   잚謹헹쵱點.
        /// </summary>
        // --------------------------------------------------
        public int Idx
        {
            get { return idx; }
            set { _SetIdx(value); }
        }
        int idx;
        public int IdxMin
        {
            // IdxMin, IdxMax and IdxNBase read bas directly and need a non-null Bas. With HasEx
            // set, IdxMax is EEnd instead of End.
            get { return bas.Start; }
        }
        public int IdxMax
        {
            get { return bas.HasEx ? bas.EEnd : bas.End; }
        }
        public int IdxNBase
        {
            get { return bas.NBase; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   頓契커깃.
        /// </summary>
        // --------------------------------------------------
        public bool IsVz
        {
            get { return isvz; }
            set { _SetIsVz(value); }
        }
        bool isvz;
        // --------------------------------------------------
        /// <summary>
        ///   頓契잚謹莉.
        /// </summary>
        // --------------------------------------------------
        public V::IValBaseType Vzb
        {
            get { return vzb; }
            set { _SetVzb(value); }
        }
        V::IValBaseType vzb;
        public IList<V::IValBaseType> VzbList
        {
            get { return vzblist; }
        }
        IList<V::IValBaseType> vzblist;
        // --------------------------------------------------
        /// <summary>
        ///   頓契헹쵱點.
        /// </summary>
        // --------------------------------------------------
        public int Vzi
        {
            get { return vzi; }
            set { _SetVzi(value); }
        }
        int vzi;
        public int VziMin
        {
            // Both V/Z limits read vzb directly, so they need a non-null Vzb; VziMax has no
            // extended range.
            get { return vzb.Start; }
        }
        public int VziMax
        {
            get { return vzb.End; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   쑹앳잚謹.
        /// </summary>
        // --------------------------------------------------
        public V.IValDataType Dat
        {
            get { return dat; }
            set { _SetDat(value); }
        }
        V::IValDataType dat;
        public IList<V.IValDataType> DatList
        {
            get { return datlist; }
        }
        IList<V.IValDataType> datlist;
        // --------------------------------------------------
        /// <summary>
        ///   弦절苟暠.
        /// </summary>
        // --------------------------------------------------
        public int Arg
        {
            get { return arg; }
            set { _SetArg(value); }
        }
        int arg;
        public int ArgMin
        {
            // Bw counts Arg from 1; Wb and normal items start at 0.
            get { return (IsBw ? 1 : 0); }
        }
        public int ArgMax
        {
            get
            {
                // Wb gives 0..15, Bw16 1..16, Bw32 1..32 and a normal item 0..0. Example: a base
                // whose default is BOOL, with Dat UWORD, is Bw16.
                if (IsWb) { return 15; }
                if (IsBw16) { return 16; }
                if (IsBw32) { return 32; }
                return 0;
            }
        }


        // --------------------------------------------------
        /// <summary>
        ///   긋뺌訝暠잚謹.
        /// </summary>
        // --------------------------------------------------
        public bool IsWb { get { return (bas.DefaultDataType.E != V::Enum_IValDataType.BOOL && dat.E == V::Enum_IValDataType.BOOL); } }
        /// <summary>
        /// Wb needs a base default other than BOOL, and Bw needs a base default of BOOL, so the two
        /// never hold together.
        /// </summary>
        public bool IsBw { get { return (IsBw16 || IsBw32); } }
        /// <summary>
        /// These read bas and dat without ?., so both must be non-null whenever IsWb, IsBw, Acc,
        /// ArgMin, ArgMax or MultiCountMax is read.
        /// </summary>
        public bool IsBw16 { get { return (bas.DefaultDataType.E == V::Enum_IValDataType.BOOL && (dat.E == V::Enum_IValDataType.WORD || dat.E == V::Enum_IValDataType.UWORD));} }
        public bool IsBw32 { get { return (bas.DefaultDataType.E == V::Enum_IValDataType.BOOL && (dat.E == V::Enum_IValDataType.DWORD || dat.E == V::Enum_IValDataType.UDWORD));} }

        // --------------------------------------------------
        /// <summary>
        ///   멕匡친駕、俚륜눔듐맏법쑹앳暠
        /// </summary>
        // --------------------------------------------------
        public V::IValAccessType Acc
        {
            get
            {
                // Wb maps to IsWordBit, Bw to IsBitWord and anything else to Normal. Because Wb
                // and Bw cannot both hold, the order of the checks does not matter.
                if (IsWb) { return VS.GetAccessType(V::Enum_IValAccessType.IsWordBit); }
                if (IsBw) { return VS.GetAccessType(V::Enum_IValAccessType.IsBitWord); }
                return VS.GetAccessType(V::Enum_IValAccessType.Normal);
            }
        }


        // --------------------------------------------------
        /// <summary>
        ///   뗍鑒雷눘.
        /// </summary>
        // --------------------------------------------------
        public bool IsMulti
        {
            get { return ismulti; }
            set { _SetIsMulti(value); }
        }
        bool ismulti;
        // --------------------------------------------------
        /// <summary>
        ///   변鑒.
        /// </summary>
        // --------------------------------------------------
        public int MultiCount
        {
            get { return multicount; }
            set { _SetMultiCount(value); }
        }
        int multicount;
        public int MultiCountMin
        {
            get { return 1; }
        }
        public int MultiCountMax
        {
            get
            {
                // Wb counts bit positions at 16 per index, from bit Arg of Idx through IdxMax.
                // Example: IdxMax 10, Idx 10, Arg 4 gives 0 + 12 = 12. Otherwise the indices from
                // Idx to IdxMax are divided by MultiSpan, rounding down. Example: 7 indices with
                // span 2 give 3.
                return (IsWb
                        ? ((IdxMax - Idx) * 16 + (16 - Arg))
                        : ((IdxMax - Idx + 1) / MultiSpan));
            }
        }
        public int MultiSpan
        {
            get
            {
                // Returns 1 while Bas or Dat is missing, before the checks that dereference them.
                if ((Bas == null) || (Dat == null)) { return 1; }
                if (IsWb) { return 1; }
                // Math.Max keeps a Bw span at 1 when Arg is 0, so MultiCountMax never divides by
                // zero.
                if (IsBw) { return Math.Max(1, Arg); }

                // Z at index 200 or above always takes one index per item.
                if (Bas.E == V::Enum_IValBaseType.Z && Idx >= 200) { return 1; }
                // Bases whose default is BOOL take one index per item. Other items take half of
                // Dat.SizeOf, at least 1; for example, SizeOf 4 gives 2.
                if (Bas.DefaultDataType.E == V::Enum_IValDataType.BOOL) { return 1; }
                return Math.Max(1, Dat.SizeOf / 2);
            }
        }


        #region IWizardData
        /// <summary>
        /// Assigned by the wizard through IWizardData.Core. While it is null, Mode changes only
        /// store and notify.
        /// </summary>
        private IWizardCore wizard;

        IWizardCore IWizardData.Core
        {
            get { return wizard; }
            set { wizard = value; }
        }

        /// <summary>
        /// Never blocks navigation. A move to the page whose path is exactly Home first clears
        /// Mode, which notifies but does not navigate.
        /// </summary>
        public bool CanGoto(IWizardPage page, IWizardPage next)
        {
            if (next != null)
            {
                if (next.PagePath?.Equals("Home") == true)
                {
                    Mode = null;
                }
            }

            return true;
        }

        public bool CanFinish(IWizardPage page)
        {
            return true;
        }

        public bool CanCancel(IWizardPage page)
        {
            return true;
        }
        #endregion


        protected void _SetMode(ValPathMode value)
        {
            IWizardPage wp = null;

            mode = value;
            IvProp("Mode");
            IvProp("IsNewItem");

            // Only NewItem has a target page. Other modes, or a missing Home.Add page, leave the
            // wizard where it is. The field and notifications come first, so views see the new
            // mode before the page switch.
            if (mode != null && wizard != null)
            {
                switch (mode?.E)
                {
                case Enum_ValPathMode.NewItem:
                    wp = wizard["Home.Add"];
                    if (wp != null) { wizard.Goto(wp); };
                    break;
                }
            }
        }

        protected void _SetBas(V::IValBaseType value)
        {
            // When the old and new bases are both set and their default data types differ, Dat is
            // reset to the new default through its setter. That setter notifies Dat's dependants
            // before the Bas notifications below. In every other case Dat is kept.
            V::IValBaseType bas0 = bas;
            bas = value;

            if (bas0 != null && bas != null && bas0.DefaultDataType.E != bas.DefaultDataType.E)
            {
                Dat = bas.DefaultDataType;
            }

            IvProp("Bas");
            IvProp("IdxMin");
            IvProp("IdxMax");
            IvProp("IdxNBase");

            IvProp("ArgMin");
            IvProp("ArgMax");

            IvProp("IsBw");
            IvProp("IsWb");

            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIdx(int value)
        {
            idx = value;
            IvProp("Idx");
            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIsVz(bool value)
        {
            isvz = value;
            IvProp("IsVz");
        }

        protected void _SetVzb(V::IValBaseType value)
        {
            // Vzi is not reset or clamped when the V/Z base changes.
            vzb = value;
            IvProp("Vzb");
            IvProp("VziMin");
            IvProp("VziMax");
        }

        protected void _SetVzi(int value)
        {
            vzi = value;
            IvProp("Vzi");
        }

        protected void _SetDat(V::IValDataType value)
        {
            // Dat decides between Wb, Bw and normal handling, so the Arg limits and the multi
            // limits are announced again.
            dat = value;

            IvProp("Dat");
            IvProp("ArgMin");
            IvProp("ArgMax");

            IvProp("IsBw");
            IvProp("IsWb");

            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetArg(int value)
        {
            // Arg is stored without clamping to ArgMin..ArgMax; it changes the Wb count and the Bw
            // span.
            arg = value;
            IvProp("Arg");

            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIsMulti(bool value)
        {
            ismulti = value;
            IvProp("IsMulti");
        }

        protected void _SetMultiCount(int value)
        {
            // MultiCountMax is applied last, so a maximum below 1 wins over MultiCountMin. Later
            // changes to Idx, Arg, Bas or Dat do not re-clamp the stored count.
            value = Math.Max(value, MultiCountMin);
            value = Math.Min(value, MultiCountMax);

            multicount = value;
            IvProp("MultiCount");
        }



        #region  憩굶뵀돨珂쇌
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Property names are plain strings, so renaming a property means updating every IvProp
        /// call that names it.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

    }
}
