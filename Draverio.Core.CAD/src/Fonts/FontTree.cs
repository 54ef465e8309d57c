/*
 * Reads a glyph library and indexes glyph bitmaps by their exact bits, with one binary trie per
 * width and height pair. After loading, every trie is copied in preorder into one unmanaged block.
 * size2nodes then maps each size key to its root record in that block. Dispose frees the block,
 * which invalidates all those addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace Draverio.Core.CAD.Fonts
{
    /// <summary>
    /// Loads a glyph library into binary tries, one per glyph size, then flattens all tries into
    /// one unmanaged block of records, each three pointer-sized fields (12 bytes in 32-bit).
    /// </summary>
    public class FontTree : IDisposable
    {
        private int tolerance = 4;
        private IntPtr commonmemory = IntPtr.Zero;
        private Typeface typeface;
        private double fontsize;
        private Dictionary<int, IntPtr> size2nodes = new Dictionary<int, IntPtr>();

        [DllImport("FontTree.dll")]
        public static extern int Find(IntPtr node, int[] bits, int nbit, int tolerance);

        public FontTree(string _libraryfile)
        {
            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            Dictionary<int, FontTree.Node> dictionary = new Dictionary<int, FontTree.Node>();
            // Large enough for a 255 by 255 glyph: 65025 bits need 2033 of these 2048 ints.
            int[] bits = new int[2048];
            try
            {
                fileStream = File.OpenRead(_libraryfile);
                binaryReader = new BinaryReader(fileStream);
                string familyName = binaryReader.ReadString();
                this.typeface = new Typeface(familyName);
                this.fontsize = binaryReader.ReadDouble();
                int glyphcount = binaryReader.ReadInt32();
                while (glyphcount-- > 0)
                {
                    char c = binaryReader.ReadChar();
                    byte width = binaryReader.ReadByte();
                    int height = binaryReader.ReadByte();
                    // Width sits in the low byte and height in the next, so each size gets its own
                    // key: 12 wide by 20 high gives 12 + 5120 = 5132.
                    int sizekey = width + (height << 8);
                    int bitcount = width * height;
                    // Number of ints needed for bitcount bits: 240 bits give (239 >> 5) + 1 = 8, and
                    // zero bits give 0.
                    int wordcount = (bitcount - 1 >> 5) + 1;
                    for (int index = 0; index < wordcount; ++index)
                        bits[index] = binaryReader.ReadInt32();
                    FontTree.Node node = null;
                    if (!dictionary.TryGetValue(sizekey, out node))
                    {
                        node = new FontTree.Node();
                        dictionary.Add(sizekey, node);
                    }
                    // Glyphs of the same size share a trie. A later glyph with identical bits
                    // replaces the earlier char at the shared leaf.
                    node.Add(c, bitcount, 0, bits);
                }
                int nodecount = 0;
                foreach (KeyValuePair<int, FontTree.Node> keyValuePair in dictionary)
                    nodecount += keyValuePair.Value.Count();
                IntPtr address = this.commonmemory = Marshal.AllocHGlobal(nodecount * 3 * IntPtr.Size);
                foreach (KeyValuePair<int, FontTree.Node> keyValuePair in dictionary)
                {
                    // Each trie is written right after the previous one, starting at the address
                    // CopyTo returned.
                    this.size2nodes.Add(keyValuePair.Key, address);
                    address = keyValuePair.Value.CopyTo(address);
                }
                return;
            }
            catch (Exception)
            {
                // Failures are swallowed. If one happens while glyphs are being read, size2nodes
                // stays empty and no unmanaged block exists.
                return;
            }
            finally
            {
                binaryReader?.Close();
                fileStream?.Close();
                binaryReader = null;
                fileStream = null;
            }
        }

        /// <summary>
        /// commonmemory is reset to zero, so a second call frees nothing.
        /// </summary>
        public void Dispose()
        {
            this.typeface = null;
            this.size2nodes.Clear();
            if (this.commonmemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.commonmemory);
                this.commonmemory = IntPtr.Zero;
            }
        }

        public Typeface Typeface => this.typeface;

        public double FontSize => this.fontsize;

        public int Tolerance
        {
            get => this.tolerance;
            set => this.tolerance = value;
        }

        private class Node
        {
            /// <summary>
            /// char.MinValue marks nodes where no glyph ends.
            /// </summary>
            public char c = char.MinValue;
            public FontTree.Node left;
            public FontTree.Node right;

            public int Count()
            {
                return 1 + (this.left?.Count() ?? 0) + (this.right?.Count() ?? 0);
            }

            /// <summary>
            /// Follows bit p of b, going right on 1 and left on 0 and creating nodes as needed;
            /// after n bits the node reached stores ac. A zero-bit glyph lands on the root.
            /// </summary>
            public void Add(char ac, int n, int p, int[] b)
            {
                if (p >= n)
                {
                    this.c = ac;
                }
                else
                {
                    // Bits are read from the low end of each int: p = 37 reads bit 5 of b[1].
                    int word = p >> 5;
                    int bit = p & 31;
                    if (((b[word] >> bit) & 1) != 0)
                    {
                        if (this.right == null)
                            this.right = new Node();
                        this.right.Add(ac, n, p + 1, b);
                    }
                    else
                    {
                        if (this.left == null)
                            this.left = new Node();
                        this.left.Add(ac, n, p + 1, b);
                    }
                }
            }

            /// <summary>
            /// Writes this node's record, then its left subtree, then its right subtree, each
            /// packed directly after the last, and returns the first address past them. A record
            /// holds c as an int, then the left and right child addresses, or zero. Example: a root
            /// whose only child is a left leaf fills ptr and ptr + 3 * IntPtr.Size, and the call
            /// returns ptr + 6 * IntPtr.Size.
            /// </summary>
            public unsafe IntPtr CopyTo(IntPtr ptr)
            {
                byte* voidPtr = (byte*)(void*)ptr;

                *(int*)voidPtr = this.c;
                IntPtr next = ptr + 3 * IntPtr.Size;
                if (this.left != null)
                {
                    *(IntPtr*)(voidPtr + sizeof(IntPtr)) = next;
                    next = this.left.CopyTo(next);
                }
                else
                    *(IntPtr*)(voidPtr + sizeof(IntPtr)) = IntPtr.Zero;
                if (this.right != null)
                {
                    ((IntPtr*)voidPtr)[2] = next;
                    next = this.right.CopyTo(next);
                }
                else
                    ((IntPtr*)voidPtr)[2] = IntPtr.Zero;
                return next;
            }
        }
    }
}
