/*
 * Describes a ladder library entry with parallel init and data sections, each given an entry name,
 * an address and an occupied count, plus matching ILibThumbInfo lists. Arguments are read one at a
 * time with GetArg by id, alongside ArgCount. GetLadType resolves an ILadUnitType for a given
 * Enum_ILadUnitType. Enum_LibThumbInfo has four values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.Ladders
{
    public enum Enum_LibThumbInfo
    {
        OperandAddress,
        OperandIndex,
        DataAddress,
        DataIndex,
    }

    public interface ILibLad    :
        IDisposable,
        INotifyPropertyChanging,
        INotifyPropertyChanged
    {
        ILibrary Parent { get; set; }

        string Name { get; set; }
        string Path { get; set; }
        string Comment { get; set; }

        string InitEntryName { get; set; }
        int InitAddress { get; set; }
        int InitOccupied { get; set; }

        string DataEntryName { get; set; }
        int DataAddress { get; set; }
        int DataOccupied { get; set; }

        /// <summary>
        /// Both lists are get-only properties, so through this interface callers edit the lists'
        /// contents and cannot swap the list objects.
        /// </summary>
        IList<ILibThumbInfo> InitThumbInfos { get; }
        IList<ILibThumbInfo> ThumbInfos { get; }

        int ArgCount { get; }

        ILibLadArg GetArg( int id );

        ILadUnitType GetLadType( Enum_ILadUnitType enumtype );
    }
}
