/*
 * Shows a sample function block in an AvalonEdit editor and restyles that editor from the
 * application config. Setup loads a custom highlighting definition from an embedded resource and
 * registers it with the shared HighlightingManager. It then installs brace folding and C#
 * indentation on the editor's text area and fills in sample text. A dispatcher timer recomputes
 * the folds every half second while the control is loaded. Update copies the FuncBlock font and
 * colors from an IAppConfig onto the editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using System.Xml;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Indentation.CSharp;

using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;
using App = Draverio.Common.App;
using Draverio.Common.Configs;

namespace Draverio.Dialogs.Configs.Demos
{
  /// <summary>
  /// Interaction logic for DemoFuncBlockView.xaml
  /// </summary>
  public partial class DemoFuncBlockView : UserControl
  {
    private FoldingManager foldingmanager;
    private BraceFoldingStrategy foldingstrategy;
    
    public DemoFuncBlockView ()
    {
      InitializeComponent();
      InitializeTextEditor();
    } /* constructor */

    protected void InitializeTextEditor ()
    {
      var assm = Assembly.GetExecutingAssembly();
      System.Console.WriteLine(assm.GetManifestResourceNames());

      // 사용자 정의 하이라이팅 등록
      IHighlightingDefinition customHighlighting;
      // The resource is looked up by its full manifest name in this assembly; if it is not found
      // the stream is null and the check below throws, so the view cannot be constructed.
      using (System.IO.Stream s = assm.GetManifestResourceStream("Draverio.Dialogs.Configs.Demos.CustomHighlighting.xshd"))
      {
        if (s == null)
          throw new InvalidOperationException("Could not find embedded resource");
        using (XmlReader reader = new XmlTextReader(s))
        {
          customHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
        }
      }
      // and register it in the HighlightingManager
      HighlightingManager.Instance.RegisterHighlighting("Custom Highlighting", new string[] { ".cool" }, customHighlighting);

      // Folds are recomputed on each tick so they follow the user's edits; Unloaded stops the
      // timer and Loaded restarts it, so it only ticks while the control is in the visual tree.
      var foldingupdatetimer = App.MW.CreateDispatcherTimer();
      foldingupdatetimer.Interval = TimeSpan.FromSeconds(0.5);
      foldingupdatetimer.Tick += FoldingUpdateTimer_Tick;
      foldingupdatetimer.Start();
      this.Unloaded += (s, e) => foldingupdatetimer.Stop();
      this.Loaded += (s, e) => foldingupdatetimer.Start();

      // 폴딩, 인젠테이션
      foldingmanager = FoldingManager.Install(CodeTextBox.TextArea);

      // 문단 구분 검색/설정
      foldingstrategy = new BraceFoldingStrategy();
      // The document is still empty here, so this first pass finds nothing; folds for the sample
      // text set below appear on the first timer tick.
      foldingstrategy.UpdateFoldings(this.foldingmanager, this.CodeTextBox.Document);

      // 인덴테이션 적용
      CodeTextBox.TextArea.IndentationStrategy = new CSharpIndentationStrategy(CodeTextBox.Options);

      CodeTextBox.Text = "void Func(BIT B, WORD W, FLOAT F) \n{\n\tF[0] = (float)W[0];\n}\n";
    } /* InitializeTextEditor */

    private void FoldingUpdateTimer_Tick (object sender, EventArgs e)
    {
      // The null-conditional skips the update if a tick arrives before the folding strategy has
      // been assigned.
      this.foldingstrategy?.UpdateFoldings(this.foldingmanager, this.CodeTextBox.Document);
    } /* FoldingUpdateTimer_Tick */

    /// <summary>
    /// 설정을 바탕으로 화면을 갱신한다.
    /// </summary>
    /// <param name="cfg"></param>
    internal void Update (IAppConfig cfg)
    {
      FontUnit font = null;
      ColorUnit color = null;

      // One FuncBlock font supplies all typography and the text color; the three color lookups
      // below fill the background (Normal), the selection (Selected) and the caret
      // (FuncBlockCaret, Default).
      font = cfg.GetFont(Enum_FontUsage.FuncBlock);
      CodeTextBox.FontSize = font.FontSize;
      CodeTextBox.FontFamily = font.Family;
      CodeTextBox.FontStyle = font.Style;
      CodeTextBox.FontWeight = font.Weight;
      CodeTextBox.FontStretch = font.Stretch;
      CodeTextBox.Foreground = font.Foreground;

      color = cfg.GetColor(Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Normal);
      CodeTextBox.Background = color.Brush;
      
      color = cfg.GetColor(Enum_ColorUsage.FuncBlock, Enum_ColorStatus.Selected);
      CodeTextBox.SelectionBrush = color.Brush;

      color = cfg.GetColor(Enum_ColorUsage.FuncBlockCaret, Enum_ColorStatus.Default);
      CodeTextBox.CaretBrush = color.Brush;
    } /* Update */
  }
}
