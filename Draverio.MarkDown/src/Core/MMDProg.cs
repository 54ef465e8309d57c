/*
 * Holds program listings as numbered networks of instruction lines and writes them out as plain
 * text. MMDProg owns its networks in order, and each MMDProgNet owns its instructions.
 * BuildPlainText walks down that chain, so each network prints a header followed by one line per
 * instruction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.MarkDown.Core
{
    public class MMDProg : MMDInline
    {
        public MMDProg(MMDInline _parent) : base(_parent)
        {
            this.nets = new List<MMDProgNet>();
        }

        public IList<MMDProgNet> Nets { get { return nets; } }
        private List<MMDProgNet> nets;

        internal override void BuildPlainText(StringBuilder sb)
        {
            foreach (var net in this.nets) net.BuildPlainText(sb);
        }


    }
    public class MMDProgNet
    {
        public MMDProgNet(int _id)
        {
            this.id = _id;
            this.items = new List<MMDProgInst>();
        }
        public IList<MMDProgInst> Items { get { return items; } }
        private List<MMDProgInst> items;

        public int ID { get { return id; } }
        private int id;

        internal void BuildPlainText(StringBuilder sb)
        {
            // The header ends with a literal \n, while the instruction lines end with AppendLine's
            // environment newline.
            sb.AppendFormat("==== Network {0} ====\n", id);
            foreach (var item in this.items) item.BuildPlainText(sb);
        }
    }
    public class MMDProgInst
    {
        public MMDProgInst(string[] _items, string _comment)
        {
            this.items = _items;
            this.comment = _comment;
        }
        public string[] Items { get { return items; } }
        private string[] items;

        public string Comment { get { return comment; } }
        private string comment;

        internal void BuildPlainText(StringBuilder sb)
        {
            // Every item is followed by a space, the last one included. The comment then ends the
            // line, and a null comment still ends it.
            foreach (var str in items)
            {
                sb.Append(str);
                sb.Append(" ");
            }
            sb.AppendLine(comment);
        }
    }
}
