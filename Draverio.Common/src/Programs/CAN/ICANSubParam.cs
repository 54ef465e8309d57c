/*
 * One sub-entry of an ICANParam, with a sub-index, object and data types, and PDO, SDO and SRDO
 * access. Its default value is a settable string, its low and high values are read-only strings,
 * and it has two save methods that write through a BinaryWriter.
 */
using System.ComponentModel;
using System.IO;

namespace Draverio.Common.Programs.CAN
{
    public interface ICANSubParam : INotifyPropertyChanged
    {
        string Name { get; }
        string Description { get; }

        int SubIndex { get; }
        ICANObjectType ObjectType { get; }
        ICANDataType DataType { get; }
        ICANAccessPDO AccessPDO { get; }
        ICANAccessSDO AccessSDO { get; }
        ICANAccessSRDO AccessSRDO { get; }

        string DefaultValue { get; set; }
        string LowValue { get; }
        string HighValue { get; }

        bool TPDOdetectCOS { get; }

        void SaveDefaultValue(BinaryWriter bw);
        void SaveODAttr(BinaryWriter bw);
    }
}
