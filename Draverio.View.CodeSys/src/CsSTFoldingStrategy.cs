/*
 * Supplies AvalonEdit folding regions for structured-text code by walking the code tree held in
 * Tree, not by reading the document text. The editor calls the TextDocument override, which passes
 * to the ITextSource overload, and that overload starts a recursive walk at the tree root. The
 * walk emits one folding for each FOR, IF, WHILE, REPEAT or CASE zone and for each program node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.FuncBlocks.Trees;

namespace Draverio.View.CodeSys
{
    public class CsSTFoldingStrategy : AbstractFoldingStrategy
    {
        private ICodeTree tree;
        public ICodeTree Tree { get => this.tree; set => this.tree = value; }
        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            // The tree-based folding reports no parse error, so the offset is always -1.
            firstErrorOffset = -1;
            return CreateNewFoldings(document);
        }
        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            List<NewFolding> listFoldings = new List<NewFolding>();
            this.GatherFolding(listFoldings, this.tree);
            return listFoldings;
        }

        private void GatherFolding(List<NewFolding> list, ICodeTree tree)
        {
            if (tree == null)
            {
                return;
            }
            // Called before Index and Length are read below. The folding spans Index to Index +
            // Length, so Index 10 and Length 25 give a folding from 10 to 35.
            tree.UpdateDelta();
            // When Pair is null the switch value is null and matches no case, so this node adds no
            // folding.
            switch (tree.Pair?.E)
            {
                case Enum_CodeTreePair.FOR_ZONE:
                case Enum_CodeTreePair.IF_ZONE:
                case Enum_CodeTreePair.WHILE_ZONE:
                case Enum_CodeTreePair.REPEAT_ZONE:
                case Enum_CodeTreePair.CASE_ZONE:
                case Enum_CodeTreePair.PouProgram:
                    {
                        list.Add(new NewFolding(tree.Index, tree.Index + tree.Length));
                    }
                    break;
            }
            for (int i = 0; i < tree.Count; i++)
            {
                ICodeTree subTree = tree[i];
                // A child with no Pair is skipped together with its whole subtree, so zones nested
                // under it produce no foldings.
                if (subTree?.Pair != null)
                {
                    this.GatherFolding(list, subTree);
                }
            }
        }
    }
}
