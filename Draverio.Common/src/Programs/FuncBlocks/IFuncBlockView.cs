using System.Collections.Generic;
using System.Windows;
using Draverio.Extensions;
using Draverio.Common.Programs.FuncBlocks.Trees;

namespace Draverio.Common.Programs.FuncBlocks;

/// <summary>
/// The WPF input element that edits the source of a function block.
/// </summary>
public interface
    IFuncBlockView
    :
    IInputElement
{
    IFuncBlock Fbk { get; }
    IList<char> CharList { get; }
    string Text { get; set; }
    double Scale { get; set; }
    int CaretOffset { get; }
    int CaretCount{ get; }
    void SetOffset( int offset );
    /// <summary>
    /// Places the caret at offset, and selects count characters when count is given.
    /// </summary>
    void SetOffset( int offset , int count );
    void SetPosition( int line , int column );
    /// <summary>
    /// CodeBack and CodeReload move text between this view and the block's Code.
    /// </summary>
    void CodeBack();
    void CodeReload();
    void ApplyFontAndColor();
    /// <summary>
    /// The AI's generated code shown as it arrives (036): StartAI opens the generating mode on a
    /// function or a whole block, DisplayAIGenerated adds text, IsAIPausing tells that all of it
    /// is shown. Dispatcher is the view's own, for calls from other threads.
    /// </summary>
    System.Windows.Threading.Dispatcher Dispatcher { get; }
    void StartAI( IFunc func );
    /// <summary>
    /// True while the AI is generating into this view (034's main tab opens no other object then).
    /// </summary>
    bool IsAIActiving();
    void StartAI( IFuncBlock fbk );
    void DisplayAIGenerated( string newcontent );
    bool IsAIPausing();
    void ShowDoxygenEditor();
    /// <summary>
    /// Stops the AI generating mode when the chats' answer has ended.
    /// </summary>
    void AutoStopAI();
}
