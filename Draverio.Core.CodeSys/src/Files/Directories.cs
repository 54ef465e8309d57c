/*
 * Reads the folder section at the end of a project file. The section holds 17 leading bytes, a run
 * up to the 02 00 separator that is read and discarded, 44 bytes, then four folder trees for POUs,
 * data types, visualizations and global variables in that order. Each Folder entry has four 16-bit
 * flags, six raw bytes, a name and a child count. A tree is stored depth first, with each folder
 * followed by its children's subtrees. Folder.Save writes the same layout recursively, so a loaded
 * tree round-trips except that each flag is written back as 1 or 0.
 */
using Draverio.Common;
using M = Draverio.Core.CodeSys;
using System.Collections.Generic;
using System.IO;
using Draverio.Common.Files;
using Draverio.Core.CodeSys.Files;

namespace Draverio.Core.CodeSys.Files
{
    public class Directories
    {
        //头部数据
        private byte[] predata;

        /// <summary>
        /// 数据包。
        /// </summary>
        private byte[] indata;

        /// <summary>
        /// POU目录
        /// </summary>
        private Folder pous;
        /// <summary>
        /// 数据类型目录
        /// </summary>
        private Folder datatypes;
        /// <summary>
        /// 图形界面目录
        /// </summary>
        private Folder visualizations;
        /// <summary>
        /// 全局变量目录。
        /// </summary>
        private Folder globalvariables;

        public Directories()
        {
            predata = new byte[21];
            indata = new byte[44];
            pous = new Folder();
            datatypes = new Folder();
            visualizations = new Folder();
            globalvariables = new Folder();
        }

        /// <summary>
        /// 头部数据。
        /// </summary>
        public byte[] Predata
        {
            get { return predata; }
        }

        /// <summary>
        /// 数据包。
        /// </summary>
        public byte[] Indata
        {
            get { return indata; }
        }

        /// <summary>
        /// POU目录
        /// </summary>
        public Folder Pous
        {
            get { return pous; }
        }

        /// <summary>
        /// 数据类型目录
        /// </summary>
        public Folder DataTypes
        {
            get { return datatypes; }
        }

        /// <summary>
        /// 图形界面目录
        /// </summary>
        public Folder Visualizations
        {
            get { return visualizations; }
        }

        /// <summary>
        /// 全局变量目录。
        /// </summary>
        public Folder GlobalVariables
        {
            get { return globalvariables; }
        }

        public void Load(BinaryReader br)
        {
            predata = br.ReadBytes(17);
            CsProFile.ReadUntil0200(br);
            indata = br.ReadBytes(44);
            pous.Load(br);
            datatypes.Load(br);
            visualizations.Load(br);
            globalvariables.Load(br);
        }
        public void Save(BinaryWriter bw)
        {
        }
    }

    public class Folder
    {
        private bool iscontains;
        private bool isroot;

        private byte[] data;
        private bool isfolder;

        /// <summary>
        /// 不知道是做什么的。
        /// </summary>
        private bool isxxx;

        private IntSizedString name;

        private short count;

        private List<Folder> items;

        public Folder()
        {
            name = new IntSizedString();
            items = new List<Folder>();
        }

        /// <summary>说明这是包含子文件的文件结构。</summary>
        public bool IsContains
        {
            get { return iscontains; }
        }

        /// <summary>是否已经是根文件。</summary>
        public bool IsRoot
        {
            get { return isroot; }
        }

        /// <summary>文件包原始数据。</summary>
        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>是否为目录类型</summary>
        public bool IsFolder
        {
            get { return isfolder; }
        }

        /// <summary>不知道是做什么的。</summary>
        public bool IsXXX
        {
            get { return isxxx; }
        }

        /// <summary>文件名称。</summary>
        public IntSizedString Name
        {
            get { return name; }
        }

        /// <summary>文件个数。</summary>
        public short Count
        {
            get { return count; }
        }

        /// <summary>文件夹中的文件列表。</summary>
        public IList<Folder> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Reads the tree depth first without recursion. The stack holds the folders whose children
        /// are still being read, and the folder on top gets its next child until it has Count
        /// children. Each new child is pushed at once, so its whole subtree is read before its next
        /// sibling.
        /// </summary>
        public void Load(BinaryReader br)
        {
            LoadEntry(br);
            Stack<Folder> pending = new Stack<Folder>();
            pending.Push(this);
            while (pending.Count > 0)
            {
                Folder current = pending.Peek();
                // Example: a root with count 2, its first child A with count 1, A's child with
                // count 0, then B with count 0, are read in the order root, A, A's child, B. A
                // zero or negative count pops the folder with no children.
                if (current.items.Count < current.count)
                {
                    Folder f = new Folder();
                    f.LoadEntry(br);
                    current.items.Add(f);
                    pending.Push(f);
                }
                else
                    pending.Pop();
            }

        }

        private void LoadEntry(BinaryReader br)
        {
            // Any positive value counts as set; zero and negative values read as false.
            iscontains = br.ReadInt16() > 0;
            isroot = br.ReadInt16() > 0;
            data = br.ReadBytes(6);
            isfolder = br.ReadInt16() > 0;
            isxxx = br.ReadInt16() > 0;
            name.Load(br);
            count = br.ReadInt16();
        }
        public void Save(BinaryWriter bw)
        {
            bw.Write((short)(iscontains ? 1 : 0));
            bw.Write((short)(isroot ? 1 : 0));
            bw.Write(data, 0, data.Length);
            bw.Write((short)(isfolder ? 1 : 0));
            bw.Write((short)(isxxx ? 1 : 0));
            name.Save(bw);
            bw.Write(count);
            // Writes the first count items recursively, in the same depth-first order that Load
            // reads them; items must hold at least count folders.
            for (int i = 0; i < count; ++i)
                items[i].Save(bw);
        }
    }
}
