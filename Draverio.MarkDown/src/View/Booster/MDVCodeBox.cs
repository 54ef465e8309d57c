/*
 * Builds the view for a code box: the constructor wraps the core code box in a paragraph core,
 * adds a caption as child 0, and puts the caption's virtual inline first in the core's items.
 * Build turns each source line into an MMDTextLine. Its runs come from the code box's highlighting
 * callback, it is appended to the core items, and it is wrapped in an MDVCodeLine child that is
 * built at once. _subDoneIndex counts finished lines, so a repeated Build resumes after the last
 * built line. Raw-text indexes are chained from line to line.
 */
using System;
using System.Linq;

namespace Draverio.MarkDown.View.Booster
{
    using Core;
    using Draverio.MarkDown;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>コードボックス用の見た目管理クラス</summary>
    public class MDVCodeBox : MDVParagraph
    {
        /// <summary>コアオブジェクト</summary>
        private MMDCodeBox codebox;

        /// <summary>キャプション</summary>
        private MDVCodeBoxCaption caption;

        /// <summary>コンストラクタ</summary>
        public MDVCodeBox(MMDCodeBox _codebox)
            : base(new MMDParagraph(_codebox))
        {
            this.codebox = _codebox;
            // The caption is created and added before any code line, so it is child 0. This
            // matches the IndexOfParent 0 that the caption sets for itself.
            this.caption = new MDVCodeBoxCaption(this);
            this.Provider = new MDVCodeBoxProvider();

            this.Children.Add(this.caption);

            // Copying the raw text and its start index lets the paragraph core report source
            // positions the way the code box does.
            this.Core.RawText = this.codebox.RawText;
            this.Core.RawTextIndex = this.codebox.RawTextIndex;

            // Core item 0 and child 0 are now both the caption. Because VirtualInline is not an
            // MMDTextLine, the first built line finds no previous MMDTextLine and takes the
            // inline's own RawTextIndex.
            this.Core.Items.Add(this.caption.Inline);
            this.caption.Inline.Parent = this.Core;
        }

        public MMDCodeBox CodeBox { get { return this.codebox; } }
        public MDVCodeBoxCaption Caption { get { return this.caption; } }

        /// <summary>
        /// Read once by the caption's Build; a subclass can override it to show a different label.
        /// </summary>
        public virtual string CaptionText { get { return "C"; } }


        /// <summary>構築する</summary>
        public override void Build()
        {
            MMDCodeBox.InitializeResources();

            this.LoadParams();

            // Starts from _subDoneIndex rather than 0, so lines built by an earlier call are not
            // added twice.
            while (this._subDoneIndex < this.codebox.Lines.Count())
            {
                string line_cache = this.codebox.Lines[this._subDoneIndex];

                MMDTextLine linecore = new MMDTextLine(this.Core);

                if (this.Inline?.RawText != null)
                {
                    var last = this.Core.Items.LastOrDefault() as MMDTextLine;

                    linecore.RawText = this.Inline.RawText;
                    // The next line starts after the previous line's text plus one character.
                    // Example: previous line at index 40 with 12 characters of text gives 40 + 12
                    // + 1 = 53.
                    if (last != null) linecore.RawTextIndex = last.RawTextIndex + this.GetTextLength(last) + 1;
                    else linecore.RawTextIndex = this.Inline.RawTextIndex;
                }

                // The line number passed is 1-based. Each highlighted word becomes a child run of
                // linecore.
                this.codebox.RealTimePrinting(line_cache, this._subDoneIndex + 1,
                    (string word, Brush fg, FontWeight weight) =>
                    {
                        MMDTextLine insline = new MMDTextLine(linecore);
                        insline.Text = word;
                        if (fg != null) insline.Color = fg;
                        // Only weights heavier than Normal count as bold. SemiBold (600) becomes
                        // Bold, while Normal (400) keeps the default style.
                        if (weight.ToOpenTypeWeight() > FontWeights.Normal.ToOpenTypeWeight()) insline.TextStyle = Enum_TextStyle.Bold;

                        linecore.Runs.Add(insline);
                    });

                this.Core.Items.Add(linecore);

                // Children.Count before the add is the line's displayed number. The caption
                // occupies child 0, so the first code line shows 1.
                MDVCodeLine line = new MDVCodeLine(linecore, this.Children.Count);
                line.Parent = this;
                line.IndexOfParent = this.Children.Count;
                line.Reader = this.Reader;

                line.Build();
                this.Children.Add(line);

                ++this._subDoneIndex;
            }
        }

        /// <summary>
        /// Sums the line's own Text with the lengths of all nested runs. Example: a line with null
        /// Text and runs "int" and " x" gives 0 + 3 + 2 = 5.
        /// </summary>
        protected int GetTextLength(MMDTextLine line)
        {
            int answer = 0;

            if (!string.IsNullOrEmpty(line.Text)) answer += line.Text.Length;

            foreach (MMDTextLine child in line.Runs)
            {
                answer += this.GetTextLength(child);
            }

            return answer;
        }
    }
}
