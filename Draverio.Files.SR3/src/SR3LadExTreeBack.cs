/*
 * Holds a ladder expression tree built from a parsed SR3FileObject. Load copies each object's name
 * and value into a node, recurses into its items, and adds the resulting nodes as children in
 * their original order. Callers see the nodes through ILadExTree and read children by index
 * through IQList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Files.SR3
{


    public class SR3LadExTreeBack : ILadExTree, IQList<ILadExTree>
    {


        public static SR3LadExTreeBack Load(SR3FileObject obj)
        {
            SR3LadExTreeBack set = new SR3LadExTreeBack(obj.Name, obj.Value);
            foreach (SR3FileObject elm in obj.Items)
            {
                SR3LadExTreeBack c = Load(elm);
                set.Children.Add(c);
            }
            return set;
        }



        private string name;
        private object data;
        private bool isconstlength;
        private List<SR3LadExTreeBack> children;

        public SR3LadExTreeBack(string _name, object _data)
        {
            this.name = _name;
            this.data = _data;
            // A new node counts as constant length until a caller sets IsConstLength to false.
            this.isconstlength = true;
            this.children = new List<SR3LadExTreeBack>();
        }

        public string Name { get { return this.name; } }
        public object Data { get { return this.data; } set { this.data = value; } }
        public bool IsConstLength { get { return this.isconstlength; } set { this.isconstlength = value; } }
        public IList<SR3LadExTreeBack> Children { get { return this.children; } }
        public int Count { get { return this.children.Count(); } }

        public ILadExTree this[int id]
        {
            // An out-of-range index, including a negative one, yields null instead of throwing.
            get { if (id < 0 || id >= this.Count) return null; return this.children[id]; }
        }
        
    }
}
