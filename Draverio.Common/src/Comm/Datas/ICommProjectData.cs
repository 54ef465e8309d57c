/*
 * A byte buffer for one kind of project data moving to or from a controller. DataType sets the
 * kind and Create sizes the buffer. Read and Write come in matching pairs for bytes, four integer
 * widths, booleans, 8-bit strings and ladder values, and there is also indexed access by position.
 * BlockReadEnter and BlockReadLeave, like their write counterparts, are declared as pairs, and
 * each pair has an overload that takes a size. A text log sits beside the data.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Devices;
using System;
using System.Collections.Generic;

namespace Draverio.Common.Comm.Datas
{
    public interface ICommProjectData
    {
        ICommProjectDataType DataType { get; set; }
        int Index { get; set; }
        IDevice Device { get; set; }

        /// <summary>
        /// This GetType takes a parameter, so it is an overload next to object.GetType() and does
        /// not hide it.
        /// </summary>
        ICommProjectDataType GetType(Enum_ICommProjectDataType e);
        int SizeOf();
        void Create(int sz);

        IList<byte> GetBytes();

        void Reset();

        int Read(int i);
        void Read(int i, byte[] dst, int start, int count);
        byte ReadByte();
        short ReadShort();
        int ReadInt();
        long ReadLong();
        bool ReadBool();
        string ReadString8();
        void ReadValue(ILadVal v);
        void BlockReadEnter();
        void BlockReadEnter(int szheader);
        void BlockReadLeave();
        void BlockReadLeave(int delta);

        void Write(int i, int v);
        void Write(int i, byte[] dst, int start, int count);
        void WriteLog(string text);
        void PrintLog(string filename);
        void ClearLog();
        void WriteByte(byte b);
        void WriteShort(short s);
        void WriteInt(int i);
        void WriteLong(long l);
        void WriteBool(bool b);
        void WriteString8(string s);
        void BlockWriteEnter();
        void BlockWriteEnter(int szheader);
        void BlockWriteLeave();
        void BlockWriteLeave(int delta);
        void WriteValue(ILadVal val);
        void WriteStore(IValStore vs);
    }
}
