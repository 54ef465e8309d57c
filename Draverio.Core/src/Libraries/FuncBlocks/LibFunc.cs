/*
 * Describes one callable library function: a name, a comment, a numeric CID, a return-type
 * descriptor and an ordered list of argument descriptors, each a LibFuncArg owned by this
 * function. Save writes the function into a LibraryFuncHeader and allocates one argument header
 * for the return type and one for each argument. Load rebuilds the same shape by walking those
 * argument headers in order. CanCALLM and GetLadType expose the function to ladder code that calls
 * it.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Libraries.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Libraries.FuncBlocks
{
    public class LibFunc : ILibFunc, IQList<ILibFuncArg>
    {
        private ILibFuncBlock parent;
        private string name;
        private int cid;

        /// <summary>
        /// Created in the constructor, so ReturnType is non-null unless something replaces it.
        /// </summary>
        private LibFuncArg returntype;
        private string comment;
        private List<LibFuncArg> args;
        
        public LibFunc(ILibFuncBlock _parent)
        {
            parent = _parent;
            name = String.Empty;
            returntype = new LibFuncArg(this);
            comment = String.Empty;
            args = new List<LibFuncArg>();
        }

        public override string ToString() { return Name; }

        public ILibFuncBlock Parent { get => parent; set => parent = value; }
        public string Name { get => name; set => name = value; }
        public int CID { get => cid; set => cid = value; }
        /// <summary>
        /// True only when there are at most 8 arguments and every argument has both a DataType and
        /// an Access; the return type is not checked. For example, 9 fully typed arguments give
        /// false, and so do 2 arguments where one lacks an Access.
        /// </summary>
        public bool CanCALLM
        {
            get
            {
                if (Count > 8) return false;
                foreach (LibFuncArg lfa in args)
                {
                    if (lfa.DataType == null) return false;
                    if (lfa.Access == null) return false;
                }
                return true;
            }
        }
        public LibFuncArg ReturnType { get => returntype; set => returntype = value; }
        /// <summary>
        /// Assigning through the interface keeps only LibFuncArg values; any other implementation
        /// is stored as null.
        /// </summary>
        ILibFuncArg ILibFunc.ReturnType { get => returntype; set => ReturnType = value as LibFuncArg; }

        public string Comment { get => comment; set => comment = value; }
        public IList<LibFuncArg> Args => args;
        public int Count => args.Count();

        /// <summary>
        /// Out-of-range indices, negatives included, yield null instead of throwing.
        /// </summary>
        public ILibFuncArg this[int id]
        {
            get
            {
                if (id < 0 || id >= Count) return null;
                return args[id];
            }
        }

        /// <summary>
        /// Builds a CALL_FUNC ladder unit type, binds this function's arguments to it, and then
        /// calls V3GetReal before returning it.
        /// </summary>
        public ILadUnitType GetLadType()
        {
            LadUnitType unittype = new LadUnitType(Enum_ILadUnitType.CALL_FUNC);
            unittype.InvalidateArguments(this);
            unittype.V3GetReal();
            return unittype;
        }

        /// <summary>
        /// Name and Comment go into string slots 0 and 1, and the return type's header is allocated
        /// and written before any argument header.
        /// </summary>
        public void Save(LibraryFuncHeader hd)
        {
            FileFormat.AllocHeaderString(hd, 0, Name);
            FileFormat.AllocHeaderString(hd, 1, Comment);
            hd.dwCID = CID;
            LocatedFileHeader hd_rets = FileFormat.AllocHeader(FileHeaderTypes.LIBRARY_FUNARG);
            LibraryFuncArgHeader hd_ret = hd_rets.Header as LibraryFuncArgHeader;
            hd.lpReturn = hd_rets.LPHeader;
            returntype.Save(hd_ret);
            // ToArray allocates every argument header, one after another, before any argument
            // saves its own strings.
            LocatedFileHeader[] hd_argumts = args.Select(arg => FileFormat.AllocHeader(FileHeaderTypes.LIBRARY_FUNARG)).ToArray();
            hd.dwArgsCount = hd_argumts.Length;
            // Only the position of the first argument header is stored, or -1 when there are no
            // arguments; Load finds the rest from it.
            hd.lpArgs = hd_argumts.FirstOrDefault()?.LPHeader ?? -1;
            for (int t = 0; t < hd_argumts.Length; t++)
            {
                LibraryFuncArgHeader hd_argumt = hd_argumts[t].Header as LibraryFuncArgHeader;
                args[t].Save(hd_argumt);
            }
        }
        public void Load(LibraryFuncHeader hd)
        {
            Name = FileFormat.GetString(hd.spName);
            Comment = FileFormat.GetString(hd.spComment);
            CID = hd.dwCID;
            LibraryFuncArgHeader hd_ret = FileFormat.GetHeader(hd.lpReturn, FileHeaderTypes.LIBRARY_FUNARG) as LibraryFuncArgHeader;
            returntype.Load(hd_ret);
            // Argument headers are read back to back. With the first at position P and each of
            // size H, three arguments are read at P, P+H and P+2H, and with a count of zero lpArgs
            // is never read.
            int lp_argums = hd.lpArgs;
            // Existing arguments are dropped first, so Load replaces the list instead of appending
            // to it.
            args.Clear();
            for (int t = 0; t < hd.dwArgsCount; t++)
            {
                LibraryFuncArgHeader hd_argum = FileFormat.GetHeader(lp_argums, FileHeaderTypes.LIBRARY_FUNARG) as LibraryFuncArgHeader;
                LibFuncArg argum = new LibFuncArg(this);
                argum.Load(hd_argum);
                args.Add(argum);
                lp_argums += hd_argum.HeaderSize;
            }
        }
    }
}
