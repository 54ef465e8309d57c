using System.Windows.Documents;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown
{
    /// <summary>
    /// The program side of a document: tables made by the EXCEL macro and the drawn views of a
    /// PROG block.
    /// </summary>
    public interface IMMarkDownProvider
    {
        /// <summary>
        /// Cells row by row, width cells a row: the captions, the alignment row, then height rows.
        /// </summary>
        string[] GetExcel(string[] args, out int width, out int height);

        Block GetLadView(MMDProg prog, Enum_MMarkDownAttributes attribute);

        Block GetStlView(MMDProg prog, Enum_MMarkDownAttributes attribute);

        Block GetFbdView(MMDProg prog, Enum_MMarkDownAttributes attribute);
    }
}
