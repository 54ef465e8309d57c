/*
 * Represents one node of a tree that mirrors a binary SR3 object stream, where each node holds a
 * format tag, an optional type guid, and either a scalar value or child nodes. Load reads nodes
 * recursively from a BinaryReader. It uses a schema dictionary to name and type the fields of
 * Archivable records and a word dictionary for strings. Save(BinaryWriter) writes the same layout
 * back, and Save(XElement) dumps the tree as XML. When an enclosing node already fixes a child's
 * format (schema fields, homogeneous lists, dictionary sides), the child is read and written
 * without its own header, so both directions must pass the same saved format. CreateItem, Fill and
 * the factories build nodes in memory, and the Get accessors coerce the boxed value for writing.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
#endregion

namespace Draverio.Files.SR3
{
    public class SR3FileObject
    {
        /// <summary>
        /// Back link to the containing node. It is set by the factories, Load, CreateItem, Clone
        /// and Fill, and is null for a root.
        /// </summary>
        private SR3FileObject parent;
        private string name;
        private SR3ObjectFormat format;
        private string typeguid;
        /// <summary>
        /// The key format and guid are only meaningful for the dictionary formats whose key side is
        /// homogeneous, and are written once before all pairs.
        /// </summary>
        private SR3ObjectFormat formatofkey;
        private string typeguidofkey;
        /// <summary>
        /// Shared format and guid of the items of homogeneous lists, typed lists and the value side
        /// of homogeneous-valued dictionaries. Items under such a node carry no header of their own
        /// in the stream.
        /// </summary>
        private SR3ObjectFormat formatofchild;
        private string typeguidofchild;
        /// <summary>
        /// Schema identify number of an Archivable node. The constructor leaves -1 until Load, Fill
        /// or a caller sets it.
        /// </summary>
        private int archivablekey;
        /// <summary>
        /// Boxed scalar payload. Load stores byte, sbyte, char, short, ushort, int and uint as int,
        /// ulong as long, and float as double, so the Get accessors mainly see int, long, double,
        /// decimal, bool or string.
        /// </summary>
        private object value;
        /// <summary>
        /// Child nodes in stream order. For dictionaries each child is a KeyValuePair node whose
        /// first item is the key and whose second item is the value.
        /// </summary>
        private List<SR3FileObject> items;

        /// <summary>
        /// Builds a Null-format node. Setting value to null replaces the constructor's empty
        /// string, so ToString prints only the name.
        /// </summary>
        public static SR3FileObject CreateNull(SR3FileObject parent)
        {
            return
                new SR3FileObject
                {
                    parent = parent,
                    name = "Null",
                    format = SR3ObjectFormat.Null,
                    typeguid = string.Empty,
                };
        }

        /// <summary>
        /// Builds a String-format node named Text whose value is the given text, written through
        /// the word dictionary on Save.
        /// </summary>
        public static SR3FileObject CreateText(SR3FileObject parent, string text)
        {
            return
                new SR3FileObject
                {
                    parent = parent,
                    name = "Text",
                    format = SR3ObjectFormat.String,
                    typeguid = string.Empty,
                    value = text
                };
        }

        /// <summary>
        /// Builds a named Archivable node and lets Fill add one empty child per schema item. Fill
        /// itself sets the format and key, so the record is ready for values to be assigned.
        /// </summary>
        public static SR3FileObject Create(SR3FileObject parent, string name, SR3SchemaTableEntry schemaentry)
        {
            SR3FileObject result = new SR3FileObject();
            result.parent = parent;
            result.name = name;
            result.format = SR3ObjectFormat.Archivable;
            result.typeguid = string.Empty;
            result.Fill(schemaentry);
            return result;
        }

        /// <summary>
        /// Reads one node and, recursively, all its children. A null format means the stream
        /// carries the node's own format byte and, when the construction bit is set, a type guid
        /// string. A non-null format means the caller already read or knows them. After each node,
        /// including nested ones, the progress callback receives the fraction of the stream
        /// consumed. Leaves are named by their container; a node loaded at the top keeps the
        /// constructor name Item unless the caller renames it.
        /// </summary>
        public static SR3FileObject Load(BinaryReader br, SR3FileObject parent, SR3ObjectFormat? format, string typeguid,
            SR3WordDictionary worddict, SR3SchemaDictionary schemadict, Action<double> _percentage_callback)
        {
            // Header path, used for top-level nodes, heterogeneous items and the heterogeneous
            // sides of dictionaries.
            if (format == null)
            {
                format = (SR3ObjectFormat)br.ReadByte();
                // A set HasConstructionTypeMask bit means a type guid string follows the format
                // byte. The same test decides whether Save writes one.
                if ((format & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                {
                    typeguid = SR3FileHelper.ReadString(br.BaseStream, worddict);
                }
            }
            SR3FileObject result = new SR3FileObject();
            result.parent = parent;
            result.format = format.Value;
            // A null guid from a caller becomes empty, so TypeGuid is never null for loaded nodes.
            result.typeguid = typeguid ?? string.Empty;
            if (format != null) switch (format.Value)
            {
                case SR3ObjectFormat.Null:
                    // A Null node still consumes one byte, which matches the single zero byte Save
                    // writes for it.
                    result.value = null; br.ReadByte();
                    break;

                case SR3ObjectFormat.Bool:
                    result.value = br.ReadBoolean();
                    break;

                case SR3ObjectFormat.Byte:
                    result.value = (int)br.ReadByte();
                    break;

                case SR3ObjectFormat.Sbyte:
                    result.value = (int)br.ReadSByte();
                    break;

                case SR3ObjectFormat.Char:
                    // ReadChar decodes one character in the reader's encoding, so the number of
                    // bytes consumed depends on that encoding and the writer's encoding must
                    // agree.
                    result.value = (int)br.ReadChar();
                    break;

                case SR3ObjectFormat.Decimal:
                    result.value = br.ReadDecimal();
                    break;

                case SR3ObjectFormat.Float:
                    // Float is widened to double here and narrowed back to float by Save, so the
                    // stored bits round-trip.
                    result.value = (double)br.ReadSingle();
                    break;

                case SR3ObjectFormat.Double:
                    result.value = br.ReadDouble();
                    break;

                case SR3ObjectFormat.Short:
                    result.value = (int)br.ReadInt16();
                    break;

                case SR3ObjectFormat.Ushort:
                    result.value = (int)br.ReadUInt16();
                    break;

                case SR3ObjectFormat.Int:
                    result.value = br.ReadInt32();
                    break;

                case SR3ObjectFormat.Uint:
                    // In the default unchecked context, values above int.MaxValue wrap. For
                    // example, 4294967295 is stored as -1, and Save's (uint)GetInt() turns -1 back
                    // into 4294967295.
                    result.value = (int)br.ReadUInt32();
                    break;

                case SR3ObjectFormat.Long:
                    result.value = br.ReadInt64();
                    break;

                case SR3ObjectFormat.Ulong:
                    // The same wrap applies for ulong: 18446744073709551615 is held as -1L and
                    // restored by (ulong)GetLong() in Save.
                    result.value = (long)br.ReadUInt64();
                    break;

                case SR3ObjectFormat.String:
                    result.value = SR3FileHelper.ReadString(br.BaseStream, worddict);
                    break;

                // A record is a schema number followed by its fields in schema order. Each field
                // is read with the schema item's format and guid, so fields have no header in the
                // stream.
                case SR3ObjectFormat.Archivable:
                    {
                        int schemaidentify = SR3FileHelper.ReadNumber(br.BaseStream);
                        result.archivablekey = schemaidentify;
                        SR3SchemaTableEntry schematableentry = null;
                        // If the number is not in the schema dictionary, no fields are read and
                        // the node keeps no children. Only the number is consumed.
                        if (schemadict.Entries.TryGetValue(schemaidentify, out schematableentry))
                        {
                            foreach (SR3SchemaItem schemaitem in schematableentry.Items)
                            {
                                SR3FileObject fileobject = SR3FileObject.Load(br, result, schemaitem.Format, schemaitem.TypeGuid, worddict, schemadict, _percentage_callback);
                                if (fileobject != null)
                                {
                                    // The name is taken from the schema item, which is how fields
                                    // become addressable by name in the tree and in the XML dump.
                                    fileobject.name = schemaitem.Name;
                                    result.Items.Add(fileobject);
                                }
                            }
                        }
                    }
                    break;

                // Homogeneous lists store a count, one shared format byte, an optional shared
                // guid, and then the items without their own headers.
                case SR3ObjectFormat.ConstructedByTargetInstanceMask:
                case SR3ObjectFormat.HomogenousArray:
                case SR3ObjectFormat.HomogenousList:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        SR3ObjectFormat childformat = (SR3ObjectFormat)br.ReadByte();
                        string childtypeguid = string.Empty;
                        if ((childformat & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            childtypeguid = SR3FileHelper.ReadString(br.BaseStream, worddict);
                        }
                        result.formatofchild = childformat;
                        result.typeguidofchild = childtypeguid;
                        // The post-decrement loop reads exactly count items. A count of zero or
                        // less reads none.
                        while (count-- > 0)
                        {
                            SR3FileObject fileobject = SR3FileObject.Load(br, result, childformat, childtypeguid, worddict, schemadict, _percentage_callback);
                            if (fileobject != null)
                            {
                                fileobject.name = "Item";
                                result.Items.Add(fileobject);
                            }
                        }
                    }
                    break;

                // Heterogeneous lists store only a count. Each item is then loaded with a null
                // format, so it reads its own format byte and guid.
                case SR3ObjectFormat.HeterogenousListConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousArray:
                case SR3ObjectFormat.HeterogenousList:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        while (count-- > 0)
                        {
                            SR3FileObject fileobject = SR3FileObject.Load(br, result, null, string.Empty, worddict, schemadict, _percentage_callback);
                            if (fileobject != null)
                            {
                                fileobject.name = "Item";
                                result.Items.Add(fileobject);
                            }
                        }
                    }
                    break;

                // Both key and value formats are fixed once for the whole dictionary. All pair
                // nodes are created first, then each pair is filled in stream order. For example,
                // a count of 2 gives key0, value0, key1, value1.
                case SR3ObjectFormat.HomogenousHomogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HomogenousHomogenousDictionary:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        SR3ObjectFormat keyformat = (SR3ObjectFormat)br.ReadByte();
                        string keytypeguid = string.Empty;
                        if ((keyformat & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            keytypeguid = SR3FileHelper.ReadString(br.BaseStream, worddict);
                        }
                        SR3ObjectFormat childformat = (SR3ObjectFormat)br.ReadByte();
                        string childtypeguid = string.Empty;
                        if ((childformat & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            childtypeguid = SR3FileHelper.ReadString(br.BaseStream, worddict);
                        }
                        result.formatofkey = keyformat;
                        result.typeguidofkey = keytypeguid;
                        result.formatofchild = childformat;
                        result.typeguidofchild = childtypeguid;
                        while (count-- > 0)
                        {
                            // Pair nodes are plain containers that keep constructor defaults for
                            // format and value. Save for dictionaries writes their items directly
                            // and never calls Save on the pair itself.
                            SR3FileObject pairobject =
                                new SR3FileObject
                                {
                                    parent = result,
                                    name = "KeyValuePair",
                                };
                            result.items.Add(pairobject);
                        }
                        // Items.Count() here is the number of pair nodes just added, so it equals
                        // the count read from the stream.
                        for (int n = 0; n < result.Items.Count(); n++)
                        {
                            SR3FileObject pairobject = result.items[n];
                            SR3FileObject keyobject = Load(br, pairobject, keyformat, keytypeguid, worddict, schemadict, _percentage_callback);
                            // Load returns a node in every shown case, so its name can be set
                            // without a null check. The Key, then Value order must match Save's
                            // first-item-is-key rule.
                            keyobject.name = "Key";
                            pairobject.items.Add(keyobject);
                            SR3FileObject childobject = Load(br, pairobject, childformat, childtypeguid, worddict, schemadict, _percentage_callback);
                            childobject.name = "Value";
                            pairobject.items.Add(childobject);
                        }
                    }
                    break;

                // Only the key format is fixed up front. Each value reads its own header because
                // it is loaded with a null format.
                case SR3ObjectFormat.HomogenousHeterogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HomogenousHeterogenousDictionary:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        SR3ObjectFormat keyformat = (SR3ObjectFormat)br.ReadByte();
                        string keytypeguid = string.Empty;
                        if ((keyformat & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            keytypeguid = SR3FileHelper.ReadString(br.BaseStream, worddict);
                        }
                        result.formatofkey = keyformat;
                        result.typeguidofkey = keytypeguid;
                        while (count-- > 0)
                        {
                            SR3FileObject pairobject =
                                new SR3FileObject
                                {
                                    parent = result,
                                    name = "KeyValuePair",
                                };
                            result.items.Add(pairobject);
                        }
                        for (int n = 0; n < result.Items.Count(); n++)
                        {
                            SR3FileObject pairobject = result.items[n];
                            SR3FileObject keyobject = Load(br, pairobject, keyformat, keytypeguid, worddict, schemadict, _percentage_callback);
                            keyobject.name = "Key";
                            pairobject.items.Add(keyobject);
                            SR3FileObject childobject = Load(br, pairobject, null, string.Empty, worddict, schemadict, _percentage_callback);
                            childobject.name = "Value";
                            pairobject.items.Add(childobject);
                        }
                    }
                    break;

                // Mirror of the previous case: keys carry their own headers, while every value
                // shares the format and guid read once before the pairs.
                case SR3ObjectFormat.HeterogenousHomogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousHomogenousDictionary:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        SR3ObjectFormat childformat = (SR3ObjectFormat)br.ReadByte();
                        string childtypeguid = string.Empty;
                        if ((childformat & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            childtypeguid = SR3FileHelper.ReadString(br.BaseStream, worddict);
                        }
                        result.formatofchild = childformat;
                        result.typeguidofchild = childtypeguid;
                        while (count-- > 0)
                        {
                            SR3FileObject pairobject =
                                new SR3FileObject
                                {
                                    parent = result,
                                    name = "KeyValuePair",
                                };
                            result.items.Add(pairobject);
                        }
                        for (int n = 0; n < result.Items.Count(); n++)
                        {
                            SR3FileObject pairobject = result.items[n];
                            SR3FileObject keyobject = Load(br, pairobject, null, string.Empty, worddict, schemadict, _percentage_callback);
                            keyobject.name = "Key";
                            pairobject.items.Add(keyobject);
                            SR3FileObject childobject = Load(br, pairobject, childformat, childtypeguid, worddict, schemadict, _percentage_callback);
                            childobject.name = "Value";
                            pairobject.items.Add(childobject);
                        }
                    }
                    break;

                // Neither side is fixed, so the stream holds only the count, and every key and
                // value is preceded by its own format byte.
                case SR3ObjectFormat.HeterogenousHeterogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousHeterogenousDictionary:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        while (count-- > 0)
                        {
                            SR3FileObject pairobject =
                                new SR3FileObject
                                {
                                    parent = result,
                                    name = "KeyValuePair",
                                };
                            result.items.Add(pairobject);
                        }
                        for (int n = 0; n < result.Items.Count(); n++)
                        {
                            SR3FileObject pairobject = result.items[n];
                            SR3FileObject keyobject = Load(br, pairobject, null, string.Empty, worddict, schemadict, _percentage_callback);
                            keyobject.name = "Key";
                            pairobject.items.Add(keyobject);
                            SR3FileObject childobject = Load(br, pairobject, null, string.Empty, worddict, schemadict, _percentage_callback);
                            childobject.name = "Value";
                            pairobject.items.Add(childobject);
                        }
                    }
                    break;

                // When the format equals this bit value exactly, the node's payload is a single
                // string read through the word dictionary.
                case SR3ObjectFormat.HasConstructionTypeMask:
                    result.value = SR3FileHelper.ReadString(br.BaseStream, worddict);
                    break;

                // Typed lists store only a count. The item format is implied by the list format,
                // and no format byte or guid is read for the items.
                case SR3ObjectFormat.ByteList:
                case SR3ObjectFormat.ShortList:
                case SR3ObjectFormat.IntList:
                case SR3ObjectFormat.StringList:
                case SR3ObjectFormat.ArchivableList:
                    {
                        int count = SR3FileHelper.ReadNumber(br.BaseStream);
                        SR3ObjectFormat childformat = SR3ObjectFormat.Byte;
                        string childtypeguid = string.Empty;
                        // The child format starts at Byte and is changed by the list format. The
                        // child guid stays empty for all five list kinds.
                        if (format != null) switch (format.Value)
                            {
                                case SR3ObjectFormat.ByteList:
                                    childformat = SR3ObjectFormat.Byte;
                                    break;

                                case SR3ObjectFormat.ShortList:
                                    childformat = SR3ObjectFormat.Short;
                                    break;

                                case SR3ObjectFormat.IntList:
                                    childformat = SR3ObjectFormat.Int;
                                    break;

                                case SR3ObjectFormat.StringList:
                                    childformat = SR3ObjectFormat.String;
                                    break;

                                case SR3ObjectFormat.ArchivableList:
                                    childformat = SR3ObjectFormat.Archivable;
                                    break;
                            }
                        result.formatofchild = childformat;
                        result.typeguidofchild = childtypeguid;
                        while (count-- > 0)
                        {
                            SR3FileObject fileobject = SR3FileObject.Load(br, result, childformat, childtypeguid, worddict, schemadict, _percentage_callback);
                            if (fileobject != null)
                            {
                                fileobject.name = "Item";
                                result.Items.Add(fileobject);
                            }
                        }
                    }
                    break;
            }
            // The callback receives Position / Length after every node. For example, 512 bytes
            // read of 2048 reports 0.25. The stream must support Length and Position for this to
            // work.
            if (_percentage_callback != null)
            {
                _percentage_callback.Invoke((double)br.BaseStream.Position / br.BaseStream.Length);
            }
            return result;
        }

        /// <summary>
        /// Maps a CLR value to the format used to write it, checking types in the listed order.
        /// Anything not matched, including null, bool and decimal, falls back to String.
        /// </summary>
        public static SR3ObjectFormat GetPreferredFormat(object data)
        {
            if (data is string)
            {
                return SR3ObjectFormat.String;
            }
            if (data is char)
            {
                return SR3ObjectFormat.Char;
            }
            if (data is long)
            {
                return SR3ObjectFormat.Long;
            }
            if (data is ulong)
            {
                return SR3ObjectFormat.Ulong;
            }
            if (data is int)
            {
                return SR3ObjectFormat.Int;
            }
            if (data is uint)
            {
                return SR3ObjectFormat.Uint;
            }
            if (data is short)
            {
                return SR3ObjectFormat.Short;
            }
            if (data is ushort)
            {
                return SR3ObjectFormat.Ushort;
            }
            if (data is byte)
            {
                return SR3ObjectFormat.Byte;
            }
            if (data is sbyte)
            {
                return SR3ObjectFormat.Sbyte;
            }
            if (data is double)
            {
                return SR3ObjectFormat.Double;
            }
            if (data is float)
            {
                return SR3ObjectFormat.Float;
            }
            return SR3ObjectFormat.String;
        }

        /// <summary>
        /// Chooses a format for a ladder tree node. A null tree gives Null, and a fixed-length node
        /// gives Archivable. Otherwise the distinct formats of the children decide. For example,
        /// children that are all strings give StringList, while an int child and a string child
        /// give HeterogenousListConstructedByTargetInstance.
        /// </summary>
        public static SR3ObjectFormat GetPreferredFormat(ILadExTree tree)
        {
            if (tree == null)
            {
                return SR3ObjectFormat.Null;
            }
            // An empty list (no EPID loop or polyline segment yet) takes the format of a filled
            // one, a list of records, so that a schema slot fixed from it keeps later lists.
            if (tree.Count == 0)
            {
                return tree.IsConstLength ? GetPreferredFormat(tree.Data) : SR3ObjectFormat.ArchivableList;
            }
            if (tree.IsConstLength)
            {
                return SR3ObjectFormat.Archivable;
            }
            // Only distinct formats are kept, so ten Int children collapse to one entry and select
            // IntList.
            List<SR3ObjectFormat> formats = new List<SR3ObjectFormat>();
            for (int n = 0; n < tree.Count; n++)
            {
                SR3ObjectFormat fmt = GetPreferredFormat(tree[n]);
                if (!formats.Contains(fmt))
                    formats.Add(fmt);
            }
            if (formats.Count() > 1)
            {
                return SR3ObjectFormat.HeterogenousListConstructedByTargetInstance;
            }
            else if (formats.Count() == 0)
            {
                return SR3ObjectFormat.Null;
            }
            else
            {
                if (formats[0] == SR3ObjectFormat.String)
                    return SR3ObjectFormat.StringList;
                if (formats[0] == SR3ObjectFormat.Byte)
                    return SR3ObjectFormat.ByteList;
                if (formats[0] == SR3ObjectFormat.Short)
                    return SR3ObjectFormat.ShortList;
                if (formats[0] == SR3ObjectFormat.Int)
                    return SR3ObjectFormat.IntList;
                if (formats[0] == SR3ObjectFormat.Archivable)
                    return SR3ObjectFormat.ArchivableList;
                // A single child format with no typed-list counterpart, such as Long or Double,
                // falls back to this homogeneous-list format.
                return SR3ObjectFormat.ConstructedByTargetInstanceMask;
            }
        }

        /// <summary>
        /// Defaults give an Archivable node named Item with an empty-string value, no children and
        /// key -1. Because value is not null, ToString of a fresh node prints "Item=".
        /// </summary>
        public SR3FileObject()
        {
            this.parent = null;
            this.name = "Item";
            this.format = SR3ObjectFormat.Archivable;
            this.typeguid = string.Empty;
            this.value = string.Empty;
            this.items = new List<SR3FileObject>();
            this.archivablekey = -1;
        }

        /// <summary>
        /// Null values print just the name. Any other value prints name=value using the value's
        /// ToString.
        /// </summary>
        public override string ToString()
        {
            if (this.value != null)
                return string.Format("{0}={1}", this.name, this.value);
            return this.name;
        }

        #region Property
        /// <summary>
        /// Read-only. Re-parenting happens only through Clone or the builders that create nodes.
        /// </summary>
        public SR3FileObject Parent
        {
            get
            {
                return this.parent;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // The name becomes the XML element name in Save(XElement), so it must be a valid
                // XML name.
                this.name = value;
            }
        }

        public SR3ObjectFormat Format
        {
            get
            {
                return this.format;
            }
            set
            {
                // Changing the format does not convert the value or children. Save coerces the
                // value with the Get accessors when it writes.
                this.format = value;
            }
        }

        public string TypeGuid
        {
            get
            {
                return this.typeguid;
            }
            set
            {
                this.typeguid = value;
            }
        }

        public SR3ObjectFormat FormatOfKey
        {
            get
            {
                return formatofkey;
            }
            set
            {
                formatofkey = value;
            }
        }

        public string TypeGuidOfKey
        {
            get
            {
                return typeguidofkey;
            }
            set
            {
                typeguidofkey = value;
            }
        }

        public SR3ObjectFormat FormatOfChild
        {
            get
            {
                return formatofchild;
            }
            set
            {
                formatofchild = value;
            }
        }

        public string TypeGuidOfChild
        {
            get
            {
                return typeguidofchild;
            }
            set
            {
                typeguidofchild = value;
            }
        }

        /// <summary>
        /// Save looks up this number in the schema dictionary to decide how many fields to write
        /// and with which formats.
        /// </summary>
        public int ArchivableKey
        {
            get
            {
                return archivablekey;
            }
            set
            {
                archivablekey = value;
            }
        }

        public object Value
        {
            get
            {
                return this.value;
            }
            // No type check is applied. For example, a string "12" under an Int format is parsed
            // by GetInt when saving.
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Returns the live list, so callers that add or remove items change what Save writes.
        /// Dictionary pairs must keep the key as the first item.
        /// </summary>
        public IList<SR3FileObject> Items
        {
            get
            {
                return this.items;
            }
        }
        #endregion

        /// <summary>
        /// Writes the node as a child element of xe through the AddC, SetV and SetI helpers, then
        /// recurses into each child with the new element as parent. A value becomes element content
        /// only for nodes without children.
        /// </summary>
        public void Save(XElement xe)
        {
            XElement xe_parent = xe.AddC(name);
            xe_parent.SetV("Format", format.ToString());
            xe_parent.SetV("TypeGuid", typeguid);
            xe_parent.SetI("ArchivableKey", archivablekey);
            if (this.Items.Count() > 0)
            {
                foreach (SR3FileObject item in this.Items)
                {
                    item.Save(xe_parent);
                }
            }
            else if (this.value != null)
            {
                // XElement.SetValue stores the value's string form as the element's text.
                xe_parent.SetValue(this.value);
            }
        }

        /// <summary>
        /// Mirror of Load. A null saved_format writes this node's format byte and, if the
        /// construction bit is set, its guid. A given saved_format writes no header and uses that
        /// format for the payload. Containers pass the schema, shared or key format down so the
        /// bytes line up with what Load expects.
        /// </summary>
        public void Save(BinaryWriter bw, SR3ObjectFormat? saved_format, SR3WordDictionary worddict, SR3SchemaDictionary schemadict)
        {
            if (saved_format == null)
            {
                bw.Write((byte)format);
                if ((this.format & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                {
                    SR3FileHelper.WriteString(bw.BaseStream, typeguid, worddict);
                }
            }
            // The payload follows the saved format when one is given, even if it differs from the
            // node's own format.
            SR3ObjectFormat usedformat = saved_format ?? format;
            switch (usedformat)
            {
                case SR3ObjectFormat.Null:
                    // One zero byte is written so that Load, which reads one byte for Null, stays
                    // aligned.
                    bw.Write((byte)0);
                    break;

                case SR3ObjectFormat.Bool:
                    // The bool comes from GetInt() > 0, so a stored int 2 writes true and -1
                    // writes false.
                    bw.Write(this.GetBoolean());
                    break;

                case SR3ObjectFormat.Byte:
                    bw.Write((byte)this.GetInt());
                    break;

                case SR3ObjectFormat.Sbyte:
                    bw.Write((sbyte)this.GetInt());
                    break;

                case SR3ObjectFormat.Char:
                    bw.Write((char)this.GetInt());
                    break;

                case SR3ObjectFormat.Decimal:
                    // A stored decimal is written as is. Other values go through GetDouble, so a
                    // string "1.5" is parsed and then converted to decimal.
                    bw.Write(this.value is decimal ? (decimal)this.value : (decimal)this.GetDouble());
                    break;

                case SR3ObjectFormat.Float:
                    bw.Write((float)this.GetDouble());
                    break;

                case SR3ObjectFormat.Double:
                    bw.Write(this.GetDouble());
                    break;

                case SR3ObjectFormat.Short:
                    bw.Write((short)this.GetInt());
                    break;

                case SR3ObjectFormat.Ushort:
                    bw.Write((ushort)this.GetInt());
                    break;

                case SR3ObjectFormat.Int:
                    bw.Write(this.GetInt());
                    break;

                case SR3ObjectFormat.Uint:
                    bw.Write((uint)this.GetInt());
                    break;

                case SR3ObjectFormat.Long:
                    bw.Write(this.GetLong());
                    break;

                case SR3ObjectFormat.Ulong:
                    bw.Write((ulong)this.GetLong());
                    break;

                case SR3ObjectFormat.String:
                    // A null value is written as an empty string. Otherwise the value's ToString
                    // goes through the word dictionary.
                    SR3FileHelper.WriteString(bw.BaseStream, this.value == null ? string.Empty : this.value.ToString(), worddict);
                    break;

                // Writes the schema number and then the children paired with the schema items by
                // index. Items must be in schema order and at least as many as the schema items.
                // Each child is written with the schema item's format and no header of its own.
                case SR3ObjectFormat.Archivable:
                    SR3FileHelper.WriteNumber(bw.BaseStream, this.archivablekey);
                    SR3SchemaTableEntry schematableentry = null;
                    if (schemadict.Entries.TryGetValue(this.archivablekey, out schematableentry))
                    {
                        for (int n = 0; n < schematableentry.Items.Count(); n++)
                        {
                            SR3SchemaItem schemaitem = schematableentry.Items[n];
                            this.Items[n].Save(bw, schemaitem.Format, worddict, schemadict);
                        }
                    }
                    break;

                // Writes the count, the shared child format byte and the optional guid. Every item
                // is then written with that shared format and no header, matching the reader.
                case SR3ObjectFormat.ConstructedByTargetInstanceMask:
                case SR3ObjectFormat.HomogenousArray:
                case SR3ObjectFormat.HomogenousList:
                    {
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        bw.Write((byte)this.formatofchild);
                        if ((this.formatofchild & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(bw.BaseStream, this.typeguidofchild, worddict);
                        }
                        foreach (SR3FileObject item in this.Items)
                        {
                            item.Save(bw, this.formatofchild, worddict, schemadict);
                        }
                    }
                    break;

                // Writes the count, then each item with a null saved format, so each item writes
                // its own header.
                case SR3ObjectFormat.HeterogenousListConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousArray:
                case SR3ObjectFormat.HeterogenousList:
                    {
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        foreach (SR3FileObject item in this.Items)
                        {
                            item.Save(bw, null, worddict, schemadict);
                        }
                    }
                    break;

                // Writes both shared formats once. In each pair the first item, compared by
                // reference, is written with the key format and any later item with the child
                // format.
                case SR3ObjectFormat.HomogenousHomogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HomogenousHomogenousDictionary:
                    {
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        bw.Write((byte)this.formatofkey);
                        if ((this.formatofkey & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(bw.BaseStream, this.typeguidofkey, worddict);
                        }
                        bw.Write((byte)this.formatofchild);
                        if ((this.formatofchild & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(bw.BaseStream, this.typeguidofchild, worddict);
                        }
                        foreach (SR3FileObject item in this.Items)
                        {
                            foreach (SR3FileObject obj in item.Items)
                            {
                                if (obj == item.Items[0])
                                    obj.Save(bw, this.formatofkey, worddict, schemadict);
                                else
                                    obj.Save(bw, this.formatofchild, worddict, schemadict);
                            }
                        }
                    }
                    break;

                // Only the key format is written up front. The value of each pair is written with
                // a null format, so it writes its own header.
                case SR3ObjectFormat.HomogenousHeterogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HomogenousHeterogenousDictionary:
                    {
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        bw.Write((byte)this.formatofkey);
                        if ((this.formatofkey & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(bw.BaseStream, this.typeguidofkey, worddict);
                        }
                        foreach (SR3FileObject item in this.Items)
                        {
                            foreach (SR3FileObject obj in item.Items)
                            {
                                if (obj == item.Items[0])
                                    obj.Save(bw, this.formatofkey, worddict, schemadict);
                                else
                                    obj.Save(bw, null, worddict, schemadict);
                            }
                        }
                    }
                    break;

                // The shared value format is written once. The key of each pair writes its own
                // header.
                case SR3ObjectFormat.HeterogenousHomogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousHomogenousDictionary:
                    {
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        bw.Write((byte)this.formatofchild);
                        if ((this.formatofchild & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(bw.BaseStream, this.typeguidofchild, worddict);
                        }
                        foreach (SR3FileObject item in this.Items)
                        {
                            foreach (SR3FileObject obj in item.Items)
                            {
                                if (obj == item.Items[0])
                                    obj.Save(bw, null, worddict, schemadict);
                                else
                                    obj.Save(bw, this.formatofchild, worddict, schemadict);
                            }
                        }
                    }
                    break;

                // Only the count is written before the pairs. Every key and value writes its own
                // header.
                case SR3ObjectFormat.HeterogenousHeterogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousHeterogenousDictionary:
                    {
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        foreach (SR3FileObject item in this.Items)
                        {
                            foreach (SR3FileObject obj in item.Items)
                            {
                                obj.Save(bw, null, worddict, schemadict);
                            }
                        }
                    }
                    break;

                // This case calls ToString on the value directly, without the null-to-empty
                // mapping used for String.
                case SR3ObjectFormat.HasConstructionTypeMask:
                    SR3FileHelper.WriteString(bw.BaseStream, this.value.ToString(), worddict);
                    break;

                // Writes the count and then the items with the implied child format, and no format
                // byte. The implied format comes from the node's own format rather than the saved
                // one, and it is stored into formatofchild as a side effect.
                case SR3ObjectFormat.ByteList:
                case SR3ObjectFormat.ShortList:
                case SR3ObjectFormat.IntList:
                case SR3ObjectFormat.StringList:
                case SR3ObjectFormat.ArchivableList:
                    {
                        switch (this.format)
                        {
                            case SR3ObjectFormat.ByteList:
                                this.formatofchild = SR3ObjectFormat.Byte;
                                break;

                            case SR3ObjectFormat.ShortList:
                                this.formatofchild = SR3ObjectFormat.Short;
                                break;

                            case SR3ObjectFormat.IntList:
                                this.formatofchild = SR3ObjectFormat.Int;
                                break;

                            case SR3ObjectFormat.StringList:
                                this.formatofchild = SR3ObjectFormat.String;
                                break;

                            case SR3ObjectFormat.ArchivableList:
                                this.formatofchild = SR3ObjectFormat.Archivable;
                                break;
                        }
                        SR3FileHelper.WriteNumber(bw.BaseStream, this.Items.Count());
                        // The guid is written only when the implied child format has the
                        // construction bit set, matching how Load treats the list items.
                        if ((this.formatofchild & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(bw.BaseStream, this.typeguidofchild, worddict);
                        }
                        foreach (SR3FileObject item in this.Items)
                        {
                            item.Save(bw, this.formatofchild, worddict, schemadict);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// True only when GetInt is positive. For example, a string "true" fails int parsing, gives
        /// 0 and so gives false, while "1" gives true.
        /// </summary>
        public bool GetBoolean()
        {
            return this.GetInt() > 0;
        }

        /// <summary>
        /// Coerces the value to int. A long is truncated in the unchecked context, a double is cut
        /// toward zero (2.9 gives 2, -2.9 gives -2), a bool gives 0 or 1, and anything else is
        /// parsed from its string. A failed parse or a null value gives 0.
        /// </summary>
        public int GetInt()
        {
            if (this.value is int)
            {
                return (int)this.value;
            }
            if (this.value is long)
            {
                return (int)(long)this.value;
            }
            if (this.value is double)
            {
                return (int)(double)this.value;
            }
            if (this.value is bool)
            {
                return ((bool)this.value) == false ? 0 : 1;
            }
            if (this.value != null)
            {
                // TryParse leaves result at 0 on failure, so a decimal such as 1.5, whose text is
                // not an integer, gives 0 here.
                int result = 0;
                int.TryParse(this.value.ToString(), out result);
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Same coercion rules as GetInt, but a long is kept whole. This is what Long and Ulong
        /// saves use.
        /// </summary>
        public long GetLong()
        {
            if (this.value is long)
            {
                return (long)this.value;
            }
            if (this.value is int)
            {
                return (int)this.value;
            }
            if (this.value is double)
            {
                return (long)(double)this.value;
            }
            if (this.value is bool)
            {
                return ((bool)this.value) ? 1 : 0;
            }
            if (this.value != null)
            {
                long result = 0;
                long.TryParse(this.value.ToString(), out result);
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Coerces the value to double. An int or long widens, and other non-null values are parsed
        /// from their string with the current culture's number format. A failed parse or a null
        /// value gives 0.
        /// </summary>
        public double GetDouble()
        {
            if (this.value is int)
            {
                return (int)this.value;
            }
            if (this.value is long)
            {
                return (long)this.value;
            }
            if (this.value is double)
            {
                return (double)this.value;
            }
            if (this.value != null)
            {
                double result = 0;
                double.TryParse(this.value.ToString(), out result);
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Unlike the String branch of Save, which writes an empty string for null, this returns
        /// null when there is no value.
        /// </summary>
        public string GetString()
        {
            if (this.value != null)
            {
                return this.value.ToString();
            }
            return null;
        }

        /// <summary>
        /// Appends a new child to this node and shapes it from this container's format. Typed lists
        /// fix the item format, and homogeneous lists copy the shared child format and guid.
        /// Dictionaries turn the new child into a KeyValuePair holding a Key and a Value node, with
        /// fixed formats copied onto the homogeneous side. Containers not listed leave the child at
        /// the constructor defaults, so callers must set its format or Fill it.
        /// </summary>
        public SR3FileObject CreateItem()
        {
            SR3FileObject result = new SR3FileObject();
            result.parent = this;
            result.name = "Item";
            // The child is added before it is configured, so it is already in Items when the
            // switch runs.
            this.items.Add(result);
            switch (this.format)
            {
                case SR3ObjectFormat.IntList:
                    result.format = SR3ObjectFormat.Int;
                    break;

                case SR3ObjectFormat.ShortList:
                    result.format = SR3ObjectFormat.Short;
                    break;

                case SR3ObjectFormat.ByteList:
                    result.format = SR3ObjectFormat.Byte;
                    break;

                case SR3ObjectFormat.StringList:
                    result.format = SR3ObjectFormat.String;
                    break;

                case SR3ObjectFormat.ConstructedByTargetInstanceMask:
                case SR3ObjectFormat.HomogenousArray:
                case SR3ObjectFormat.HomogenousList:
                    result.format = this.formatofchild;
                    result.typeguid = this.typeguidofchild;
                    break;

                case SR3ObjectFormat.HomogenousHomogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HomogenousHomogenousDictionary:
                    {
                        // The new node still has the constructor's Archivable format, so these
                        // nested calls hit no case. They return plain Item children, which are
                        // then renamed and typed here.
                        SR3FileObject o0 = result.CreateItem();
                        SR3FileObject o1 = result.CreateItem();
                        result.name = "KeyValuePair";
                        o0.name = "Key";
                        o0.format = this.formatofkey;
                        o0.typeguid = this.typeguidofkey;
                        o1.name = "Value";
                        o1.format = this.formatofchild;
                        o1.typeguid = this.typeguidofchild;
                    }
                    break;

                case SR3ObjectFormat.HomogenousHeterogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HomogenousHeterogenousDictionary:
                    {
                        SR3FileObject o0 = result.CreateItem();
                        SR3FileObject o1 = result.CreateItem();
                        result.name = "KeyValuePair";
                        o0.name = "Key";
                        o0.format = this.formatofkey;
                        o0.typeguid = this.typeguidofkey;
                        // The value side is left at the constructor defaults, because Save gives
                        // each value its own header in this dictionary kind.
                        o1.name = "Value";
                    }
                    break;

                case SR3ObjectFormat.HeterogenousHomogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousHomogenousDictionary:
                    {
                        SR3FileObject o0 = result.CreateItem();
                        SR3FileObject o1 = result.CreateItem();
                        result.name = "KeyValuePair";
                        // The key keeps its defaults and writes its own header, while the value
                        // takes the shared child format and guid.
                        o0.name = "Key";
                        o1.name = "Value";
                        o1.format = this.formatofchild;
                        o1.typeguid = this.typeguidofchild;
                    }
                    break;

                case SR3ObjectFormat.HeterogenousHeterogenousDictionaryConstructedByTargetInstance:
                case SR3ObjectFormat.HeterogenousHeterogenousDictionary:
                    {
                        SR3FileObject o0 = result.CreateItem();
                        SR3FileObject o1 = result.CreateItem();
                        result.name = "KeyValuePair";
                        o0.name = "Key";
                        o1.name = "Value";
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Deep copy: every node in the subtree is recreated with the same formats, guids, key and
        /// name. The value is assigned as the same object reference. The copy's root gets _parent,
        /// and each copied child points to its copied parent.
        /// </summary>
        public SR3FileObject Clone(SR3FileObject _parent)
        {
            SR3FileObject result = new SR3FileObject();
            result.parent = _parent;
            result.name = this.name;
            result.format = this.format;
            result.typeguid = this.typeguid;
            result.formatofchild = this.formatofchild;
            result.typeguidofchild = this.typeguidofchild;
            result.formatofkey = this.formatofkey;
            result.typeguidofkey = this.typeguidofkey;
            result.archivablekey = this.archivablekey;
            result.value = this.value;
            foreach (SR3FileObject item in this.items)
            {
                result.items.Add(item.Clone(result));
            }
            return result;
        }

        /// <summary>
        /// Turns this node into an empty record for the schema entry. It clears any existing
        /// children and adds one child per schema item, with the item's name, format and guid. The
        /// new children keep the constructor's empty-string value and key -1. Nested Archivable
        /// fields are not filled here.
        /// </summary>
        public void Fill(SR3SchemaTableEntry schemaentry)
        {
            this.format = SR3ObjectFormat.Archivable;
            this.archivablekey = schemaentry.Identify;
            this.items.Clear();
            foreach (SR3SchemaItem item in schemaentry.Items)
            {
                SR3FileObject fileobject = new SR3FileObject();
                fileobject.parent = this;
                fileobject.name = item.Name;
                fileobject.format = item.Format;
                fileobject.typeguid = item.TypeGuid;
                this.items.Add(fileobject);
            }
        }
    }
}
