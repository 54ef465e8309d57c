/*
 * A function node holds its arguments as list children. Its type gives the name, argument count,
 * separator character and an Execute delegate from an argument list to a result.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.Collection;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGFunc : IGObject, IQList<IGObject>
    {
        IGFuncType FuncType { get; }
    }

    public interface IGFuncType
    {
        String Name{get;set;}
        int ArgumentCount { get; set; }
        Char SplitChar { get; set; }
        Func<IList<Object>, Object> Execute { get; set; }
    }
}
