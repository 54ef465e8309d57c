/*
 * Describes one parameter or return value of a library function: C-side name and type text, a
 * pointer depth, and optional data-type and access descriptors. Save and Load map it to a
 * LibraryFuncArgHeader, and Dispose drops its references to the owning function and to both
 * descriptors.
 */
using Draverio.Common.Files;
using Draverio.Common.Libraries.FuncBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using System;
using System.Text;

namespace Draverio.Core.Libraries.FuncBlocks
{
    public class LibFuncArg : ILibFuncArg, IDisposable
    {
        private LibFunc parent;
        private string cname;
        private string ctype;
        private bool isptr;
        private int ptrcount;

        private IValDataType datatype;
        private IValAccessType access;

        public LibFuncArg(LibFunc _parent)
        {
            parent = _parent;
            cname = String.Empty;
            ctype = String.Empty;

            datatype = null;
            access = null;
            // A new instance starts as a pointer with depth 0; after Load, IsPtr is instead
            // derived from PtrCount.
            isptr = true;
            ptrcount = 0;
        }

        public void Dispose()
        {
            parent = null;
            datatype = null;
            access = null;
        }
        
        public LibFunc Parent { get => parent; set => parent = value; }
        ILibFunc ILibFuncArg.Parent { get => Parent; }
        public string CName { get => cname; set => cname = value; }
        public string CType { get => ctype; set => ctype = value; }
        public bool IsPtr { get => isptr; set => isptr = value; }
        public int PtrCount { get => ptrcount; set => ptrcount = value; }
        public IValDataType DataType { get => datatype; set => datatype = value; }
        public IValAccessType Access { get => access; set => access = value; }

        public void Save(LibraryFuncArgHeader hd)
        {
            FileFormat.AllocHeaderString(hd, 0, CName);
            FileFormat.AllocHeaderString(hd, 1, CType);
            // A missing data type is written as the byte 16 and a missing access as 0. IsPtr is
            // not written, and the pointer depth keeps only its low 8 bits.
            hd.bDataType = (byte?)datatype?.E ?? 16;
            hd.bAccess = (byte?)access?.E ?? 0;
            hd.bPtrCount = (byte)ptrcount;
        }
        public void Load(LibraryFuncArgHeader hd)
        {
            CName = FileFormat.GetString(hd.spCName);
            CType = FileFormat.GetString(hd.spCType);
            DataType = ValDataType.Get((Enum_IValDataType)hd.bDataType);
            // Access is a new object after every Load, even when the saved byte was 0, so the
            // Access check in CanCALLM passes for any loaded argument.
            Access = new ValAccessType((Enum_IValAccessType)hd.bAccess);
            PtrCount = hd.bPtrCount;
            // Depth 0 loads as a non-pointer, and any depth from 1 to 255 loads as a pointer.
            IsPtr = PtrCount > 0;
        }
    }
}
