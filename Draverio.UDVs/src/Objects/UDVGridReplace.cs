/*
 * Records a child's grid placement before and after an edit, as row, row span, column and column
 * span, and writes one set or the other back into a UDVGrid parent. ApplyOld and ApplyNew run the
 * base apply first and then call SetRow and SetColumn, so span listeners on the child fire, rows
 * before columns; a parent that is not a UDVGrid gets only the base behaviour.
 */
using System;
using System.Runtime.CompilerServices;

using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVGridReplace : UDVPanelReplace, IUDVGridReplace
    {
        public UDVGridReplace(UDVObject _child)
            : base(_child)
        {
        }

        private int oldrow, oldrowspan, oldcolumn, oldcolumnspan;
        private int newrow, newrowspan, newcolumn, newcolumnspan;

        /// <summary>
        /// Each setter stores the value and then calls IvProp with the property's name.
        /// </summary>
        public int OldRow { get { return oldrow; } set { oldrow = value; IvProp("OldRow"); } }
        public int OldRowSpan { get { return oldrowspan; } set { oldrowspan = value; IvProp("OldRowSpan"); } }
        public int OldColumn { get { return oldcolumn; } set { oldcolumn = value; IvProp("OldColumn"); } }
        public int OldColumnSpan { get { return oldcolumnspan; } set { oldcolumnspan = value; IvProp("OldColumnSpan"); } }

        public int NewRow { get { return newrow; } set { newrow = value; IvProp("NewRow"); } }
        public int NewRowSpan { get { return newrowspan; } set { newrowspan = value; IvProp("NewRowSpan"); } }
        public int NewColumn { get { return newcolumn; } set { newcolumn = value; IvProp("NewColumn"); } }
        public int NewColumnSpan { get { return newcolumnspan; } set { newcolumnspan = value; IvProp("NewColumnSpan"); } }

        public override void ApplyOld(IUDVObject parent)
        {
            base.ApplyOld(parent);
            if (!(parent is UDVGrid)) { return; }
            UDVGrid obj = (UDVGrid)parent;
            obj.SetRow(Child, Tuple.Create(oldrow, oldrowspan));
            obj.SetColumn(Child, Tuple.Create(oldcolumn, oldcolumnspan));
        }

        public override void ApplyNew(IUDVObject parent)
        {
            base.ApplyNew(parent);
            if (!(parent is UDVGrid)) { return; }
            UDVGrid obj = (UDVGrid)parent;
            obj.SetRow(Child, Tuple.Create(newrow, newrowspan));
            obj.SetColumn(Child, Tuple.Create(newcolumn, newcolumnspan));
        }
    };
}
