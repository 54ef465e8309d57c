/*
 * Describes one sub-creation entry for an EPID. It holds an editable name, symbol options, and
 * per-address tables of comments, symbols, initial values, read-only values and hex flags. The
 * constructor builds all of these once from every argument of every item in the parent. ToLookup
 * and ToDictionary materialize the results, so later changes to the parent's items or arguments
 * are not reflected. Setting Name, IsCreateSymbol or SymbolProfix raises PropertyChanged for that
 * property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Mains.Monitor;
    using Draverio.Common.Programs.Values;

    public class EPIDSubCreate : ILadExSubCreate, INotifyPropertyChanged
    {
        private EPID parent;
        private string name;
        private bool iscreatesymbol;
        private string symbolprofix;

        private ILookup<string, string> valuecomments;
        private ILookup<string, string> valuesymbols;
        private ILookup<string, Object> valueinitializes;
        private ILookup<string, Object> valuereadonlys;
        private IDictionary<string, bool > valuehexs;

        public EPIDSubCreate(EPID _parent)
        {
            this.parent = _parent;
            // Symbol creation is on by default with prefix "EPID_", and Name starts null.
            this.symbolprofix = "EPID_";
            this.iscreatesymbol = true;

            List<EPIDArg> args = new List<EPIDArg>();
            foreach (EPIDItem sit in parent.Items)
            {
                args.AddRange(sit.Args);
            }
            // Comments and symbols both take the argument's Name. A lookup keeps every entry for
            // an address, so two arguments at one address give two names there.
            this.valuecomments = args.ToLookup(_arg => _arg.Addr, _arg => _arg.Name);
            this.valuesymbols = args.ToLookup(_arg => _arg.Addr, _arg => _arg.Name);
            // GetInitialValue and GetReadonlyValue are evaluated here, at construction, not when
            // the tables are read later.
            this.valueinitializes = args.ToLookup(_arg => _arg.Addr, _arg => _arg.GetInitialValue());
            this.valuereadonlys = args.ToLookup(_arg => _arg.Addr, _arg => _arg.GetReadonlyValue());
            // Unlike the lookups, hex flags are kept once per address, however many hex
            // arguments share it.
            this.valuehexs = args.Where(_arg => _arg.IsHex()).Select(_arg => _arg.Addr).Distinct().ToDictionary(_addr => _addr, _addr => true);
        }

        public EPID Parent { get { return parent; } }

        public string Name
        {
            get { return name; }
            // Each setter raises PropertyChanged even when the new value equals the old one.
            set { _SetName(value); }
        }
        public string DefaultName
        {
            // DefaultName, DirectoryPath and Description come from localized resources rather than
            // stored state.
            get { return Draverio.Common.Properties.Resources.EPID_Initialize; }
        }
        public string DirectoryPath
        {
            get { return Draverio.Common.Properties.Resources.EPID_DirectoryPath; }
        }
        public string Description
        {
            get { return Draverio.Common.Properties.Resources.EPID_Initialize_Description; }
        }
        public bool IsCreateSymbol
        {
            get { return iscreatesymbol; }
            set { _SetIsCreateSymbol(value); }
        }
        public string SymbolProfix
        {
            get { return symbolprofix; }
            set { _SetSymbolProfix(value); }
        }
        public ILookup<string, string> ValueComments { get { return valuecomments; } }
        public ILookup<string, string> ValueSymbols { get { return valuesymbols; } }
        public ILookup<string, object> ValueInitializes { get { return valueinitializes; } }
        public ILookup<string, object> ValueReadonlys { get { return valuereadonlys; } }
        public IDictionary<string, bool> ValueHexs { get { return valuehexs; } }

        protected void _SetName(string value) { this.name = value; IvProp("Name"); }
        protected void _SetIsCreateSymbol(bool value) { this.iscreatesymbol = value; IvProp("IsCreateSymbol"); }
        protected void _SetSymbolProfix(string value) { this.symbolprofix = value; IvProp("SymbolProfix"); }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // Raising is skipped when no handler is attached, because the event field is then
            // null.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
