/*
 * Holds the state for declaring a variable from a dotted path: the project, the POU to search in,
 * the requested data type, and the path split into Items at each dot. Index is a settable cursor
 * into those Items, and LocalPou can also be reassigned by callers as they walk the path.
 */
using System.Collections.Generic;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Dialogs.CodeSys
{
    public class DeclearVariableContext
    {
        private ICodeSysProject project;

        private IPou localpou;

        private string datatype;

        private string[] items;

        private int index;

        public DeclearVariableContext(ICodeSysProject _project, IPou _localpou, string _datatype, string _path)
        {
            this.project = _project;
            this.localpou = _localpou;
            this.datatype = _datatype;
            // For example, "a.b.c" gives three items and "a..b" gives an empty middle item. A path
            // with no dot gives a single item, and a null path throws here.
            this.items = _path.Split(new char[] { '.' });
            this.index = 0;
        }

        public ICodeSysProject Project
        { get { return this.project; } }

        public IPou LocalPou
        {
            get { return this.localpou; }
            set { this.localpou = value; }
        }

        public string DataType
        { get { return this.datatype; } }

        public IList<string> Items
        { get { return this.items; } }

        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }
    }
}
