/*
 * Holds the state for reading a compiled CODESYS V3 library: the metadata file name, a word
 * dictionary, a schema dictionary, the loaded library, and a table from GUID strings to readable
 * signature names. Lookups flow from an archive key, which indexes the schema dictionary's
 * entries, to that entry's Name. The Name is then looked up as a GUID in the signature table. Both
 * lookup methods return null rather than throw when the schema dictionary, the key, the GUID or
 * its table entry is missing. Until InitializeSignature runs, the table is empty and every lookup
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draverio.Utilities;
using Draverio.Common.IO;
using Draverio.Common.MessageBoxs;
using Draverio.Common.ModNames;
using Draverio.Common.ModXs;
using Draverio.Common.ModLogs;
using Draverio.Common.Translators;
using Draverio.Common;
using Draverio.Core.CodeSys.Libraries.Editable;
using Draverio.Core.CodeSys.POUs.Functions;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.CodeSys;
using Draverio.Files.CodeSys;
using Draverio.Core.CodeSys.POUs;
using Draverio.Core.ModPours;
using Draverio.Core.ModTestAnses;
using Draverio.Core.CodeSys.POUs.Steps;
using Draverio.Core.CodeSys.Variables;
using Draverio.Core.CodeSys.POUs.Systems;
using Draverio.Core.CodeSys.POUs.Programs;
using Draverio.Core.Circuits.Routeables;
using Draverio.Core.CodeSys.POUs.Functions.FunctionBlock.Systems;
using Draverio.Common.Shows;
using Draverio.Common.ModBanClicks;

namespace Draverio.Translators.CoDeSys
{
    /// <summary>
    /// CODESYS V3编译后的库转换器
    /// </summary>
    public class CsV3CompiledLibraryTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// 以作构造
        /// </summary>
        public CsV3CompiledLibraryTranslator()
        {
        }
        /// <summary>
        /// 元数据文件名
        /// </summary>
        protected string filename;
        /// <summary>
        /// 元数据文件名
        /// </summary>
        public string Filename
        {
            get { return this.filename; }
            // The setter stores the value as given, with no check, so a null or empty name is
            // accepted here.
            set { this.filename = value; }
        }
        /// <summary>
        /// 元数据文件词典
        /// </summary>
        protected V3WordDictionary worddict;
        /// <summary>
        /// 元数据图式词典
        /// </summary>
        protected V3SchemaDictionary schemadict;
        /// <summary>
        /// 已加载的库
        /// </summary>
        protected CsEditableLibrary loadedlibrary;
        /// <summary>
        /// 已加载的库
        /// </summary>
        public CsEditableLibrary LoadedLibrary
        {
            // There is no setter, so only this class or a subclass can assign loadedlibrary.
            get { return this.loadedlibrary; }
        }
        /// <summary>
        /// 初始化的guid和signature对应字典
        /// </summary>
        protected void InitializeSignature()
        {
            // Dictionary.Add throws ArgumentException on a key already present, so this method can
            // fill the table only once per instance; a second call fails on this first line. Keys
            // are lowercase, hyphenated GUID strings compared with the default case-sensitive
            // ordinal comparer, so a GUID in uppercase or wrapped in braces will not match any
            // entry.
            guidandsignatures.Add("225bfe47-7336-4dbc-9419-4105a7c831fa", "Device");
            guidandsignatures.Add("639b491f-5557-464c-af91-1471bac9f549", "Application");
            guidandsignatures.Add("40b404f9-e5dc-42c6-907f-c89f4a517386", "PLC logic");
            guidandsignatures.Add("738bea1e-99bb-4f04-90bb-a7a567e74e3a", "Folder");
            guidandsignatures.Add("6f9dac99-8de1-4efc-8465-68ac443b7d08", "POU");
            guidandsignatures.Add("e6a830b2-1151-4cd6-a57f-050f707b24a7", "Compiled POU");
            guidandsignatures.Add("98a2708a-9b18-4f31-82ed-a1465b24fa2d", "Task");
            guidandsignatures.Add("ae1de277-a207-4a28-9efb-456c06bd52f3", "Task configuration");
            guidandsignatures.Add("adb5cb65-8e1d-4a00-b70a-375ea27582f3", "Libraries manager");
            guidandsignatures.Add("8753fe6f-4a22-4320-8103-e553c4fc8e04", "Project setting");
            guidandsignatures.Add("085afe48-c5d8-4ea5-ab0d-b35701fa6009", "Project information");
            guidandsignatures.Add("829a18f2-c514-4f6e-9634-1df173429203", "Folder environment");
            guidandsignatures.Add("d9b2b2cc-ea99-4c3b-aa42-1e5c49e65b84", "Folder guid");
            guidandsignatures.Add("32d3375e-c010-41e2-9e43-b2fbf4f2b374", "Cfc");
            guidandsignatures.Add("25e509de-33d4-4447-93f8-c9e4ea381c8b", "Ld_Fbd");
            guidandsignatures.Add("3b83b776-fb25-43b8-99f2-3c507c9143fc", "St");
            guidandsignatures.Add("74f81948-1328-492c-b6c1-a9ea72048b28", "Sfc");
            guidandsignatures.Add("d9a99d73-b633-47db-b876-a752acb25871", "Network");
            guidandsignatures.Add("9de7f100-1b87-424c-a62e-45b0cfc85ed2", "Contact");
            guidandsignatures.Add("c9b2f165-48a2-4a45-8326-3952d8a3d708", "Coil");
            guidandsignatures.Add("668066f2-6069-46b3-8962-8db8d13d7db2", "Flags");
            // This GUID and the one added further down both map to "Block", so a signature name
            // does not identify a single GUID and cannot be used to look a GUID back up.
            guidandsignatures.Add("acfc6f68-8e3a-4af5-bf81-3dd512095a46", "Block");
            guidandsignatures.Add("b1d55618-017c-4bc5-990a-55c2f27d9d3a", "Branch");
            guidandsignatures.Add("9873c309-1f09-4ebf-9078-42d8057ef11b", "FullBranch");
            guidandsignatures.Add("86ee92a2-d863-4136-be27-82b36d84211c", "Step");
            guidandsignatures.Add("a94bb75d-5fb3-40ad-9d01-41d5b980784d", "StepRelateAction");
            guidandsignatures.Add("4ecb29e8-a90a-4646-84ac-2ff54215ab29", "Transform");
            guidandsignatures.Add("f1db7f6f-4774-46a6-ad9b-a94414f875fc", "VerticalSequence");
            guidandsignatures.Add("e221b778-bb8f-44ba-8a6a-f796287d4e62", "HorizontalBranch");
            guidandsignatures.Add("21f3f16e-04fa-4637-b6b7-d84e4192e99f", "Attribute");
            guidandsignatures.Add("778c8bac-3fa0-41e1-99d3-2b628d12d3e5", "AttributeTextValue");
            guidandsignatures.Add("89e1c7bb-c9f8-4be3-b8a7-019cdbb9f7e8", "AttributeBoolValue");
            guidandsignatures.Add("4dd7572b-4b9d-4d35-963e-6a34a4aaa5c1", "AttributeTemplatedValue");
            guidandsignatures.Add("679adacf-f2a4-4167-a3f7-d21cfc5d451f", "AttributeBoxFolder");
            guidandsignatures.Add("d851789d-af2c-4990-9d48-a7bdc9181773", "AttributeBoxItem");
            guidandsignatures.Add("d51129f5-df27-4886-99d1-c564d2e2c1f6", "Input");
            guidandsignatures.Add("8d9e2b78-3efe-4fe4-8160-f3a7381ddd8f", "Output");
            guidandsignatures.Add("72f2b13f-5349-4a8a-bbe6-2bccf3f42179", "Text");
            // Second GUID mapped to "Block"; the key differs from the earlier one, so Add accepts
            // it.
            guidandsignatures.Add("f5becf35-b1f3-4274-b411-81d4b63a1516", "Block");
            guidandsignatures.Add("3487d131-7fd4-48ac-9e99-9e275c3b8ff8", "Comment");
            guidandsignatures.Add("65582d84-cf18-4ca0-be59-bf5a3d00b8f8", "OutputPoint");
            guidandsignatures.Add("c994f6e0-311a-4a1c-bc38-75fe34892406", "InputPoint");
            guidandsignatures.Add("5c3476a8-05c5-430e-861c-9cfa51d68ca8", "InputPoint2");
            guidandsignatures.Add("5ae2e111-ecff-4a21-b647-2d4da63f8db7", "Route");
            guidandsignatures.Add("cfa51168-a508-4d4f-a62d-d65bd44a895b", "LinkSource");
            guidandsignatures.Add("9e94943e-4951-4da7-a4e2-1f1bb71a6228", "LinkLibrary");
            guidandsignatures.Add("0ed44292-0b2c-49ee-b8bf-907ddca2abd0", "Label");
            guidandsignatures.Add("404fa8fc-32e0-49d9-b784-1152d85ce7b3", "Jump");
            guidandsignatures.Add("b3224749-f9d1-4135-a0db-010f406d1105", "Return");
            guidandsignatures.Add("a4751422-6e5b-4ae2-a4e0-8fff1adc15a8", "Combiner");
            guidandsignatures.Add("f7f87748-4e00-446f-a611-911d09ba7bcc", "Divider");
        }
        /// <summary>
        /// 词典里guid和signature的对应
        /// </summary>
        protected Dictionary<string, string> guidandsignatures = new Dictionary<string, string>();
        /// <summary>
        /// 词典里signature和templates的对应
        /// </summary>
        protected Dictionary<string, V3FileObjectTemplate> signatureandtemplates = new Dictionary<string, V3FileObjectTemplate>();
        /// <summary>
        /// 通过词典的archkey获取guid里的签名
        /// </summary>
        /// <param name="archkey"></param>
        /// <returns></returns>
        protected string GetArchivableKeySignature(int archkey)
        {
            // Without a schema dictionary there are no entries to index, so any key resolves to
            // null.
            if (this.schemadict == null)
            {
                return null;
            }
            // A negative key would make the indexer below throw, so it is turned into null
            // instead.
            if (archkey < 0)
            {
                return null;
            }
            // Upper bound of the valid range: with 10 entries, keys 0 to 9 are looked up and key
            // 10 returns null. Count() is the LINQ extension, so it is evaluated on every call.
            if (archkey >= this.schemadict.Entries.Count())
            {
                return null;
            }
            // The entry's Name is treated as a GUID string. The result is still null when that
            // name has no row in guidandsignatures.
            return GetGuidSignature(this.schemadict.Entries[archkey].Name);
        }
        /// <summary>
        /// 获取guid的签名
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        protected string GetGuidSignature(string guid)
        {
            // TryGetValue overwrites this with null when the key is absent, so the initial value
            // only matters for the early return.
            string signature = null;
            // Dictionary.TryGetValue throws ArgumentNullException on a null key, so a null GUID is
            // answered with null before the lookup.
            if (guid == null)
            {
                return null;
            }
            // The boolean result is ignored, because a miss already leaves signature as null.
            guidandsignatures.TryGetValue(guid, out signature);
            // Null means either an unknown GUID or a table that has not been filled by
            // InitializeSignature; callers cannot tell these apart.
            return signature;
        }
    }
}
