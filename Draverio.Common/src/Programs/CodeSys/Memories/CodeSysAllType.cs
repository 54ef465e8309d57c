/*
 * Declares the memory model used when generating C. An entry is an area kind plus an offset, and a
 * memory map is a tree of named items that converts between entries, symbols and physical
 * addresses and can be saved and loaded in binary. A memory system allocates entries by size and
 * builds the map from symbol addresses. An editable-library interface also lives here, carrying
 * the same three occupied counters as a compiled library.
 */
using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Draverio.Common.Programs.CodeSys.Memories
{

    /// <summary>
    /// Area an entry's offset is relative to; the CompiledLibrary_* members name start points of a
    /// compiled library's global, retain and persistent regions.
    /// </summary>
    public enum Enum_CsMemoryEntry
    {
        MBit,
        DWord,
        EXMemory,
        CompiledLibrary_GlobalStart,
        CompiledLibrary_RetainStart,
        CompiledLibrary_PersistentStart,
        Global,
        Retain,
        Persistent,
        // Names 025 (CodeSys POU model) uses
        ExMemory = EXMemory,
    }

    public interface ICsMemoryEntry : IComparable<ICsMemoryEntry>
    {
        Enum_CsMemoryEntry E { get; }

        int Offset { get; set; }

        string ToCPointer();

        /// <summary>
        /// Clone returns a separate entry, so changing Offset on the copy leaves the source
        /// unchanged.
        /// </summary>
        ICsMemoryEntry Clone();

        bool FromCompiledLibrary();

    }

    

    public interface ICsMemoryMap : IQList<ICsMemoryMapItem>
    {

        /// <summary>
        /// Save and Load must write and read fields in the same order so that a map round-trips
        /// through a BinaryWriter and BinaryReader pair.
        /// </summary>
        void Save(BinaryWriter bw);

        void Load(BinaryReader br);

        void InitializeSymbols();

        uint GetSymbolAddress(string symbol);

        /// <summary>
        /// GetPhysicalAddress and GetPhysicalAddressEntry convert in opposite directions between an
        /// entry and a uint address.
        /// </summary>
        uint GetPhysicalAddress(ICsMemoryEntry entry);

        ICsMemoryEntry GetPhysicalAddressEntry(uint address);

    }

    

    /// <summary>
    /// Map items nest as a tree, and each carries its own start entries and occupied counts for the
    /// main, retain and persistent areas.
    /// </summary>
    public interface ICsMemoryMapItem : IQList<ICsMemoryMapItem>
    {
        Enum_CsMemoryMapItem E { get; }

        string Name { get; }

        ICsMemoryEntry MemoryEntry { get; }

        ICsMemoryEntry RetainEntry { get; }

        ICsMemoryEntry PersistantEntry { get; }

        int MemoryOccupied { get; }

        int RetainOccupied { get; }

        int PersistantOccupied { get; }

        int MemoryOffset { get; }

        uint PhysicalAddress { get; }


        void Save(BinaryWriter bw);

        void Load(BinaryReader br);

    }

    public enum Enum_CsMemoryMapItem
    {
        GlobalList,
        Pou,
        Variable,
        Symbol,
        Address,
        Function,
        FunctionBlock,
    }

    /// <summary>
    /// Allocation works through Alloc calls that each return an entry for the requested size, with
    /// AllocReset starting over and the Get*Size methods reporting the allocated totals.
    /// </summary>
    public interface ICsMemorySystem
    {
        ICsMemoryMap Map { get; set; }

        void AllocReset();

        ICsMemoryEntry Alloc(int size);

        int GetAllocatedDSize();

        int GetAllocatedMSize();

        int GetAllocatedExSize();

        /// <summary>
        /// Builds Map from symbol names paired with uint addresses.
        /// </summary>
        void CreateMap(IDictionary<string, uint> entries);

    }
}

namespace Draverio.Common.Programs.CodeSys.Libraries.Editable
{

    /// <summary>
    /// 編輯库接口
    /// </summary>
    public interface ICsEditableLibrary : ICodeSysProject, INotifyPropertyChanged, ICsAssembly
    {
        /// <summary>
        /// 库名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 命名空间
        /// </summary>
        string Namespace { get; }

        /// <summary>
        /// 仿真文件，目前只支持c语言源代码
        /// </summary>
        IList<string> SimuFiles { get; }

        /// <summary>
        /// Occupied counters for the global, retain and persistent areas, matching those on
        /// compiled libraries.
        /// </summary>
        int GlobalOccupied { get; set; }

        int RetainOccupied { get; set; }

        int PersistantOccupied { get; set; }

    }

}
