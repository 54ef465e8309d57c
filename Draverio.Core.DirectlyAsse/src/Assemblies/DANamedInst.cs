/*
 * Wraps a plain instruction record with a name string that is fixed in the constructor and
 * readable only through Name; it adds no operands of its own.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DANamedInst : DAThumb
    {
        private String name;

        public DANamedInst(String _name, Enum_DAThumb _e = Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
            : base(_e,_enumsize,_enumcond)
        {
            name = _name;
        }

        public String Name { get { return name; } }
    }
}
