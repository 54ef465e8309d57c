/*
 * Turns ladders into machine binary. It holds value, function, EABI and variable address maps,
 * writes many generated files by name, relinks symbols and reports the failures in RelinkFaileds.
 * Operations that take an ILad cover removal, argument contexts, C output, pinning, relinking,
 * memory protection and library thumb info lists. A direct-binary switch is set through
 * SetDirectlyCreateMachineBinary and read through IsDirectlyCreateMachineBinary, next to a
 * separate done flag that has its own clear call; PrepareMachineBinary, RelinkMachineBinary and
 * WriteMachineBinary act on the machine binary itself.
 */
using System.Collections.Generic;
using System.IO;
using Draverio.Common.Compile.DirectlyAsse.Funcs;
using Draverio.Common.Compile.DirectlyAsse.Values;
using Draverio.Common.Compile.DirectlyAsse.Vars;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Compile.DirectlyAsse
{
    public interface IDASystem
    {
        IDAValueMap ValueMap { get; }

        /// <summary>
        /// FuncMap and EabiMap share the IDAFuncMap type, so symbol lookups use the same calls on
        /// either map.
        /// </summary>
        IDAFuncMap FuncMap { get; }
        IDAFuncMap EabiMap { get; }
        IDAVarsMap VarsMap { get; }

        /// <summary>
        /// Exposed as IEnumerable, so callers can read the relink failures but cannot add to them
        /// through this interface.
        /// </summary>
        IEnumerable<ISysFuncRelinkFailed> RelinkFaileds { get; }
        bool UsedCtd { get; }
        bool UsedCallm { get; }
        uint MachineBinaryStartAddress { get; }
        uint MachineBinaryLength { get; }

        void Clear();
        void ClearAttachShells();
        void Initialize();
        void Remove(ILad lad);
        void ClearLads();
        IDALadArgContext GetArgContext(ILad lad);
        void ToCFinal(ILad lad, string filename);
        void DynamicPinned(ILad lad, string filename);
        /// <summary>
        /// DynamicRelink and EabiRelink return bool, while the ToC and ToS writers return void, so
        /// only these two relink calls report an outcome to the caller.
        /// </summary>
        bool DynamicRelink(ILad lad, string filename);
        bool EabiRelink(string filename);
        void ToCCounterReset(string filename);
        void ToCFakeSbrk(string filename);
        void ToSMemoryProtect(string filename);
        void ToSItrProgramShell(string filename);
        void ToISTAuxFunctions(string filename);
        /// <summary>
        /// FromItrProgramShell is the only member here that reads from a Stream; its counterpart
        /// ToSItrProgramShell writes to a file given by name.
        /// </summary>
        void FromItrProgramShell(Stream s);
        void CreateDisasmAuxFile(string filename);
        void CreateMapAuxFile(string filename);
        /// <summary>
        /// LoadDisasmAuxFile and LoadMapAuxFile are the file-name counterparts of
        /// CreateDisasmAuxFile and CreateMapAuxFile.
        /// </summary>
        void LoadDisasmAuxFile(string filename);
        void LoadMapAuxFile(string filename);
        void BuildFromThumbs();
        void MemoryProtect(ILad lad);
        void AttachShell(ILadUnit unit);
        void AttachDisasmShell(ILadUnit unit, uint entryaddress);
        string GetAddressSymbol(uint address);
        uint GetReservedForLadderStart();
        uint GetReservedForLadderUsedEnd();
        uint GetBssEnd();

        bool IsDirectlyCreateMachineBinary();
        bool IsDirectlyCreateMachineBinaryDone();
        void IsDirectlyCreateMachineBinaryDoneClear();
        void SetDirectlyCreateMachineBinary(bool newvalue);
        void PrepareMachineBinary();
        void RelinkMachineBinary();
        void WriteMachineBinary(string filename);
        void WriteStructHeader(string binaryfile);
        void AddMachineBinaryToFuncMap();
        void DebugDisasmExecuteBinary(string binaryfile, string printfile, bool showaddress, bool showindex);

        /// <summary>
        /// Both list getters take an ILad and return ILibThumbInfo lists; the first is the one
        /// named for initialization.
        /// </summary>
        IList<ILibThumbInfo> GetInitLibThumbInfoList(ILad lad);
        IList<ILibThumbInfo> GetLibThumbInfoList(ILad lad);

        void MBB_EmergencyRepair(string binfile);

        /// <summary>
        /// Overloaded to give one int size either for a whole ILad or for a single ILadNet.
        /// </summary>
        int GetGlobalMemorySize(ILad lad);
        int GetGlobalMemorySize(ILadNet net);
        bool IsElementInitializeByProgram();
    }
}
