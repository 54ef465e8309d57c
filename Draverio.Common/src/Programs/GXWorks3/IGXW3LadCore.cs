/*
 * The core of a ladder editor over an ILad: it tracks a selected unit, normalizes and updates the
 * ladder, and sets or reads the selected unit's text.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.GXWorks3;

public interface IGXW3LadCore
{
    ILad Lad { get; }
    ILadUnit SelectedUnit { get; }
    void NormalizeBeforeConversion();
    void Normalize();
    void Update();
    void Update(ILadCmd cmd);
    void SelectOrigin(ILadNet net, int x, int y);
    void SetUnit(string[] texts);
    string GetSelectedText();
}
