/*
 * Turns a CAN object dictionary model into C source text. CreateHeaderFile writes fixed dictionary
 * typedefs, then an OD_ram_t struct of data fields and an OD_objs_t struct of one descriptor per
 * object. CreateDataTestC writes a C program that loads a binary image, reads an offset header and
 * dumps those structs to a text file. Both walk the model by position and share the naming
 * helpers, so identifiers in the header match those the test program references. The RAM-field
 * filter is repeated in both methods and must stay identical.
 */
using Draverio.Common.Programs.CAN;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.CAN
{
    /// <summary>
    /// Holds no fields, so each method depends only on its arguments and one instance can be reused
    /// across calls.
    /// </summary>
    public class CANCCodeBuilder
    {
        /// <summary>
        /// Creates or overwrites filename and writes the header in one pass, reading nodes by
        /// position 0..Count-1 and sub-entries by position within each node.
        /// </summary>
        public void CreateHeaderFile(ICANModel model, string filename)
        {
            using (var fs = File.Create(filename))
            {
                // ASCII encoding writes any non-ASCII character as '?'.
                StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);

                sw.WriteLine("#include <stdint.h>");
                sw.WriteLine("/** Variable of type OD_size_t contains data length in bytes of OD variable */");
                sw.WriteLine("typedef uint32_t OD_size_t;");
                sw.WriteLine("/** Type (and size) of Object Dictionary attribute */");
                sw.WriteLine("typedef uint8_t OD_attr_t;");
                sw.WriteLine("/**");
                sw.WriteLine(" * Object for single OD variable, used for \"VAR\" type OD objects");
                sw.WriteLine(" */");
                sw.WriteLine("typedef struct {");
                sw.WriteLine("\tvoid* dataOrig; /**< Pointer to data */");
                sw.WriteLine("\tOD_attr_t attribute; /**< Attribute bitfield, see @ref OD_attributes_t */");
                sw.WriteLine("\tOD_size_t dataLength; /**< Data length in bytes */");
                sw.WriteLine("}");
                sw.WriteLine("OD_obj_var_t;");
                sw.WriteLine("/**");
                sw.WriteLine(" * Object for OD array of variables, used for \"ARRAY\" type OD objects");
                sw.WriteLine(" */");
                sw.WriteLine("typedef struct {");
                sw.WriteLine("\tuint8_t * dataOrig0; /**< Pointer to data for sub-index 0 */");
                sw.WriteLine("\tvoid* dataOrig; /**< Pointer to array of data */");
                sw.WriteLine("\tOD_attr_t attribute0; /**< Attribute bitfield for sub-index 0, see");
                sw.WriteLine("\t                       @ref OD_attributes_t */");
                sw.WriteLine("\tOD_attr_t attribute; /**< Attribute bitfield for array elements */");
                sw.WriteLine("\tOD_size_t dataElementLength; /**< Data length of array elements in bytes */");
                sw.WriteLine("\tOD_size_t dataElementSizeof; /**< Sizeof one array element in bytes */");
                sw.WriteLine("}");
                sw.WriteLine("OD_obj_array_t;");
                sw.WriteLine("/**");
                sw.WriteLine(" * Object for OD sub-elements, used in \"RECORD\" type OD objects");
                sw.WriteLine(" */");
                sw.WriteLine("typedef struct {");
                sw.WriteLine("\tvoid* dataOrig; /**< Pointer to data */");
                sw.WriteLine("\tuint8_t subIndex; /**< Sub index of element. */");
                sw.WriteLine("\tOD_attr_t attribute; /**< Attribute bitfield, see @ref OD_attributes_t */");
                sw.WriteLine("\tOD_size_t dataLength; /**< Data length in bytes */");
                sw.WriteLine("}");
                sw.WriteLine("OD_obj_record_t;");
                sw.WriteLine("/**");
                sw.WriteLine("* Object Dictionary entry for one OD object.");
                sw.WriteLine("*");
                sw.WriteLine("* OD entries are collected inside OD_t as array (list). Each OD entry contains");
                sw.WriteLine("* basic information about OD object (index and subEntriesCount), pointer to");
                sw.WriteLine("* odObject with additional information about var, array or record entry and");
                sw.WriteLine("* pointer to extension, configurable by application.");
                sw.WriteLine("*/");
                sw.WriteLine("typedef struct {");
                sw.WriteLine("\t/** Object Dictionary index */");
                sw.WriteLine("\tuint16_t index;");
                sw.WriteLine("\t/** Number of all sub-entries, including sub-entry at sub-index 0 */");
                sw.WriteLine("\tuint8_t subEntriesCount;");
                sw.WriteLine("\t/** Type of the odObject, indicated by @ref OD_objectTypes_t enumerator. */");
                sw.WriteLine("\tuint8_t odObjectType;");
                sw.WriteLine("\t/** OD object of type indicated by odObjectType, from which @ref OD_getSub()");
                sw.WriteLine("\t * fetches the information */");
                sw.WriteLine("\t/*CO_PROGMEM*/ void *odObject;");
                sw.WriteLine("\t/** Extension to OD, specified by application */");
                sw.WriteLine("\t/*OD_extension_t*/ void *extension;");
                sw.WriteLine("} OD_entry_t;");

                sw.WriteLine("typedef struct {");
                for (int i = 0; i < model.Count; i++)
                {
                    var node = model[i];
                    // A null node, a node with no sub-entries or a null sub-entry 0 yields no
                    // field, and an ARRAY is dropped unless sub-entry 0 is SDO read-write;
                    // CreateDataTestC repeats these tests so its member references line up.
                    if (node == null) continue;
                    if (node.Count == 0) continue;
                    var sub = node[0];
                    if (sub == null) continue;
                    if (node.ObjectType.E == Enum_CANObjectType.ARRAY && sub.AccessSDO.E != Enum_CANAccessSDO.rw) continue;
                    // Object types other than VAR, ARRAY and RECORD pass the filter but emit
                    // nothing.
                    switch (node.ObjectType.E)
                    {
                        case Enum_CANObjectType.VAR:
                            WriteVariable(sw, node, sub, 1);
                            break;
                        case Enum_CANObjectType.ARRAY:
                            // An ARRAY becomes a count member named from sub-entry 0 plus "_sub0",
                            // then the element array; e.g. index 0x1003, sub name "Errors", 5
                            // sub-entries gives x1003_errors_sub0 and x1003_errors[3].
                            WriteArrayNum(sw, node, sub, 1);
                            WriteVariable(sw, node, sub, 1);
                            break;
                        case Enum_CANObjectType.RECORD:
                            // A RECORD becomes an anonymous struct with one two-tab-indented field
                            // per non-null sub-entry from position 1 on, so nulls make it shorter
                            // than Count-1.
                            sw.WriteLine("\tstruct {");
                            for (int j = 1; j < node.Count; j++)
                            {
                                if (node[j] != null) WriteVariable(sw, node, node[j], 2);
                            }
                            // The doubled brace is string.Format escaping, so this emits one '}'
                            // followed by the record's name taken from sub-entry 0.
                            sw.WriteLine("\t}} {0};", GetVariableName(node, node[0]));
                            break;
                    }
                }
                sw.WriteLine("} OD_ram_t;");
                sw.WriteLine();

                sw.WriteLine("typedef struct {");
                for (int i = 0; i < model.Count; i++)
                {
                    var node = model[i];
                    if (node == null) continue;
                    // Every non-null node gets a descriptor with no further filtering, so an ARRAY
                    // left out of OD_ram_t still appears here.
                    WriteObjectTemplate(sw, node);
                }
                sw.WriteLine("} OD_objs_t;");
                sw.WriteLine();

                // The writer sits outside the using block, so this Close is what flushes its
                // buffered text into the file before fs is disposed.
                sw.Close();
            }
        }

        /// <summary>
        /// Writes a C program whose main takes an image path as argv[1]; each headers entry becomes
        /// an #include in order, and those must declare OD_ram_t, OD_objs_t, OD_entry_t and the
        /// fixed-width integer types, as only stdio.h is included here.
        /// </summary>
        public void CreateDataTestC(ICANModel model, string filename, params string[] headers)
        {
            using (var fs = File.Create(filename))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);

                sw.WriteLine("#include <stdio.h>");
                foreach (var header in headers) sw.WriteLine("#include \"{0}\"", header);
                // These pointers are later aimed into the loaded image, so every value the program
                // prints is read straight from the file bytes.
                sw.WriteLine("OD_ram_t *p_ram;");
                sw.WriteLine("OD_objs_t *p_objs;");
                sw.WriteLine("OD_entry_t *p_entry;");

                sw.WriteLine("FILE* f;");
                sw.WriteLine("void* f_data;");
                sw.WriteLine("int f_size;");
                sw.WriteLine("int* f_probe;");
                sw.WriteLine("int size_all;");
                sw.WriteLine("int size_data;");
                sw.WriteLine("int crc;");
                sw.WriteLine("uint32_t ptr_od_persist_ram;");
                sw.WriteLine("uint32_t size_od_persist_ram;");
                sw.WriteLine("uint32_t ptr_od_ram;");
                sw.WriteLine("uint32_t size_od_ram;");
                sw.WriteLine("uint32_t ptr_od_entry;");
                sw.WriteLine("uint32_t size_od_entry;");
                sw.WriteLine("uint32_t ptr_od_objs;");
                sw.WriteLine("uint32_t size_od_objs;");
                sw.WriteLine();

                sw.WriteLine("void main(int argc, char** argv) {");

                sw.WriteLine("f = fopen(argv[1], \"rb\");");
                sw.WriteLine("fseek(f, 0, SEEK_END);");
                sw.WriteLine("f_size = ftell(f);");
                sw.WriteLine("fseek(f, 0, SEEK_SET);");
                sw.WriteLine("f_data = malloc(f_size);");
                sw.WriteLine("fread(f_data, 1, f_size, f);");
                sw.WriteLine("fclose(f);");

                // The image starts with eleven int-sized values read in sequence: total size, data
                // size, CRC, then a size followed by an offset for each of od_persist_ram, od_ram,
                // od_entry and od_objs.
                sw.WriteLine("f_probe = (int*)f_data;");
                sw.WriteLine("size_all = *(f_probe++);");
                sw.WriteLine("printf(\"size_all = %d\\n\", size_all);");
                sw.WriteLine("size_data = *(f_probe++);");
                sw.WriteLine("printf(\"size_data = %d\\n\", size_data);");

                sw.WriteLine("crc = *(f_probe++);");
                sw.WriteLine("printf(\"crc = %04x\\n\", crc);");
                sw.WriteLine("size_od_persist_ram = *(f_probe++);");
                sw.WriteLine("printf(\"size_od_persist_ram = %08x\\n\", size_od_persist_ram);");
                sw.WriteLine("ptr_od_persist_ram = *(f_probe++);");
                sw.WriteLine("printf(\"ptr_od_persist_ram = %08x\\n\", ptr_od_persist_ram);");
                sw.WriteLine("size_od_ram = *(f_probe++);");
                sw.WriteLine("printf(\"size_od_ram = %08x\\n\", size_od_ram);");
                sw.WriteLine("ptr_od_ram = *(f_probe++);");
                sw.WriteLine("printf(\"ptr_od_ram = %08x\\n\", ptr_od_ram);");
                sw.WriteLine("size_od_entry = *(f_probe++);");
                sw.WriteLine("printf(\"size_od_entry = %08x\\n\", size_od_entry);");
                sw.WriteLine("ptr_od_entry = *(f_probe++);");
                sw.WriteLine("printf(\"ptr_od_entry = %08x\\n\", ptr_od_entry);");
                sw.WriteLine("size_od_objs = *(f_probe++);");
                sw.WriteLine("printf(\"size_od_objs = %08x\\n\", size_od_objs);");
                sw.WriteLine("ptr_od_objs = *(f_probe++);");
                sw.WriteLine("printf(\"ptr_od_objs = %08x\\n\", ptr_od_objs);");

                // Offsets count from the file start, so ptr_od_ram = 0x40 puts p_ram at byte 64 of
                // f_data.
                sw.WriteLine("p_ram = (OD_ram_t*)(f_data + ptr_od_ram);");
                sw.WriteLine("p_objs = (OD_objs_t*)(f_data + ptr_od_objs);");
                sw.WriteLine("p_entry = (OD_entry_t*)(f_data + ptr_od_entry);");

                // Output goes to CAN_data_format.txt in the working directory, reusing f after the
                // input file was closed.
                sw.WriteLine("f = fopen(\"CAN_data_format.txt\", \"w\");");

                sw.WriteLine("fprintf(f, \"=========================================\\n\");");
                sw.WriteLine("fprintf(f, \"  OD_RAM\\n\");");
                sw.WriteLine("fprintf(f, \"=========================================\\n\");");

                for (int i = 0; i < model.Count; i++)
                {
                    var node = model[i];
                    if (node == null) continue;
                    if (node.Count == 0) continue;
                    var sub = node[0];
                    if (sub == null) continue;
                    // Same eligibility tests as the OD_ram_t loop in CreateHeaderFile; if they
                    // differ the generated C names members the header never declared.
                    if (node.ObjectType.E == Enum_CANObjectType.ARRAY && sub.AccessSDO.E != Enum_CANAccessSDO.rw) continue;
                    string varname = null;
                    string subvarname = null;
                    switch (node.ObjectType.E)
                    {
                        case Enum_CANObjectType.VAR:
                            varname = GetVariableName(node, sub);
                            // Prints the member's offset within the image (member address minus
                            // f_data) and its value; e.g. VAR 0x1017 "Producer heartbeat time",
                            // UNSIGNED16, non-hex default emits
                            // "[0x%08x]x1017_producerHeartbeatTime=%u\n".
                            sw.WriteLine("fprintf(f, \"[0x%08x]{0}={1}\\n\", (uint32_t)(&(p_ram->{0}))-(uint32_t)(f_data), p_ram->{0});", varname, GetPrintfFormat(sub));
                            break;
                        case Enum_CANObjectType.ARRAY:
                            varname = GetArrayNumName(node, sub);
                            // The count member uses sub-entry 1's format because
                            // GetArrayNumDataTypeName types that member from sub-entry 1.
                            sw.WriteLine("fprintf(f, \"[0x%08x]{0}={1}\\n\", (uint32_t)(&(p_ram->{0}))-(uint32_t)(f_data), p_ram->{0});", varname, GetPrintfFormat(node[1]));
                            varname = GetVariableName(node, sub);
                            // Positions 2..Count-1 print as indices 0..Count-3, the same Count-2
                            // length WriteVariable declares, all with sub-entry 0's format since
                            // the array is typed from it.
                            for (int j = 2; j < node.Count; j++)
                                sw.WriteLine("fprintf(f, \"[0x%08x]{0}[{2}]={1}\\n\", (uint32_t)(&(p_ram->{0}[{2}]))-(uint32_t)(f_data), p_ram->{0}[{2}]);", varname, GetPrintfFormat(sub), j - 2);
                            break;
                        case Enum_CANObjectType.RECORD:
                            varname = GetVariableName(node, sub);
                            // Walks positions 1..Count-1 as the header does, skipping null
                            // sub-entries, and prints each as record.field.
                            for (int j = 1; j < node.Count; j++)
                            {
                                var subsub = node[j];
                                if (subsub != null)
                                {
                                    subvarname = GetVariableName(node, subsub);
                                    sw.WriteLine("fprintf(f, \"[0x%08x]{0}.{1}={2}\\n\", (uint32_t)(&(p_ram->{0}.{1}))-(uint32_t)(f_data), p_ram->{0}.{1});", varname, subvarname, GetPrintfFormat(subsub));
                                }
                            }
                            break;
                    }
                }

                sw.WriteLine("fprintf(f, \"=========================================\\n\");");
                sw.WriteLine("fprintf(f, \"  OD_OBJs\\n\");");
                sw.WriteLine("fprintf(f, \"=========================================\\n\");");
                // Covers every non-null node, the same set WriteObjectTemplate declared in
                // OD_objs_t, printing each descriptor's type, offset and fields.
                for (int i = 0; i < model.Count; i++)
                {
                    var node = model[i];
                    if (node == null) continue;
                    string typeull = GetObjectTemplateTypeName(node);
                    string objtempname = GetObjectTemplateName(node);
                    // The doubled brace is string.Format escaping for a literal '{' in the printed
                    // line.
                    sw.WriteLine("fprintf(f, \"[0x%08x]{0} {1} = {{\\n\", (uint32_t)(&(p_objs->{1}))-(uint32_t)(f_data));", typeull, objtempname);
                    switch (node.ObjectType.E)
                    {
                        case Enum_CANObjectType.VAR:
                            sw.WriteLine("fprintf(f, \"\\tdataOrig = 0x%08x\\n\", p_objs->{0}.dataOrig);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tattribute = 0x%02x\\n\", p_objs->{0}.attribute);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tdataLegth = %d\\n\", p_objs->{0}.dataLength);", objtempname);
                            break;
                        case Enum_CANObjectType.ARRAY:
                            sw.WriteLine("fprintf(f, \"\\tdataOrig0 = 0x%08x\\n\", p_objs->{0}.dataOrig0);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tdataOrig = 0x%08x\\n\", p_objs->{0}.dataOrig);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tattribute0 = 0x%02x\\n\", p_objs->{0}.attribute0);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tattribute = 0x%02x\\n\", p_objs->{0}.attribute);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tdataElementLength = %d\\n\", p_objs->{0}.dataElementLength);", objtempname);
                            sw.WriteLine("fprintf(f, \"\\tdataElementSizeof = %d\\n\", p_objs->{0}.dataElementSizeof);", objtempname);
                            break;
                        case Enum_CANObjectType.RECORD:
                            // Prints elements 0..Count-2 of the descriptor array declared with
                            // length Count-1; unlike the header's RECORD loop, null sub-entries
                            // are not skipped.
                            for (int j = 1; j < node.Count; j++)
                            {
                                sw.WriteLine("fprintf(f, \"\\t[{0}] = {{\\n\");", j - 1);
                                sw.WriteLine("fprintf(f, \"\\t\\tdataOrig = 0x%08x\\n\", p_objs->{0}[{1}].dataOrig);", objtempname, j - 1);
                                sw.WriteLine("fprintf(f, \"\\t\\tsubIndex = 0x%02x\\n\", p_objs->{0}[{1}].subIndex);", objtempname, j - 1);
                                sw.WriteLine("fprintf(f, \"\\t\\tattribute = 0x%02x\\n\", p_objs->{0}[{1}].attribute);", objtempname, j - 1);
                                sw.WriteLine("fprintf(f, \"\\t\\tdataLength = %d\\n\", p_objs->{0}[{1}].dataLength);", objtempname, j - 1);
                                // This WriteLine overload gets no format arguments, so the lone
                                // brace is written as is.
                                sw.WriteLine("fprintf(f, \"\\t}\");");
                            }
                            break;
                    }
                    sw.WriteLine("fprintf(f, \"}\\n\");");
                }

                sw.WriteLine("fprintf(f, \"=========================================\\n\");");
                sw.WriteLine("fprintf(f, \"  OD_Entries\\n\");");
                sw.WriteLine("fprintf(f, \"=========================================\\n\");");
                // p_entry is indexed by model position, so a null node still takes a slot: with a
                // null at position 2, the node at position 3 reads p_entry[3].
                for (int i = 0; i < model.Count; i++)
                {
                    var node = model[i];
                    if (node == null) continue;
                    // Index is written as four lowercase hex digits, e.g. 0x1018; Name goes into
                    // the C string literal unchanged.
                    sw.WriteLine("fprintf(f, \"0x{0:x4} {1}: \");", node.Index, node.Name);
                    sw.WriteLine("fprintf(f, \"\\t0x%02x %d %d 0x%08x 0x%08x\\n\", p_entry[{0}].index, p_entry[{0}].subEntriesCount, p_entry[{0}].odObjectType, p_entry[{0}].odObject, p_entry[{0}].extension);", i);
                }
                sw.WriteLine("fprintf(f, \"End of entries : \");");
                // One more entry, at position model.Count, is printed as the list end, so the
                // image is read for Count+1 entries.
                sw.WriteLine("fprintf(f, \"\\t0x%02x %d %d 0x%08x 0x%08x\\n\", p_entry[{0}].index, p_entry[{0}].subEntriesCount, p_entry[{0}].odObjectType, p_entry[{0}].odObject, p_entry[{0}].extension);", model.Count);

                sw.WriteLine("fclose(f);");
                sw.WriteLine("free(f_data);");

                sw.WriteLine("}");
                sw.Close();
            }
        }

        /// <summary>
        /// Writes one tab per tablevel (none when zero or below), then e.g. "uint16_t
        /// x1003_errors_sub0;".
        /// </summary>
        public void WriteArrayNum(StreamWriter sw, ICANParam node, ICANSubParam sub, int tablevel = 1)
        {
            if (tablevel > 0) sw.Write(new string('\t', tablevel));
            sw.Write(GetArrayNumDataTypeName(node));
            sw.Write(" ");
            sw.Write(GetArrayNumName(node, sub));
            sw.WriteLine(";");
        }

        /// <summary>
        /// Only ARRAY nodes get a length, Count-2; e.g. 5 sub-entries give [3], while VAR and
        /// RECORD members are scalars.
        /// </summary>
        public void WriteVariable(StreamWriter sw, ICANParam node, ICANSubParam sub, int tablevel = 1)
        {
            if (tablevel > 0) sw.Write(new string('\t', tablevel));
            sw.Write(GetDataTypeName(sub));
            sw.Write(" ");
            sw.Write(GetVariableName(node, sub));
            if (node.ObjectType.E == Enum_CANObjectType.ARRAY) 
                sw.Write("[{0}]", node.Count - 2);
            sw.WriteLine(";");
        }

        /// <summary>
        /// RECORD descriptors become an array of Count-1, counting null sub-entries too; e.g.
        /// 0x1018 "Identity" with 4 sub-entries gives OD_obj_record_t o_1018_identity[3].
        /// </summary>
        public void WriteObjectTemplate(StreamWriter sw, ICANParam node, int tablevel = 1)
        {
            if (tablevel > 0) sw.Write(new string('\t', tablevel));
            sw.Write(GetObjectTemplateTypeName(node));
            sw.Write(" ");
            sw.Write(GetObjectTemplateName(node));
            if (node.ObjectType.E == Enum_CANObjectType.RECORD)
                sw.Write("[{0}]", node.Count - 1);
            sw.WriteLine(";");
        }

        /// <summary>
        /// BOOLEAN shares uint8_t with UNSIGNED8, and any data type not listed falls back to
        /// int32_t.
        /// </summary>
        public string GetDataTypeName(ICANSubParam sub)
        {
            switch (sub.DataType.E)
            {
                case Enum_CANDataType.BOOLEAN:
                case Enum_CANDataType.UNSIGNED8:
                    return "uint8_t";
                case Enum_CANDataType.UNSIGNED16:
                    return "uint16_t";
                case Enum_CANDataType.UNSIGNED32:
                    return "uint32_t";
                case Enum_CANDataType.UNSIGNED64:
                    return "uint64_t";
                case Enum_CANDataType.INTEGER16:
                    return "int16_t";
                case Enum_CANDataType.INTEGER32:
                    return "int32_t";
                case Enum_CANDataType.INTEGER64:
                    return "int64_t";
                case Enum_CANDataType.REAL32:
                    return "float";
                case Enum_CANDataType.REAL64:
                    return "double";
                default:
                    return "int32_t";
            }
        }

        /// <summary>
        /// Types the ARRAY count member: uint8_t with fewer than two sub-entries, otherwise
        /// sub-entry 1's type.
        /// </summary>
        public string GetArrayNumDataTypeName(ICANParam node)
        {
            if (node.Count < 2) return "uint8_t";
            else return GetDataTypeName(node[1]);
        }

        /// <summary>
        /// Builds "x", the index as four zero-padded lowercase hex digits, "_", then the sub name
        /// in identifier form; e.g. 0x1A with "Node ID" gives x001a_nodeID.
        /// </summary>
        public string GetVariableName(ICANParam node, ICANSubParam sub)
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("x{0:x4}_", node.Index));
            sb.Append(GetVariableGrammer(sub.Name));
            return sb.ToString();
        }

        public string GetArrayNumName(ICANParam node, ICANSubParam sub)
        {
            return GetVariableName(node, sub) + "_sub0";
        }

        public string GetObjectTemplateTypeName(ICANParam node)
        {
            switch (node.ObjectType.E)
            {
                case Enum_CANObjectType.VAR:
                    return "OD_obj_var_t";
                case Enum_CANObjectType.ARRAY:
                    return "OD_obj_array_t";
                case Enum_CANObjectType.RECORD:
                    return "OD_obj_record_t";
                default:
                    return "OD_obj_t";
            }
        }

        /// <summary>
        /// Same scheme as GetVariableName with an "o_" prefix and the node's own name, e.g. 0x1018
        /// "Identity" gives o_1018_identity.
        /// </summary>
        public string GetObjectTemplateName(ICANParam node)
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("o_{0:x4}_", node.Index));
            sb.Append(GetVariableGrammer(node.Name));
            return sb.ToString();
        }

        /// <summary>
        /// Splits on spaces only and joins the words: a word of only ASCII letters, digits and '_'
        /// gets its first letter lowered if it is the first word, raised otherwise; any other word
        /// keeps its case, has the other characters turned into '_', and is followed by '_' if
        /// words remain. E.g. "COB-ID used" gives COB_ID_Used; null text throws.
        /// </summary>
        public string GetVariableGrammer(string text)
        {
            var sb = new StringBuilder();

            string[] words = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < words.Length; j++)
            {
                string word = words[j];
                bool isfirst = j == 0;
                bool islower = true;
                bool hasbreaker = false;
                // This pass only classifies the word, stopping at the first character outside the
                // allowed set.
                foreach (var c in word)
                {
                    if (c >= 'a' && c <= 'z') { }
                    else if (c >= 'A' && c <= 'Z') { }
                    else if (c >= '0' && c <= '9') { }
                    else if (c == '_') { }
                    else hasbreaker = true;
                    if (hasbreaker) break;
                }

                // islower is cleared after every character, so only a word's first character can
                // change case; e.g. "heartbeat" as a later word becomes "Heartbeat".
                foreach (var c in word)
                {
                    if (c >= 'a' && c <= 'z')
                    {
                        if (islower && !hasbreaker && !isfirst) sb.Append(char.ToUpper(c));
                        else sb.Append(c);
                    }
                    else if (c >= 'A' && c <= 'Z')
                    {
                        if (islower && !hasbreaker && isfirst) sb.Append(char.ToLower(c));
                        else sb.Append(c);
                    }
                    else if (c >= '0' && c <= '9') { sb.Append(c); }
                    else if (c == '_') { sb.Append(c); }
                    else sb.Append('_');
                    islower = false;
                }
                // E.g. "Highest sub-index supported" gives highestsub_index_Supported: plain words
                // get no separator before them.
                if (hasbreaker && j + 1 < words.Length) sb.Append('_');
            }
            return sb.ToString();
        }

        public string GetPrintfFormat(ICANSubParam sub)
        {
            // A default value written in hex, "0x" or "0X", selects a zero-padded hex format whose
            // width is DataType.SizeOf, e.g. SizeOf 2 gives "0x%02x".
            if(!string.IsNullOrEmpty(sub.DefaultValue) && sub.DefaultValue.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                return string.Format("0x%0{0}x", sub.DataType.SizeOf);
            // Unsigned types up to 32 bits use %u, 64-bit types the ll modifier, and any unlisted
            // type falls back to %d.
            switch (sub.DataType.E)
            {
                case Enum_CANDataType.BOOLEAN:
                case Enum_CANDataType.UNSIGNED8:
                case Enum_CANDataType.UNSIGNED16:
                case Enum_CANDataType.UNSIGNED32:
                    return "%u";
                case Enum_CANDataType.UNSIGNED64:
                    return "%llu";
                case Enum_CANDataType.INTEGER16:
                case Enum_CANDataType.INTEGER32:
                    return "%d";
                case Enum_CANDataType.INTEGER64:
                    return "%lld";
                case Enum_CANDataType.REAL32:
                    return "%f";
                case Enum_CANDataType.REAL64:
                    return "%lf";
                default:
                    return "%d";
            }
        }
    }

}
