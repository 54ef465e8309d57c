/*
 * Models a CFC combiner box that keeps a name, a data type and an ordered list of arguments,
 * starting with one output and two inputs. Save writes the name and the argument count, allocates
 * one argument header per item and records where the first one lies. Load reads the arguments back
 * by walking that many headers from there. GetArguments and the indexer expose the same list that
 * the base class lays out when a view is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcCombiner : PouCfcObject, IPouCfcCombiner
    {
        #region cfc_combiner
        #region datum

        protected string name;
        protected IPou datatype;
        /// <summary>
        /// Argument order matters: index 0 is the output made by the constructor and the inputs
        /// follow, which is also the order that is saved and reloaded.
        /// </summary>
        protected List<PouCfcArgument> items;

        #endregion

        public PouCfcCombiner(PouCfc _cfc)
            : base(_cfc, Enum_PouCfcObject.Combiner)
        {
            // alloc.
            name = "???";
            items = new List<PouCfcArgument>();
            // set.
            items.Add(new PouCfcArgument(this) { IsOutput = true });
            items.Add(new PouCfcArgument(this) { IsInput = true });
            items.Add(new PouCfcArgument(this) { IsInput = true });
        }

        public string Name
        {
            get { return name; }
            set { _SetName(value); }
        }

        public IPou DataType
        {
            get { return datatype; }
            set { _SetDataType(value); }
        }

        public IList<PouCfcArgument> Items
        {
            get { return items; }
        }

        protected void _SetName(string value)
        {
            // set.
            name = value;
            // event.
            IvProp("Name");
        }

        protected void _SetDataType(IPou value)
        {
            // set.
            datatype = value;
            // event.
            IvProp("DataType");
        }

        #region IFileHeader

        public override FileHeaderTypes GetHeaderType() { return FileHeaderTypes.CodeSys_CfcCombiner; }

        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            // The base writes the kind byte, and for locate headers the geometry, before the
            // combiner fields are filled in.
            base.Save(_hd);
            // assert.
            if(!(_hd is FileHeader_CodeSys_CfcCombiner)) return;
            // convert.
            var combiner = ( FileHeader_CodeSys_CfcCombiner ) _hd;
            // set.
            var zipargs = ( from _item in items select _item.LocateFileHeader() ).ToArray();
            // set.
            FileFormat.AllocHeaderString(combiner, 0, Name);
            combiner.dwItemsCount = items.Count();
            // Points at the first argument header, or -1 when the combiner has no arguments.
            combiner.lpItems = zipargs.FirstOrDefault()?.LPHeader ?? -1;
            // for each.
            for(int i = 0; i < zipargs.Length; i++)
            {
                // convert.
                var arg = ( FileHeader_CodeSys_CfcArgument ) zipargs[i].Header;
                // set.
                items[i].Save(arg);
            }
        }

        /// <summary>
        /// Rebuilds the argument list from the file. Starting at lpItems it reads dwItemsCount
        /// argument headers as if they lay back to back, stepping by each header's HeaderSize. An
        /// entry that does not load as an argument is skipped, so Count may end up below
        /// dwItemsCount. The list is cleared first so the constructor's three default arguments do
        /// not remain.
        /// </summary>
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            // assert.
            if(!(_hd is FileHeader_CodeSys_CfcCombiner)) return;
            // convert.
            var combiner = ( FileHeader_CodeSys_CfcCombiner ) _hd;
            // get.
            var lpargs = combiner.lpItems;
            // set.
            Name = FileFormat.GetString(combiner.spName);
            // clear.
            items.Clear();
            // for each.
            for(int i = 0; i < combiner.dwItemsCount; i++)
            {
                // loop.
                var arg = ( FileHeader_CodeSys_CfcArgument ) FileFormat.GetHeader(lpargs, FileHeaderTypes.CodeSys_CfcArgument);
                // new.
                var item = PouCfcObject.LoadFile(lpargs,cfc,this) as PouCfcArgument;
                // move.
                lpargs += arg.HeaderSize;
                // push.
                if(null != item) items.Add(item);
            }
        }

        public override IEnumerable<IPouCfcArgument> GetArguments()
        {
            // iterator.
            return items;
        }

        #endregion

        #region IPouCfcCombiner

        /// <summary>
        /// Counts the live list, so it follows any change made through Items.
        /// </summary>
        public int Count { get { return items.Count(); } }
        
        /// <summary>
        /// Gives null rather than throwing for ids outside 0..Count-1.
        /// </summary>
        public IPouCfcArgument this[int id]
        {
            get
            {
                // assert id.
                if(0 > id || id >= Count) return null;
                // get.
                return items[id];
            }
        }

        #endregion
        #endregion
    }
}
