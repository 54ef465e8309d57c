/*
 * A project's set of cells, each one a ladder program that is read or set by its id.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Itrps;

public interface
    IItrpCellSystem
{
    IProject Parent { get; }
    int CellCount { get; }
    ILad GetCell(int id);
    void SetCell(int id, ILad prog);
}
