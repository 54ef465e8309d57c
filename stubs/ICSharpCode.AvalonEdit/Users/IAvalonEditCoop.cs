// Stand-in for the editor's input hook (ICSharpCode.AvalonEdit.Users), which no package registry
// here serves: an object the editor parts hand to TextEditor.Coop, which the editor asks how to
// insert typed text. Own code, written from what the editor parts implement.
namespace ICSharpCode.AvalonEdit.Users
{
    public interface IAvalonEditCoop
    {
        /// <summary>
        /// May rewrite the typed text before it goes in at the caret. A non-null result is handed
        /// back to GetCaretOffsetAfterInsert.
        /// </summary>
        object InsertText(ref string inserttext);

        /// <summary>
        /// May turn the insertion of inserttext at insertstart into a replacement of
        /// replacelength characters at replacestart by replacetext.
        /// </summary>
        object InsertText(string inserttext, int insertstart, out string replacetext, out int replacestart, out int replacelength);

        /// <summary>
        /// Where the caret goes, counted from the start of the inserted text.
        /// </summary>
        int GetCaretOffsetAfterInsert(string insertedtext, object insertobject);
    }
}
