/*
 * One CAN object with an index, name, description and object type. It holds ICANSubParam entries
 * and writes its attributes through a BinaryWriter.
 */
using Draverio.Common.Collection;
using System;
using System.ComponentModel;
using System.IO;

namespace Draverio.Common.Programs.CAN
{
    public interface ICANParam : IQList<ICANSubParam>
    {
        int Index { get; }
        string Name { get; }
        string Description { get; }
        ICANObjectType ObjectType { get; }

        void SaveODAttr(BinaryWriter bw);
    }
}
