/*
 * Reads a .project archive into the application's project model and keeps raw records as templates
 * so ladder and FBD programs can be written back into the same record format. Translate decrypts
 * the archive and checks for a zip header. It saves the bytes next to the project as a raw zip,
 * unpacks it, and loads the shared string and schema tables. It then turns each .object/.meta pair
 * into directory handles, POUs, applications, tasks and other nodes. While reading,
 * RegisterTemplate keeps the first record seen for each signature; the BuildBack methods later
 * clone those templates and refill their children from the in-memory model. Changes to the shared
 * project and main window go through App.MW.DispatcherInvoke.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Core;
using Draverio.Core.CodeSys;
using Draverio.Core.CodeSys.Directories;
using Draverio.Core.CodeSys.Libraries.Compiled;
using Draverio.Core.CodeSys.Tasks;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Draverio.Common.Files;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
// The .project archive is read with the same readers as this program's own SR3 archive (017).
using V3ProjectDecryptor = Draverio.Files.SR3.SR3ProjectDecryptor;
using V3FileObject = Draverio.Files.SR3.SR3FileObject;
using V3WordDictionary = Draverio.Files.SR3.SR3WordDictionary;
using V3SchemaDictionary = Draverio.Files.SR3.SR3SchemaDictionary;
using V3SchemaTableEntry = Draverio.Files.SR3.SR3SchemaTableEntry;
using V3SchemaItem = Draverio.Files.SR3.SR3SchemaItem;

namespace Draverio.Translators.CoDeSys
{
    /// <summary>
    /// Per-run state lives in fields: the GUID table, the templates, the branch maps and the two
    /// dictionaries loaded by Translate. The read path and the write-back path share them, so
    /// TranlateBack and the BuildBack methods depend on an earlier Translate on the same instance
    /// having filled the templates and the schema table.
    /// </summary>
    public class CsV3FinalTranslator : Common.Translators.IOtherCorpoTranslator
    {
        #region GUID signatures

        /// <summary>
        /// [GUID sigatures, Signatures]
        /// </summary>
        protected Dictionary<string, string> guidandsignatures = new Dictionary<string, string>();

        /// <summary>
        /// [Signatures, FileObjects]
        /// </summary>
        protected Dictionary<string, V3FileObjectTemplate> signatureandtemplates = new Dictionary<string, V3FileObjectTemplate>();

        #endregion

        /// <summary>
        /// Maps a branch VarId to the From sequence built for it while one LD/FBD POU is read.
        /// Translate replaces the dictionary before each such POU, so an id only resolves within
        /// the POU that defined it.
        /// </summary>
        protected Dictionary<int, PouSequ> identifiedbranchs;

        /// <summary>
        /// The write-back counterpart of identifiedbranchs: each From sequence that holds a PouFrom
        /// gets the VarId it was written with. A PouTo can then find the id of its source sequence.
        /// </summary>
        protected Dictionary<PouSequ, int> branchidentifies;

        /// <summary>
        /// String table loaded from the shared string-table file. It is passed to the schema
        /// dictionary and to every V3FileObject.Load call.
        /// </summary>
        protected V3WordDictionary worddict;

        /// <summary>
        /// Schema table loaded in Translate. A record's ArchivableKey selects an entry whose Name
        /// is a type GUID, which the GUID table turns into a signature; TranlateBack may also add
        /// entries to it.
        /// </summary>
        protected V3SchemaDictionary schemadict;

        protected int maxid;

        /// <summary>
        /// The last VarId handed out while writing branches back. Each new From sequence takes the
        /// pre-incremented value, so with maxvarid at 0 the first branch written gets 1.
        /// </summary>
        protected int maxvarid;

        #region Structors


        #endregion

        #region Translating

        /// <summary>
        /// Translateing
        /// </summary>
        /// <param name="project"></param>
        /// <param name="prog"></param>
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            // Refills the GUID table before any signature lookup below. The template table is left
            // as it is.
            InitializeSignature();

            prog.SetValue(0);

            #region Local Variables

            String _filename = project.Filename;
            // The raw export path is the project path with "_rawdata.zip" appended; for example,
            // "plant.project" gives "plant.project_rawdata.zip".
            String _rawfilename = String.Format("{0}_rawdata.zip", _filename);

            //find a new name
            int _ticket = 0;

            // Existing archives are never overwritten. The loop tries "_rawdata(0).zip",
            // "_rawdata(1).zip" and so on; if the plain name and "(0)" both exist, the export goes
            // to "(1)".
            while (File.Exists(_rawfilename))
            {
                _rawfilename = String.Format("{0}_rawdata({1}).zip", _filename, _ticket++);
            }

            //open project file
            V3ProjectDecryptor _decryptor = new V3ProjectDecryptor();
            // A null stream ends the translation with the progress still at 0. This method shows
            // no message in that case.
            Stream _stream = _decryptor.DecryptFile(_filename);

            if (_stream == null)
            {
                //failed
                return;
            }

            #endregion

            prog.SetValue(10);

            #region Check and export Stream to zip file

            FileStream _exportfs = null;

            try
            {
                //read to memory
                byte[] _contents = new byte[_stream.Length];
                // The whole decrypted stream is loaded into one array. Its first two bytes can
                // then be checked, and the same bytes are written to the export file.
                _stream.Read(_contents, 0, _contents.Length);

                // A zip archive begins with the bytes 'P' and 'K'; anything else means decryption
                // did not yield a zip. The loop repeats while that holds, so each wrong password
                // leads to one more DecryptFile attempt on the same file.
                while (!(_contents.Length >= 2 && _contents[0] == 'P' && _contents[1] == 'K')) //Zip head tick, PK
                {
                    // If the decryptor reports that a password was needed, a non-zip result is
                    // treated as a wrong password: the message is shown and decryption runs again.
                    // Without that flag the content is reported as an invalid file and the method
                    // returns.
                    if (_decryptor.PasswordNeeded)
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            App.MW.ShowUnder(Resources.Message_WrongPassword, Enum_MessageBoxIcon.Error);
                        });

                        // As on the first attempt, a null stream from this retry ends the
                        // translation.
                        _stream = _decryptor.DecryptFile(_filename);

                        if (_stream == null)
                        {
                            //failed
                            return;
                        }

                        //read to memory
                        _contents = new byte[_stream.Length];
                        _stream.Read(_contents, 0, _contents.Length);
                    }
                    else
                    {
                        App.MW.DispatcherInvoke(() =>
                        {
                            App.MW.ShowUnder(Resources.Message_InvalidFile, Enum_MessageBoxIcon.Error);
                        });

                        // Returning here still runs the finally block, which closes the decrypted
                        // stream.
                        return;
                    }
                }

                // Only bytes that passed the header check reach the export file.
                _exportfs = File.Create(_rawfilename);
                _exportfs.Write(_contents, 0, _contents.Length);
            }
            catch (Exception _exce)
            {
                // An exception here is only shown to the user. The method then goes on to
                // unarchive the path held in _rawfilename.
                App.MW.DispatcherInvoke(() =>
                {
                    App.MW.ShowUnder(_exce.Message, Enum_MessageBoxIcon.Error);
                });
            }
            finally
            {
                if (_stream != null)
                {
                    _stream.Close();
                }

                if (_exportfs != null)
                {
                    _exportfs.Close();
                }
            }
             
            #endregion

            prog.SetValue(20);

            #region Explore files

            // FileHelper.UnarchiveLocal unpacks the raw zip and returns the folder scanned below.
            // If that folder does not exist, no records are read, and only the rebuild and the UI
            // refresh run.
            String _exportpath = FileHelper.UnarchiveLocal(_rawfilename);

            prog.SetValue(40);

            CodeSysProject cspro = new CodeSysProject();
            List<String> objfiles = new List<String>();

            // Both names start as suffixes. The scan below replaces each one with the full path of
            // a file that ends with it; if no file matches, the bare suffix is passed on to the
            // dictionary constructors.
            String _dictid = "__shared_data_storage_string_table__.auxiliary";
            String _schemaid = "__shared_data_storage_schema_table__.auxiliary";

            #region Explore files

            // The CodeSysProject is assigned to the project on the dispatcher thread before the
            // scan starts. cspro is filled afterward from this worker code.
            App.MW.DispatcherInvoke(new Action(() => { ((Project)project).CodeSys = cspro; }));

            if(Directory.Exists(_exportpath))
            {
                // Only the top level of the unpacked folder is listed. The three checks are
                // independent and case-insensitive, so "A.OBJECT" still counts as an object file.
                foreach (String _file in Directory.GetFiles(_exportpath))
                {
                    if(_file.EndsWith(".object", StringComparison.CurrentCultureIgnoreCase))
                    {
                        objfiles.Add(_file);
                    }

                    if (_file.EndsWith(_dictid, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _dictid = _file;
                    }

                    if (_file.EndsWith(_schemaid, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _schemaid = _file;
                    }
                }

                // Word-table loading moves the progress bar from 40 toward 50; for example, a
                // reported fraction of 0.5 shows 45. The schema table is built next with this word
                // dictionary and continues from 50.
                this.worddict = new V3WordDictionary(_dictid, (_perc) =>
                {
                    prog.SetValue(40 + 10 * _perc);
                });

                this.schemadict = new V3SchemaDictionary(_schemaid, worddict, (_perc) =>
                {
                    prog.SetValue(50 + 10 * _perc);
                });

                {
                    //test
                    String _testoutput = _schemaid + ".xml";

                    XDocument _doc = new XDocument();
                    XElement _root = new XElement("Root");

                    foreach (V3SchemaTableEntry _entry in this.schemadict.Entries.Values)
                    {
                        XElement _schement = _root.AddC("SchemaTableEntry");
                        _schement.SetI("Id", _entry.Identify);
                        _schement.SetV("Name", _entry.Name);

                        foreach (V3SchemaItem _item in _entry.Items)
                        {
                            XElement _itemnode = _schement.AddC(_item.Name);
                            _itemnode.SetV("ObjectFormat", _item.Format.ToString());
                            _itemnode.SetV("TypeGuid", _item.TypeGuid);
                        }
                    }

                    _doc.Add(_root);
                    _doc.Save(_testoutput);
                }

                // Counts processed object/meta pairs and drives the 60 to 100 part of the progress
                // bar. It is incremented in the finally block, so a pair that fails still counts.
                int objdone = 0;

                // An object file without a matching .meta file is skipped entirely and does not
                // advance objdone.
                foreach (String _filepath in objfiles)
                {
                    #region Load .object and .meta file

                    // The ".object" suffix is cut by length. For example, "C:\out\abc.object"
                    // gives "C:\out\abc" and the metadata path "C:\out\abc.meta".
                    String _objpath = _filepath.SafeSub(0, _filepath.Length - (".object").Length);
                    String _metapath = _objpath + ".meta";

                    if (File.Exists(_metapath))
                    {
                        FileStream _objfs = null;
                        FileStream _metafs = null;
                        V3FileObject _objfix = null;
                        V3FileObject _metafix = null;

                        Draverio.Core.CodeSys.Pou _pou = null;
                        Lad _lad = null;

                        try
                        {
                            _objfs = File.OpenRead(_filepath);
                            _metafs = File.OpenRead(_metapath);

                            BinaryReader _objbr = new BinaryReader(_objfs);
                            BinaryReader _metabr = new BinaryReader(_metafs);

                            try
                            {
                                // Both readers start at byte 20, so the bytes before that are not
                                // passed to Load.
                                _objbr.BaseStream.Position = 20;
                                _metabr.BaseStream.Position = 20;

                                // Within one pair, the .object file covers the first half of its
                                // progress share and the .meta file the second. With 4 pairs,
                                // objdone 1 and a fraction of 0.5 here, the value is 60 + 40 ×
                                // 1.25 / 4 = 72.5.
                                _objfix = V3FileObject.Load(_objbr, null, null, String.Empty, this.worddict, this.schemadict, (_perc) =>
                                {
                                    //preparing
                                    prog.SetValue(60 + 40 * (objdone + _perc * 0.5) / objfiles.Count);
                                });

                                _metafix = V3FileObject.Load(_metabr, null, null, String.Empty, this.worddict, this.schemadict, (_perc) =>
                                {
                                    //loading
                                    prog.SetValue(60 + 40 * (objdone + 0.5 + _perc * 0.5) / objfiles.Count);
                                });
                            }
                            catch (Exception _exce)
                            {
                                // If the .object load throws, both records stay null and nothing
                                // is built. If only the .meta load throws, _objfix is set but has
                                // no type signature, so the switch below matches nothing.
                                App.MW.DispatcherInvoke(() =>
                                {
                                    App.MW.ShowUnder(_exce.Message, Enum_MessageBoxIcon.Error);
                                });
                            }

                            #region Load

                            String sguid = null;
                            String sparentguid = null;
                            String sname = null;
                            String stypeguid = null;
                            String stypepostguid = null;
                            List<String> stypepreguids = new List<String>();

                            if (_metafix != null)
                            {
                                V3FileObject _guidfix = null;
                                V3FileObject _parentguidfix = null;
                                V3FileObject _namefix = null;
                                V3FileObject _typeguidfix = null;
                                V3FileObject _typeprefix = null;
                                V3FileObject _propertiesfix = null;

                                // Each metadata child is picked by name. If a name repeats, the
                                // last child with that name is used.
                                foreach (V3FileObject _item in _metafix.Items)
                                {
                                    switch (_item.Name)
                                    {
                                        case "Guid":
                                            _guidfix = _item;
                                            break;
                                        case "ParentGuid":
                                            _parentguidfix = _item;
                                            break;
                                        case "Name":
                                            _namefix = _item;
                                            break;
                                        case "TypeGuid":
                                            _typeguidfix = _item;
                                            break;
                                        case "EmbeddedTypeGuids":
                                            _typeprefix = _item;
                                            break;
                                        case "Properties":
                                            _propertiesfix = _item;
                                            break;
                                    }
                                }

                                sguid = _guidfix?.GetString();
                                sparentguid = _parentguidfix?.GetString();
                                sname = _namefix?.GetString();
                                // The type GUID becomes a signature such as "POU" or "Folder". A
                                // GUID not in the table gives null, and the switch on stypeguid
                                // then matches no case.
                                stypeguid = GetGuidSignature(_typeguidfix?.GetString());

                                if (_typeprefix != null)
                                {
                                    foreach (V3FileObject _item1 in _typeprefix.Items)
                                    {
                                        // An unknown embedded GUID adds a null entry. These
                                        // entries are skipped when the POU style is chosen below.
                                        stypepreguids.Add(GetGuidSignature(_item1.GetString()));
                                    }
                                }

                                if (_propertiesfix != null)
                                {
                                    foreach (V3FileObject _pref in _propertiesfix.Items)
                                    {
                                        // Properties holds pairs whose first child is a GUID tag
                                        // and whose second child is a value. Only the pair tagged
                                        // "Folder environment" is opened, and inside its
                                        // ParentObjects only pairs tagged "Folder guid" are read.
                                        // The last such value becomes the face parent GUID.
                                        if (_pref.Items.Count() >= 2 && GetGuidSignature(_pref.Items[0].GetString()) == "Folder environment")
                                        {
                                            foreach (V3FileObject _item1 in _pref.Items[1].Items)
                                            {
                                                if (_item1.Name.Equals("ParentObjects"))
                                                {
                                                    foreach (V3FileObject _item2 in _item1.Items)
                                                    {
                                                        if (_item2.Items.Count() >= 2 && GetGuidSignature(_item2.Items[0].GetString()) == "Folder guid")
                                                        {
                                                            stypepostguid = _item2.Items[1].GetString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion

                            if (_objfix != null)
                            {
                                CsDirectoryHandle _handle = new CsDirectoryHandle();

                                // new Guid throws FormatException on a malformed string. The outer
                                // catch then shows the message, and this handle is never added.
                                if (!String.IsNullOrEmpty(sguid))
                                    _handle.Guid = new Guid(sguid);

                                if (!String.IsNullOrEmpty(sparentguid))
                                    _handle.LogicParentGuid = new Guid(sparentguid);

                                if (!String.IsNullOrEmpty(stypepostguid))
                                    _handle.FaceParentGuid = new Guid(stypepostguid);

                                // A handle is listed only when the object has its own GUID. Data
                                // is still set below on a handle that was not listed.
                                if (!String.IsNullOrEmpty(sguid))
                                    cspro.Directories.Add(_handle);

                                // The signature picks the kind of node. Signatures in the table
                                // with no case here, such as "Compiled POU", leave the handle with
                                // no Data.
                                switch (stypeguid)
                                {
                                    case "POU":
                                        {
                                            String sprestyle = null;
                                            String sstyle = null;

                                            // The last non-empty embedded signature wins; for
                                            // example, [null, "St"] gives "St".
                                            foreach (String _item in stypepreguids)
                                            {
                                                if (!String.IsNullOrEmpty(_item))
                                                {
                                                    sprestyle = _item;
                                                }
                                            }

                                            if (!String.IsNullOrEmpty(sprestyle))
                                            {
                                                sstyle = sprestyle;

                                                // "Ld_Fbd" covers both ladder and FBD bodies, so the
                                                // actual style is read from
                                                // Implementation/DefaultViewMode in the object
                                                // record. If any step of that path is missing,
                                                // sstyle becomes null and no POU is built.
                                                if (sstyle.Equals("Ld_Fbd"))
                                                {
                                                    sstyle = _objfix.Items.FirstOrDefault(_item => _item.Name.Equals("Implementation"))?.Items?.FirstOrDefault(_item => _item.Name.Equals("DefaultViewMode"))?.GetString();
                                                }
                                            }

                                            switch (sstyle)
                                            {
                                                case "Ld":
                                                case "Fbd":
                                                    {
                                                        // A fresh branch map for each LD/FBD POU stops a
                                                        // VarId from one POU from resolving to a sequence of
                                                        // another.
                                                        identifiedbranchs = new Dictionary<int, PouSequ>();

                                                        _lad = new Lad((Project)project, false);
                                                        _pou = new Pou(_lad, null, Enum_Pou.Program,
                                                            ((sstyle.Equals("Ld")) ? Enum_PouProgStyle.LD : Enum_PouProgStyle.FBD));
                                                        _pou.Name = sname;

                                                        // Networks are built first, then the interface text.
                                                        // The build runs here on the worker, before the POU
                                                        // is attached to anything through the dispatcher.
                                                        BuildLdFbdFromRoot(_pou, _objfix, sstyle);

                                                        // A POU named exactly "PLC_PRG" replaces the body of
                                                        // the project's main ladder instead of becoming a
                                                        // new ladder, and it is not added to cspro.Pous. Any
                                                        // other name becomes a new ladder that takes the
                                                        // POU's name and is added to both the project and
                                                        // cspro.Pous.
                                                        if (_pou.Name?.Equals("PLC_PRG") ?? false)
                                                        {
                                                            App.MW.DispatcherInvoke(() =>
                                                            {
                                                                // Origin and the main ladder's Pou are both set
                                                                // inside the dispatcher call, after the body has
                                                                // been built.
                                                                _pou.Origin = project.Main;

                                                                ((Lad)project.Main).Pou = _pou;
                                                            });
                                                        }
                                                        else if(_lad != null && _pou != null)
                                                        {
                                                            App.MW.DispatcherInvoke(() =>
                                                            {
                                                                _lad.Pou = _pou;
                                                                _lad.Name = _pou.Name;
                                                                project.AddLad(_lad);
                                                                cspro.Pous.Add(_pou);
                                                            });
                                                        }
                                                    }
                                                    break;
                                                case "St":
                                                    {
                                                        _lad = new Lad((Project)project, false);
                                                        _pou = new Pou(_lad, null, Enum_Pou.Program, Enum_PouProgStyle.ST);
                                                        _pou.Name = sname;

                                                        // An ST POU gets its body text and declaration text
                                                        // from BuildStFromRoot; no networks are built for
                                                        // it.
                                                        BuildStFromRoot(_pou, _objfix);

                                                        if (_pou.Name?.Equals("PLC_PRG") ?? false)
                                                        {
                                                            App.MW.DispatcherInvoke(() =>
                                                            {
                                                                _pou.Origin = project.Main;

                                                                ((Lad)project.Main).Pou = _pou;
                                                            });
                                                        }
                                                        else if (_lad != null && _pou != null)
                                                        {
                                                            App.MW.DispatcherInvoke(() =>
                                                            {
                                                                _lad.Pou = _pou;
                                                                _lad.Name = _pou.Name;
                                                                project.AddLad(_lad);
                                                                cspro.Pous.Add(_pou);
                                                            });
                                                        }
                                                    }
                                                    break;
                                                // SFC and CFC bodies are recognised but not built,
                                                // so _pou stays null and the handle gets null Data.
                                                case "Sfc":
                                                    break;
                                                case "Cfc":
                                                    break;
                                                default:
                                                    break;
                                            }

                                            // For a POU object this is null whenever no body was
                                            // built, including an unknown or missing style.
                                            _handle.Data = _pou;
                                        }
                                        break;

                                    case "Device":
                                        {
                                            // Device, PLC logic, task configuration, library
                                            // manager, project setting and project information
                                            // nodes are created empty. Only their handle carries
                                            // the GUIDs from the metadata.
                                            CsDevice _device = new CsDevice();

                                            _handle.Data = _device;
                                        }
                                        break;

                                    case "PLC logic":
                                        {
                                            CsPlcLogic _plclog = new CsPlcLogic();

                                            _handle.Data = _plclog;
                                        }
                                        break;

                                    case "Application":
                                        {
                                            // Applications, folders and tasks take the metadata
                                            // name, but only applications are also added to
                                            // cspro.Applications.
                                            CsApplication _app = new CsApplication();
                                            _handle.Data = _app;

                                            _app.Name = sname;
                                            cspro.Applications.Add(_app);
                                        }
                                        break;

                                    case "Folder":
                                        {
                                            CsFolder _folder = new CsFolder();
                                            _handle.Data = _folder;

                                            _folder.Name = sname;
                                        }
                                        break;

                                    case "Task":
                                        {
                                            CsTask _task = new CsTask();
                                            _handle.Data = _task;

                                            _task.Name = sname;
                                        }
                                        break;

                                    case "Task configuration":
                                        {
                                            CsTaskConfiguration _taskconf = new CsTaskConfiguration();
                                            _handle.Data = _taskconf;
                                        }
                                        break;

                                    case "Libraries manager":
                                        {
                                            CsLibraryManager _libmgr = new CsLibraryManager();
                                            _handle.Data = _libmgr;
                                        }
                                        break;

                                    case "Project setting":
                                        {
                                            CsProjectSetting _prjset = new CsProjectSetting();
                                            _handle.Data = _prjset;
                                        }
                                        break;

                                    case "Project information":
                                        {
                                            CsProjectInfo _prjinfo = new CsProjectInfo();
                                            _handle.Data = _prjinfo;
                                        }
                                        break;
                                }
                            }
                        }
                        catch (Exception _exce)
                        {
                            // Any exception in this pair, including a malformed GUID, is shown to
                            // the user, and the loop continues with the next object file.
                            App.MW.DispatcherInvoke(() =>
                            {
                                App.MW.ShowUnder(_exce.Message, Enum_MessageBoxIcon.Error);
                            });
                        }
                        finally
                        {
                            if (_objfs != null)
                            {
                                _objfs.Close();
                            }

                            if (_metafs != null)
                            {
                                _metafs.Close();
                            }

                            // Counted in finally, so the progress bar moves on even for a pair
                            // that failed.
                            ++objdone;
                        }
                    }

                    #endregion
                }
            }

            #region Rebuild

            // Runs once, after every pair has been read, so the directory handles from all files
            // are present when it is called. Names are applied after that.
            cspro.RebuildDirectories();

            cspro.NameApply();

            #endregion

            // The tree and dock refresh first; then the main item is removed from the tab control
            // and added again. All of this runs on the dispatcher thread.
            App.MW.DispatcherInvoke(() =>
            {
                App.MW.UpdateCodeSysTree();

                App.MW.UpdateDock();

                App.MW.MainTab.Item_Remove(project.Main);
                App.MW.MainTab.Item_Add(project.Main);
            });

            #endregion

            #endregion

            // Reached only when the archive was decrypted to something that starts with a zip
            // header, or when an export exception was shown.
            prog.SetValue(100);
        }

        /// <summary>
        /// Translate exported .object files back to project
        /// </summary>
        /// <param name="project"></param>
        /// <param name="prog"></param>
        public void TranlateBack(IProject project, IProjectWritableProgress prog)
        {
            // The GUID table is refilled here. The templates and schemadict, however, come from an
            // earlier Translate on this same instance.
            InitializeSignature();

            // Each template's schema entry is matched against the current schema table. If a
            // similar entry exists, its Identify is reused; otherwise the cloned entry is added as
            // a new one. The template record's ArchivableKey is then set to that Identify.
            foreach(var _pair in signatureandtemplates)
            {
                String _signature = _pair.Key;
                V3FileObjectTemplate _template = _pair.Value;

                V3SchemaTableEntry _schemaentry = _template.SchemaEntry;
                V3SchemaTableEntry _familiar = schemadict.GetFimiliar(_schemaentry);

                if(_familiar != null)
                {
                    _schemaentry.Identify = _familiar.Identify;
                }
                else
                {
                    schemadict.Add(_schemaentry);
                }

                _template.Instance.ArchivableKey = _schemaentry.Identify;
            }
        }

        /// <summary>
        /// Clear before Add lets this run again on the same instance without a duplicate-key
        /// exception.
        /// </summary>
        protected void InitializeSignature()
        {
            // The keys are type GUIDs as stored in the files, and the values are the signatures
            // used in the switches and template names. Two different GUIDs both map to "Block".
            // The table is cleared first, so it can be filled again on the same instance.
            guidandsignatures.Clear();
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

            // These two tags only mark pairs inside the metadata Properties. Translate reads them
            // when it looks for the face parent folder GUID.
            guidandsignatures.Add("829a18f2-c514-4f6e-9634-1df173429203", "Folder environment");
            guidandsignatures.Add("d9b2b2cc-ea99-4c3b-aa42-1e5c49e65b84", "Folder guid");

            guidandsignatures.Add("32d3375e-c010-41e2-9e43-b2fbf4f2b374", "Cfc");
            // "Ld_Fbd" is not a final style: Translate replaces it with the DefaultViewMode string
            // of the object record.
            guidandsignatures.Add("25e509de-33d4-4447-93f8-c9e4ea381c8b", "Ld_Fbd");
            guidandsignatures.Add("3b83b776-fb25-43b8-99f2-3c507c9143fc", "St");

            guidandsignatures.Add("74f81948-1328-492c-b6c1-a9ea72048b28", "Sfc");

            guidandsignatures.Add("d9a99d73-b633-47db-b876-a752acb25871", "Network");
            guidandsignatures.Add("9de7f100-1b87-424c-a62e-45b0cfc85ed2", "Contact");
            guidandsignatures.Add("c9b2f165-48a2-4a45-8326-3952d8a3d708", "Coil");
            guidandsignatures.Add("668066f2-6069-46b3-8962-8db8d13d7db2", "Flags");
            guidandsignatures.Add("acfc6f68-8e3a-4af5-bf81-3dd512095a46", "Block");
            guidandsignatures.Add("b1d55618-017c-4bc5-990a-55c2f27d9d3a", "Branch");
            guidandsignatures.Add("9873c309-1f09-4ebf-9078-42d8057ef11b", "FullBranch");

            // The step, action, transition and sequence signatures are in the table, but no switch
            // in this class matches them.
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
        /// Turns a record's ArchivableKey into a signature in two steps: the schema entry at that
        /// key has a type GUID as its Name, and the GUID table maps that GUID to a signature. A
        /// missing schema table, or a key below 0 or at or beyond the entry count, gives null.
        /// </summary>
        protected String GetArchivableKeySignature(int archkey)
        {
            //signature dictionary
            if (schemadict == null)
            {
                return null;
            }

            if (archkey < 0)
            {
                return null;
            }

            if (archkey >= schemadict.Entries.Count())
            {
                return null;
            }

            return GetGuidSignature(schemadict.Entries[archkey].Name);
        }

        /// <summary>
        /// Both a null input and an unknown GUID give null. Callers can therefore compare the
        /// result with a signature string directly.
        /// </summary>
        protected String GetGuidSignature(String guid)
        {
            String _sig = null;

            if (guid == null)
            {
                return null;
            }

            guidandsignatures.TryGetValue(guid, out _sig);

            return _sig;
        }

        /// <summary>
        /// Only the first record for a signature becomes its template; later ones are ignored. The
        /// template keeps a copy of the record made with no parent, plus a clone of the record's
        /// schema entry, which TranlateBack later assigns an Identify in the current table.
        /// </summary>
        protected void RegisterTemplate(String signature, V3FileObject file)
        {
            if(!signatureandtemplates.ContainsKey(signature))
            {
                V3SchemaTableEntry _schemaentry = schemadict.Entries[file.ArchivableKey].Clone();
                
                V3FileObjectTemplate _template = new V3FileObjectTemplate();
                _template.Instance = file.Clone(null);
                _template.SchemaEntry = _schemaentry;

                signatureandtemplates.Add(signature, _template);
            }
        }

        #region LD FBD

        /// <summary>
        /// Implementation and Interface are both optional, and the last child with each name is
        /// used. Networks are built first, then the declarations are read into pou.VariableCode.
        /// </summary>
        protected void BuildLdFbdFromRoot(Pou pou, V3FileObject file, String progstyle)
        {
            V3FileObject _netfix = null;
            V3FileObject _interfacefix = null;

            foreach (V3FileObject _item in file.Items)
            {
                switch (_item.Name)
                {
                    case "Implementation":
                        _netfix = _item;
                        break;
                    case "Interface":
                        _interfacefix = _item;
                        break;
                }
            }

            if (_netfix != null)
            {
                BuildLdFbd(pou, _netfix, progstyle);
            }

            if (_interfacefix != null)
            {
                BuildVariableCode(pou, _interfacefix);
            }
        }

        /// <summary>
        /// Each child of NetworkList becomes one PouNet. The net takes pou.Count, as read before it
        /// is added, as its ID. It is filled from its record, ManageFromToLevel runs once its items
        /// exist, and the net is then appended to pou.Children.
        /// </summary>
        protected void BuildLdFbd(Pou pou, V3FileObject file, string progstyle)
        {
            V3FileObject _netlistfix = null;

            foreach(V3FileObject _item in file.Items)
            {
                if(_item.Name == "NetworkList")
                {
                    _netlistfix = _item;
                }
            }

            if(_netlistfix != null)
            {
                foreach (V3FileObject _item in _netlistfix.Items)
                {
                    var _pouNet = new Draverio.Core.CodeSys.PouNet(pou.Origin.CreateMapNet(), pou);
                    _pouNet.ID = pou.Count;
                    BuildLdFbd(_pouNet, _item, progstyle);
                    _pouNet.ManageFromToLevel();
                    pou.Children.Add(_pouNet);
                }
            }
        }

        /// <summary>
        /// The first network record seen is kept as the "Network" template for writing back. The
        /// net's objects are cleared only when the record has a NetworkItems child; each item's
        /// result, null included, is then added in record order.
        /// </summary>
        protected void BuildLdFbd(Draverio.Core.CodeSys.PouNet net, V3FileObject file, string progstyle)
        {
            V3FileObject _itemsfix = null;

            RegisterTemplate("Network", file);

            foreach(V3FileObject _item in file.Items)
            {
                if(_item.Name == "NetworkItems")
                {
                    _itemsfix = _item;
                }
            }

            if(_itemsfix != null)
            {
                net.Objs.Clear();

                foreach (var _item in _itemsfix.Items)
                {
                    net.Objs.Add(BuildLdFbd(_item, null, net, progstyle, false));
                }
            }
        }

        /// <summary>
        /// Builds one in-memory object from one record, choosing by the signature of the record's
        /// ArchivableKey, and registers every record that has a signature as a template first.
        /// parent is the object that will own the result. isinput decides whether a coil record
        /// acts as a contact or an output. A null file gives null.
        /// </summary>
        protected PouObj BuildLdFbd(V3FileObject file, PouObj parent, Draverio.Core.CodeSys.PouNet network, string progstyle, bool isinput)
        {
            if(file == null)
            {
                return null;
            }

            String _signature = GetArchivableKeySignature(file.ArchivableKey);

            if (!String.IsNullOrEmpty(_signature))
            {
                RegisterTemplate(_signature, file);
            }

            switch (_signature)
            {
                case "Contact":
                    // A contact gets no node of its own: its Operand child is built in its place
                    // with isinput set. The result therefore depends on that child's own
                    // signature; for example, a Coil record gives a contact unit or an input
                    // argument.
                    return BuildLdFbd(file.Items.FirstOrDefault(_item => _item.Name.Equals("Operand")), parent, network, progstyle, isinput: true);

                case "Coil":
                    {
                        V3FileObject _operandfix = null;
                        V3FileObject _flagsfix = null;
                        // The conversion stays None when there is no Flags record. Otherwise the
                        // numeric Flags value is cast straight to the conversion enum.
                        Enum_V3LdConversion _conv = Enum_V3LdConversion.None;

                        foreach(V3FileObject _item in file.Items)
                        {
                            switch(_item.Name)
                            {
                                case "Operand":
                                    _operandfix = _item;
                                    break;
                                case "Flags":
                                    _flagsfix = _item;
                                    break;
                            }
                        }

                        if(_flagsfix != null)
                        {
                            RegisterTemplate("Flags", _flagsfix);

                            foreach(V3FileObject _item in _flagsfix.Items)
                            {
                                if(_item.Name == "Flags")
                                {
                                    _conv = (Enum_V3LdConversion)_item.GetInt();
                                }
                            }
                        }

                        // Inside a block, the coil becomes one of the block's arguments, and
                        // isinput picks the side. For example, a Rising operand under a block
                        // input becomes an input argument with Conv P.
                        if (parent is PouUnit)
                        {
                            var _pouarg = new PouArg();
                            _pouarg.Parent = parent;
                            _pouarg.Network = network;
                            _pouarg.IsInput = isinput;
                            _pouarg.IsOutput = !isinput;

                            _pouarg.Text = _operandfix?.GetString();

                            switch (_conv)
                            {
                                case Enum_V3LdConversion.Inv:
                                    _pouarg.Conv = Enum_PouArgConv.I;
                                    break;
                                case Enum_V3LdConversion.Rising:
                                    _pouarg.Conv = Enum_PouArgConv.P;
                                    break;
                                case Enum_V3LdConversion.Falling:
                                    _pouarg.Conv = Enum_PouArgConv.N;
                                    break;
                                case Enum_V3LdConversion.Set:
                                    _pouarg.Conv = Enum_PouArgConv.S;
                                    break;
                                case Enum_V3LdConversion.Reset:
                                    _pouarg.Conv = Enum_PouArgConv.R;
                                    break;
                            }

                            return _pouarg;
                        }
                        else
                        {
                            if(isinput)
                            {
                                var _pou = new PouUnit();
                                _pou.Parent = parent;
                                _pou.Network = network;

                                // A stand-alone input is stored as a Contact unit with one input
                                // argument. Only Inv, Rising and Falling carry over; Set and Reset
                                // on an input are dropped.
                                _pou.LDBaseLogic.E = Enum_LDBaseLogic.Contact;
                                _pou.FillInput(1);
                                (_pou[0] as PouArg).Text = _operandfix?.GetString();

                                switch (_conv)
                                {
                                    case Enum_V3LdConversion.Inv:
                                        _pou.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.I;
                                        break;
                                    case Enum_V3LdConversion.Rising:
                                        _pou.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.P;
                                        break;
                                    case Enum_V3LdConversion.Falling:
                                        _pou.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.N;
                                        break;
                                }

                                return _pou;
                            }
                            else
                            {
                                var _pou = new PouUnit();
                                _pou.Parent = parent;
                                _pou.Network = network;

                                // A stand-alone output is stored as a Coil unit with one output
                                // argument. Only Inv, Set and Reset carry over; edge conversions
                                // on an output are dropped.
                                _pou.LDBaseLogic.E = Enum_LDBaseLogic.Coil;
                                _pou.FillOutput(1);
                                (_pou[0] as PouArg).Text = _operandfix?.GetString();

                                switch (_conv)
                                {
                                    case Enum_V3LdConversion.Inv:
                                        _pou.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.I;
                                        break;
                                    case Enum_V3LdConversion.Set:
                                        _pou.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.S;
                                        break;
                                    case Enum_V3LdConversion.Reset:
                                        _pou.LDBaseLogic.Attributes = Enum_LDBaseLogicAttributes.R;
                                        break;
                                }

                                return _pou;
                            }
                        }
                    }

                case "Block":
                    {
                        V3FileObject _boxtypefix = null;
                        V3FileObject _instancefix = null;
                        V3FileObject _outputitemsfix = null;
                        V3FileObject _flagsfix = null;
                        V3FileObject _inputflagsfix = null;
                        V3FileObject _inputitemsfix = null;
                        V3FileObject _inputparamsfix = null;
                        V3FileObject _outputparamsfix = null;
                        V3FileObject _enfix = null;
                        V3FileObject _enofix = null;
                        // "???" is the box type kept when the record has no BoxType. The instance
                        // name defaults to empty.
                        String _name = "???";
                        String _blockname = String.Empty;
                        // A block stays rectangular unless its Flags record holds a Fixed value of
                        // 0 or less.
                        bool _isrectangle = true;
                        bool _isen = false;
                        bool _ise0 = false;
                        Enum_V3LdConversion _conv = Enum_V3LdConversion.None;
                        List<Enum_V3LdConversion> _inputconvs = new List<Enum_V3LdConversion>();

                        foreach (V3FileObject _item in file.Items)
                        {
                            switch(_item.Name)
                            {
                                case "BoxType":
                                    _boxtypefix = _item;
                                    break;
                                case "Instance":
                                    _instancefix = _item;
                                    break;
                                case "OutputItems":
                                    _outputitemsfix = _item;
                                    break;
                                case "Flags":
                                    _flagsfix = _item;
                                    break;
                                case "InputFlags":
                                    _inputflagsfix = _item;
                                    break;
                                case "InputItems":
                                    _inputitemsfix = _item;
                                    break;
                                case "InputParam":
                                    _inputparamsfix = _item;
                                    break;
                                case "OutputParam":
                                    _outputparamsfix = _item;
                                    break;
                                case "EN":
                                    _enfix = _item;
                                    break;
                                case "ENO":
                                    _enofix = _item;
                                    break;
                            }
                        }

                        if (_boxtypefix != null)
                        {
                            _name = _boxtypefix.GetString();
                        }

                        // The instance name is the Operand child of Instance, or empty if that
                        // child is missing.
                        if (_instancefix != null)
                        {
                            _blockname = _instancefix.Items.FirstOrDefault(_item => _item.Name.Equals("Operand"))?.GetString() ?? String.Empty;
                        }

                        // EN and ENO are read as integers and count as set when greater than zero.
                        // Either one turns on the unit's EN pins.
                        if(_enfix != null)
                        {
                            _isen = (_enfix.GetInt() > 0);
                        }

                        if(_enofix != null)
                        {
                            _ise0 = (_enofix.GetInt() > 0);
                        }

                        if (_flagsfix != null)
                        {
                            RegisterTemplate("Flags", _flagsfix);

                            foreach (V3FileObject _item in _flagsfix.Items)
                            {
                                switch (_item.Name)
                                {
                                    case "Flags":

                                        _conv = (Enum_V3LdConversion)_item.GetInt();

                                        break;
                                    case "Fixed":

                                        _isrectangle = (_item.GetInt() > 0);

                                        break;
                                }
                            }
                        }

                        if(_inputflagsfix != null)
                        {
                            foreach(V3FileObject _item in _inputflagsfix.Items)
                            {
                                if(_item.Name == "Flags")
                                {
                                    // Input conversions are collected in record order and matched
                                    // to the inputs by index below.
                                    _inputconvs.Add((Enum_V3LdConversion)_item.GetInt());
                                }
                            }
                        }

                        // Input and output parameter lists share one template key, so whichever of
                        // the two is seen first becomes "ParamsList".
                        if (_inputparamsfix != null)
                        {
                            RegisterTemplate("ParamsList", _inputparamsfix);
                        }

                        if (_outputparamsfix != null)
                            {
                                RegisterTemplate("ParamsList", _outputparamsfix);
                            }

                        // In FBD every block becomes a unit; in LD only rectangular blocks do. A
                        // non-rectangular LD block becomes an AND or OR sequence of its inputs.
                        if (_isrectangle || progstyle.Equals("Fbd"))
                        {
                            var _unit = new PouUnit();
                            _unit.Parent = parent;
                            _unit.Network = network;

                            _unit.LDBaseLogic.E = Enum_LDBaseLogic.Block;
                            _unit.IsWithEN = (_isen || _ise0);
                            _unit.Name = _name;
                            _unit.BlockName = _blockname;

                            if(_inputitemsfix != null)
                            {
                                for(int _j = 0; _j < _inputitemsfix.Items.Count(); ++_j)
                                {
                                    PouObj _inputitem =  BuildLdFbd(_inputitemsfix.Items[_j], _unit, network, progstyle, isinput: true);

                                    Draverio.Core.CodeSys.PouArg _pouarg = _inputitem as Draverio.Core.CodeSys.PouArg;

                                    // An input that is not already an argument, such as a nested
                                    // block or branch, is wrapped in a new input argument that
                                    // holds the input in Ex. The wrapped object is then
                                    // re-parented to that argument.
                                    if(_pouarg == null)
                                    {
                                        _pouarg = new Draverio.Core.CodeSys.PouArg();
                                        _pouarg.Parent = _unit;
                                        _pouarg.Network = network;
                                        _pouarg.IsInput = true;
                                        _pouarg.IsOutput = false;
                                        _pouarg.Ex = _inputitem;

                                        if (_inputitem != null)
                                        {
                                            _inputitem.Parent = _pouarg;
                                        }
                                    }

                                    _unit.Items.Add(_pouarg);

                                    // Input j takes conversion j only if enough input flags were
                                    // read. Only Inv, Rising and Falling apply to inputs.
                                    if(_j < _inputconvs.Count())
                                    {
                                        switch(_inputconvs[_j])
                                        {
                                            case Enum_V3LdConversion.Inv:
                                                _pouarg.Conv = Enum_PouArgConv.I;
                                                break;
                                            case Enum_V3LdConversion.Rising:
                                                _pouarg.Conv = Enum_PouArgConv.P;
                                                break;
                                            case Enum_V3LdConversion.Falling:
                                                _pouarg.Conv = Enum_PouArgConv.N;
                                                break;
                                        }
                                    }
                                }
                            }

                            if(_outputitemsfix != null)
                            {
                                RegisterTemplate("OutputItemsList", _outputitemsfix);
                                // The output list record nests the actual items under a second
                                // OutputItems child. The outer record is the one kept as the
                                // template.
                                _outputitemsfix = _outputitemsfix.Items.FirstOrDefault(_item => _item.Name.Equals("OutputItems"));

                                if (_outputitemsfix != null)
                                {
                                    for (int _j = 0; _j < _outputitemsfix.Items.Count(); ++_j)
                                    {
                                        PouObj _outputitem = BuildLdFbd(_outputitemsfix.Items[_j], _unit, network, progstyle, isinput: false);

                                        Draverio.Core.CodeSys.PouArg _pouarg = _outputitem as Draverio.Core.CodeSys.PouArg;

                                        if (_pouarg == null)
                                        {
                                            _pouarg = new Draverio.Core.CodeSys.PouArg();
                                            _pouarg.Parent = _unit;
                                            _pouarg.Network = network;
                                            _pouarg.IsInput = false;
                                            _pouarg.IsOutput = true;
                                            _pouarg.Ex = _outputitem;

                                            if (_outputitem != null)
                                            {
                                                _outputitem.Parent = _pouarg;
                                            }
                                        }

                                        _unit.Items.Add(_pouarg);

                                        //first one is coil
                                        if(_j == 0)
                                        {
                                            // The block's own Flags conversion applies only to
                                            // output 0, and only as Inv, Set or Reset.
                                            switch (_conv)
                                            {
                                                case Enum_V3LdConversion.Inv:
                                                    _pouarg.Conv = Enum_PouArgConv.I;
                                                    break;
                                                case Enum_V3LdConversion.Set:
                                                    _pouarg.Conv = Enum_PouArgConv.S;
                                                    break;
                                                case Enum_V3LdConversion.Reset:
                                                    _pouarg.Conv = Enum_PouArgConv.R;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }

                            return _unit;
                        }
                        else
                        {
                            var _style = Enum_PouObj.And;

                            // Only the exact box type "OR" gives an OR sequence. Any other name,
                            // "AND" included, gives AND.
                            if(_name.Equals("OR"))
                            {
                                _style = Enum_PouObj.Or;
                            }

                            var _seq = new PouSequ(_style);
                            _seq.Parent = parent;
                            _seq.Network = network;

                            if (_inputitemsfix != null)
                            {
                                for (int _j = 0; _j < _inputitemsfix.Items.Count(); ++_j)
                                {
                                    PouObj _item = BuildLdFbd(_inputitemsfix.Items[_j], _seq, network, progstyle, isinput: true);

                                    if (_item != null)
                                    {
                                        // Null inputs are left out, so the sequence can have fewer
                                        // items than the record.
                                        _seq.Insert(_seq.Count, _item);
                                    }
                                }
                            }

                            return _seq;
                        }
                    }
                // A Branch record with an Input opens a branch: it becomes a From sequence whose
                // first item is that input, stored under its VarId. A Branch record without an
                // Input refers back to an opened branch by VarId.
                case "Branch":
                    {
                        V3FileObject _varidfix = null;
                        V3FileObject _inputfix = null;
                        int _varid = -1;
                        PouObj _input = null;

                        foreach(V3FileObject _item in file.Items)
                        {
                            switch(_item.Name)
                            {
                                case "VarId":
                                    _varidfix = _item;
                                    break;
                                case "Input":
                                    _inputfix = _item;
                                    break;
                            }
                        }

                        if(_varidfix != null)
                        {
                            _varid = _varidfix.GetInt();
                        }

                        if(_inputfix != null)
                        {
                            _input = BuildLdFbd(_inputfix, null, network, progstyle, isinput: true);
                        }

                        if(_input != null)
                        {
                            var _seq = new PouSequ(Enum_PouObj.From);
                            _seq.Parent = parent;
                            _seq.Network = network;
                            _seq.Insert(0, _input);

                            // If two opening branches share a VarId, later references attach to
                            // the first one.
                            if (!identifiedbranchs.ContainsKey(_varid))
                            {
                                identifiedbranchs.Add(_varid, _seq);
                            }

                            RegisterTemplate("BranchFrom", file);

                            return _seq;
                        }
                        else
                        {
                            // The opening branch must have been read earlier in this POU.
                            // Otherwise the lookup fails, control leaves the switch and null is
                            // returned without a log line. For example, a reference with VarId 3
                            // read before the branch that defines 3 yields null.
                            PouSequ _findedseq = null;

                            if (identifiedbranchs.TryGetValue(_varid, out _findedseq))
                            {
                                // A linked PouFrom/PouTo pair is created. The From end is appended
                                // to the opening sequence, and the To end is returned to take the
                                // reference's place.
                                var _fix = new PouFrom();
                                var _pto = new PouTo();
                                _fix.To = _pto;
                                _pto.From = _fix;
                                _pto.Parent = parent;
                                _pto.Network = network;

                                _findedseq.Insert(_findedseq.Count, _fix);

                                RegisterTemplate("BranchTo", file);

                                return _pto;
                            }
                        }
                    }
                    break;

                // A FullBranch becomes a From sequence with the RValue first and each output after
                // it, in record order.
                case "FullBranch":
                    {
                        V3FileObject _outputitemsfix = null;
                        V3FileObject _rvaluefix = null;

                        foreach(V3FileObject _item in file.Items)
                        {
                            switch(_item.Name)
                            {
                                case "OutputItems":
                                    _outputitemsfix = _item;
                                    break;
                                case "RValue":
                                    _rvaluefix = _item;
                                    break;
                            }
                        }

                        var _seq = new PouSequ(Enum_PouObj.From);
                        _seq.Parent = parent;
                        _seq.Network = network;

                        // A missing RValue gives null through the null check at the top, so the
                        // sequence then starts with the outputs.
                        PouObj _rvalueitem = BuildLdFbd(_rvaluefix, _seq, network, progstyle, isinput: true);

                        if (_rvalueitem != null)
                        {
                            _seq.Insert(0, _rvalueitem);
                        }

                        if (_outputitemsfix != null)
                        {
                            _outputitemsfix = _outputitemsfix.Items.FirstOrDefault(_item => _item.Name.Equals("OutputItems"));

                            if (_outputitemsfix != null)
                            {
                                for (int _j = 0; _j < _outputitemsfix.Items.Count(); ++_j)
                                {
                                    Draverio.Core.CodeSys.PouObj _item = BuildLdFbd(_outputitemsfix.Items[_j], _seq, network, progstyle, isinput: false);

                                    if (_item != null)
                                    {
                                        _seq.Insert(_seq.Count, _item);
                                    }
                                }
                            }
                        }

                        return _seq;
                    }
                // Records with no signature, or with one that no case handles, are logged with
                // their key and produce null.
                default:
                    App.Log.WriteLine("Unknown archivable key = {0}", file.ArchivableKey);
                    break;
            }

            return null;
        }

        #endregion

        #region ST

        /// <summary>
        /// Same layout as the LD/FBD root: Implementation becomes pou.Code and Interface becomes
        /// pou.VariableCode.
        /// </summary>
        protected void BuildStFromRoot(Draverio.Core.CodeSys.Pou pou, V3FileObject file)
        {
            V3FileObject _netfix = null;
            V3FileObject _interfacefix = null;

            foreach (V3FileObject _item in file.Items)
            {
                switch (_item.Name)
                {
                    case "Implementation":
                        _netfix = _item;
                        break;
                    case "Interface":
                        _interfacefix = _item;
                        break;
                }
            }

            if (_netfix != null)
            {
                BuildSt(pou, _netfix);
            }

            if (_interfacefix != null)
            {
                BuildVariableCode(pou, _interfacefix);
            }
        }

        /// <summary>
        /// The body sits at Implementation, then its first child, then that child's first child.
        /// Each child there that holds a Text record adds one line, so lines "a" and "b" give
        /// "a\nb\n"; children without Text are skipped.
        /// </summary>
        protected void BuildSt(Draverio.Core.CodeSys.Pou pou, V3FileObject file)
        {
            V3FileObject _network = file.Items.FirstOrDefault();

            if (_network == null)
            {
                return;
            }

            V3FileObject _points = _network.Items.FirstOrDefault();

            if (_points == null)
            {
                return;
            }

            StringBuilder _builder = new StringBuilder();

            foreach (V3FileObject _item in _points.Items)
            {
                V3FileObject _point = _item.Items.FirstOrDefault(_item1 => _item1.Name.Equals("Text"));

                if (_point != null)
                {
                    _builder.Append(_point.GetString());
                    _builder.Append("\n");
                }
            }

            pou.Code = _builder.ToString();
        }

        #endregion

        /// <summary>
        /// Declarations use the same nesting as the ST body. Each line record with Text is also
        /// offered as the "VariableCodeLine" template, and only the first one is kept.
        /// </summary>
        protected void BuildVariableCode(Pou pou, V3FileObject file)
        {
            V3FileObject _network = file.Items.FirstOrDefault();

            if (_network == null)
            {
                return;
            }

            V3FileObject _points = _network.Items.FirstOrDefault();

            if (_points == null)
            {
                return;
            }

            StringBuilder _builder = new StringBuilder();

            foreach (V3FileObject _item in _points.Items)
            {
                V3FileObject _point = _item.Items.FirstOrDefault(_item1 => _item1.Name.Equals("Text"));

                if (_point != null)
                {
                    RegisterTemplate("VariableCodeLine", _item);

                    _builder.Append(_point.GetString());
                    _builder.Append("\n");
                }
            }

            pou.VariableCode = _builder.ToString();
        }

        #endregion

        #region Build back

        #region LD FBD

        /// <summary>
        /// Mirror of BuildLdFbdFromRoot. It rewrites an existing record tree in place from the POU,
        /// with networks first and declarations second.
        /// </summary>
        protected void BuildBackLdFbdFromRoot(Pou pou, V3FileObject file, string progstyle)
        {
            V3FileObject _netfix = null;
            V3FileObject _interfacefix = null;

            foreach (V3FileObject _item in file.Items)
            {
                switch (_item.Name)
                {
                    case "Implementation":
                        _netfix = _item;
                        break;
                    case "Interface":
                        _interfacefix = _item;
                        break;
                }
            }

            if (_netfix != null)
            {
                BuildBackLdFbd(pou, _netfix, progstyle);
            }

            if (_interfacefix != null)
            {
                BuildBackVariableCode(pou, _interfacefix);
            }
        }

        /// <summary>
        /// Without a "Network" template nothing is written and NetworkList is left as it was.
        /// Otherwise NetworkList is emptied and refilled with one template clone per child network,
        /// in order.
        /// </summary>
        protected void BuildBackLdFbd(Pou pou, V3FileObject file, string progstyle)
        {
            V3FileObject _netlistfix = null;

            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("Network", out _template))
            {
                return;
            }

            foreach (V3FileObject _item in file.Items)
            {
                if (_item.Name == "NetworkList")
                {
                    _netlistfix = _item;
                }
            }

            if (_netlistfix != null)
            {
                _netlistfix.Items.Clear();

                foreach (var _item in pou.Children)
                {
                    var _list = _template.Instance.Clone(_netlistfix);
                    BuildBackLdFbd(_item, _list, progstyle);
                    _netlistfix.Items.Add(_list);
                }
            }
        }

        /// <summary>
        /// NetworkItems is emptied and refilled from net.Objs. Results are added even when null, so
        /// each position matches an object.
        /// </summary>
        protected void BuildBackLdFbd(Draverio.Core.CodeSys.PouNet net, V3FileObject file, string progstyle)
        {
            V3FileObject _itemsfix = null;

            foreach (V3FileObject _item in file.Items)
            {
                if (_item.Name == "NetworkItems")
                {
                    _itemsfix = _item;
                }
            }

            if (_itemsfix != null)
            {
                _itemsfix.Items.Clear();

                foreach (var _item in net.Objs)
                {
                    _itemsfix.Items.Add(BuildBackLdFbd(_item, _itemsfix, progstyle));
                }
            }
        }

        protected V3FileObject BuildBackLdFbd(PouObj obj, V3FileObject fileparent, String progstyle)
        {
            Enum_V3LdConversion conv = Enum_V3LdConversion.None;

            if(obj is PouUnit)
            {
                PouUnit _unit = (PouUnit)obj;

                // Data types default to "BOOL" when none is set.
                String _inputtype = _unit.InputType?.ToString() ?? "BOOL";

                switch(_unit.LDBaseLogic.Attributes)
                {
                    case Enum_LDBaseLogicAttributes.P:
                        conv = Enum_V3LdConversion.Rising;
                        break;
                    case Enum_LDBaseLogicAttributes.N:
                        conv = Enum_V3LdConversion.Falling;
                        break;
                    case Enum_LDBaseLogicAttributes.S:
                        conv = Enum_V3LdConversion.Set;
                        break;
                    case Enum_LDBaseLogicAttributes.R:
                        conv = Enum_V3LdConversion.Reset;
                        break;
                    case Enum_LDBaseLogicAttributes.I:
                        conv = Enum_V3LdConversion.Inv;
                        break;
                }

                if (_unit.LDBaseLogic.E == Enum_LDBaseLogic.Contact)
                {
                    // Stand-alone contact and coil units write their first argument's text with
                    // the unit's conversion.
                    return BuildBackContact(fileparent, (_unit[0] as PouArg).Text, _inputtype, conv, false, false);
                }
                else if (_unit.LDBaseLogic.E == Enum_LDBaseLogic.Coil)
                {
                    return BuildBackCoil(fileparent, (_unit[0] as PouArg).Text, _inputtype, conv, false, false);
                }
                else if(_unit.LDBaseLogic.E == Enum_LDBaseLogic.Block)
                {
                    // For a block, inputs and outputs are the unit's arguments filtered by IsInput
                    // or IsOutput. The six lists use the same filters, so labels and types line up
                    // index by index with the argument lists. Labels come from the bound
                    // variable's name, or are empty.
                    return BuildBackBlock(fileparent, _unit.Name, _unit.BlockName, _unit.Block?.DataType?.ToString() ?? String.Empty,
                        GetCallType(_unit), progstyle, true, _unit.IsWithEN,
                        inputs: _unit.Items.Where(_arg => _arg is PouArg && (_arg as PouArg).IsInput).ToList(),
                        inputlabels: _unit.Items.Where(_arg => _arg is PouArg && (_arg as PouArg).IsInput).Cast<PouArg>().Select(_arg => _arg.Variable?.Name ?? String.Empty).ToList(),
                        inputtypes: _unit.Items.Where(_arg => _arg is PouArg && (_arg as PouArg).IsInput).Cast<PouArg>().Select(_arg => _arg.InputType?.ToString() ?? "BOOL").ToList(),
                        outputs: _unit.Items.Where(_arg => _arg is PouArg && (_arg as PouArg).IsOutput).ToList(),
                        outputlabels: _unit.Items.Where(_arg => _arg is PouArg && (_arg as PouArg).IsOutput).Cast<PouArg>().Select(_arg => _arg.Variable?.Name ?? String.Empty).ToList(),
                        outputtypes: _unit.Items.Where(_arg => _arg is PouArg && (_arg as PouArg).IsOutput).Cast<PouArg>().Select(_arg => _arg.InputType?.ToString() ?? "BOOL").ToList());
                }
            }
            else if(obj is PouArg)
            {
                PouArg _arg = (PouArg)obj;

                // A wrapping argument is written as the object it wraps.
                if(_arg.Ex != null)
                {
                    return BuildBackLdFbd(_arg.Ex as PouObj, fileparent, progstyle);
                }
                else if(!_arg.IsTextEnable)
                {
                    return V3FileObject.CreateNull(fileparent);
                }

                String _inputtype = _arg.InputType?.ToString() ?? "BOOL";

                // A bound variable's data type takes precedence over the argument's input type.
                if(_arg.Variable != null)
                {
                    _inputtype = _arg.Variable.DataType.ToString();
                }

                switch (_arg.Conv)
                {
                    case Enum_PouArgConv.P:
                        conv = Enum_V3LdConversion.Rising;
                        break;
                    case Enum_PouArgConv.N:
                        conv = Enum_V3LdConversion.Falling;
                        break;
                    case Enum_PouArgConv.S:
                        conv = Enum_V3LdConversion.Set;
                        break;
                    case Enum_PouArgConv.R:
                        conv = Enum_V3LdConversion.Reset;
                        break;
                    case Enum_PouArgConv.I:
                        conv = Enum_V3LdConversion.Inv;
                        break;
                }

                // Any argument that is not an input is written as a coil, even when IsOutput is
                // also false.
                if (!_arg.IsInput)
                {
                    return BuildBackCoil(fileparent, _arg.Text, _inputtype, conv, false, false);
                }
                else
                {
                    return BuildBackContact(fileparent, _arg.Text, _inputtype, conv, false, false);
                }
            }
            else if(obj is PouSequ)
            {
                PouSequ _seq = (PouSequ)obj;

                // A From sequence that holds a PouFrom has a reference pointing at it, so it is
                // written as BranchFrom with a new VarId and its first item as input. A sequence
                // without one is written as a FullBranch. Adding the same sequence to
                // branchidentifies twice throws.
                if(_seq.E == Enum_PouObj.From)
                {
                    if(_seq.Items.FirstOrDefault(_item => _item is PouFrom) != null)
                    {
                        branchidentifies.Add(_seq, ++maxvarid);
                        return BuildBackBranchFrom(fileparent, _seq.Items[0], maxvarid, progstyle);
                    }
                    else
                    {
                        return BuildBackBranch(fileparent, _seq, progstyle);
                    }
                }
                else
                {
                    // AND/OR sequences are written as non-rectangular blocks: E "And" gives box
                    // type "AND" and call type "And", with no outputs and no parameter labels.
                    return BuildBackBlock(fileparent, _seq.E.ToString().ToUpper(), String.Empty, String.Empty, _seq.E.ToString(), progstyle,
                        isrect: false, isen: false, inputs: _seq.Items, inputlabels: new List<String>(), inputtypes: new List<String>(), outputs: new List<PouObj>(),
                        outputlabels: new List<String>(), outputtypes: new List<String>());
                }
            }
            else if(obj is PouTo)
            {
                PouTo _to = (PouTo)obj;
                int _varid = -1;

                // A PouTo becomes a BranchTo only if the parent sequence of its From end was
                // already written and given an id. Otherwise a null record takes its place, so the
                // branch source must come before the reference in write order.
                if(_to.From?.Parent is PouSequ)
                {
                    if(branchidentifies.TryGetValue((PouSequ)_to.From.Parent, out _varid))
                    {
                        return BuildBackBranchTo(fileparent, _varid);
                    }
                }

                return V3FileObject.CreateNull(fileparent);
            }

            return null;
        }

        /// <summary>
        /// Clones the "Contact" template and replaces its Operand child with a record built from
        /// the Coil template, which carries the text, type and flags. With no Contact template the
        /// result is null; with no Coil template the cloned Operand stays.
        /// </summary>
        protected V3FileObject BuildBackContact(V3FileObject fileparent, String text, String datatype, Enum_V3LdConversion conv, bool isfixed, bool extensible)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("Contact", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            for (int _i = 0; _i < _clone.Items.Count(); ++_i)
            {
                V3FileObject _item = _clone.Items[_i];

                if (_item.Name == "Operand")
                {
                    _item = BuildBackCoil(_clone, text, datatype, conv, isfixed, extensible);
                }

                if(_item != null)
                {
                    _clone.Items[_i] = _item;
                }
            }

            return _clone;
        }

        /// <summary>
        /// Clones the "Coil" template, sets Operand to the text and Type to the data type, and
        /// swaps Flags for a fresh flags record. Children with other names keep their cloned
        /// values.
        /// </summary>
        protected V3FileObject BuildBackCoil(V3FileObject fileparent, String text, String datatype, Enum_V3LdConversion conv, bool isfixed, bool extensible)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("Coil", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            for (int _i = 0; _i < _clone.Items.Count(); ++_i)
            {
                V3FileObject _item = _clone.Items[_i];

                switch (_item.Name)
                {
                    case "Operand":
                        _item.Value = text;
                        break;
                    case "Type":
                        _item.Value = datatype;
                        break;
                    case "Flags":
                        _item = BuildBackFlags(_clone, conv, isfixed, extensible);
                        break;
                }

                if (_item != null)
                {
                    _clone.Items[_i] = _item;
                }
            }

            return _clone;
        }

        /// <summary>
        /// Clones the "Block" template and rewrites each known child. BoxType gets the name,
        /// Instance is rebuilt from the Coil template with the instance name and type, Flags gets
        /// Fixed set to isrect, and the item and parameter lists are rebuilt. EN and ENO both take
        /// isen. A child whose builder returns null keeps its cloned value.
        /// </summary>
        protected V3FileObject BuildBackBlock(V3FileObject fileparent, String name, String blockname, String blocktype, String calltype, String progstyle, bool isrect, bool isen, IList<PouObj> inputs,
            IList<String> inputlabels, IList<String> inputtypes, IList<PouObj> outputs, IList<String> outputlabels, IList<String> outputtypes)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("Block", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            for (int _i = 0; _i < _clone.Items.Count(); ++_i)
            {
                V3FileObject _item = _clone.Items[_i];

                switch (_item.Name)
                {
                    case "BoxType":
                        _item.Value = name;
                        break;
                    case "Instance":
                        _item = BuildBackCoil(_clone, blockname, blocktype, Enum_V3LdConversion.None, false, false);
                        break;
                    case "Flags":
                        _item = BuildBackFlags(_clone, Enum_V3LdConversion.None, isrect, extensible: false);
                        break;
                    case "OutputItems":
                        _item = BuildBackOutputItemsList(_clone, progstyle, outputs);
                        break;
                    case "InputFlags":
                        // InputFlags and InputItems are refilled in place on the cloned child
                        // rather than replaced with a new record.
                        BuildBackInputFlagsList(_item, calltype, inputs);
                        break;
                    case "InputItems":
                        BuildBackInputItemsList(_item, progstyle, inputs);
                        break;
                    case "InputParam":
                        _item = BuildBackInputParamsList(_clone, inputlabels, inputtypes);
                        break;
                    case "OutputParam":
                        _item = BuildBackOutputParamsList(_clone, outputlabels, outputtypes);
                        break;
                    case "CallType":
                        _item.Value = calltype;
                        break;
                    case "EN":
                        _item.Value = isen;
                        break;
                    case "ENO":
                        _item.Value = isen;
                        break;
                }

                if (_item != null)
                {
                    _clone.Items[_i] = _item;
                }
            }

            return _clone;
        }

        protected V3FileObject BuildBackOutputItemsList(V3FileObject fileparent, String progstyle, IList<PouObj> outputs)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            // The output list is cloned from the saved list template and its OutputItems child
            // refilled. Every output is kept, null records included.
            if (!signatureandtemplates.TryGetValue("OutputItemsList", out _template))
            {
                // With no output list template the block keeps its cloned OutputItems child.
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            foreach(V3FileObject _item in _clone.Items)
            {
                if (_item.Name == "OutputItems")
                {
                    _item.Items.Clear();

                    foreach(PouObj _j in outputs)
                    {
                        V3FileObject _build = BuildBackLdFbd(_j, _item, progstyle);
                        _item.Items.Add(_build);
                    }
                }
            }

            return _clone;
        }

        protected void BuildBackInputFlagsList(V3FileObject listfile, String calltype, IList<PouObj> inputs)
        {
            listfile.Items.Clear();

            if(calltype == "Program" || calltype == "Function" || calltype == "FunctionBlock")
            {
                foreach(PouObj _input in inputs)
                {
                    Enum_V3LdConversion _conv = Enum_V3LdConversion.None;

                    if ((_input is PouArg) && (((PouArg)_input).Conv & Enum_PouArgConv.I) != 0)
                    {
                        _conv = Enum_V3LdConversion.Inv;
                    }

                    var _build = BuildBackFlags(listfile, _conv, isfixed: false, extensible: false);

                    if (_build != null)
                        listfile.Items.Add(_build);
                }
            }
        }

        /// <summary>
        /// Inputs whose record comes back null are left out, so the list can be shorter than
        /// inputs.
        /// </summary>
        protected void BuildBackInputItemsList(V3FileObject listfile, String progstyle, IList<PouObj> inputs)
        {
            listfile.Items.Clear();

            foreach (PouObj _input in inputs)
            {
                var _build = BuildBackLdFbd(_input, listfile, progstyle);

                if (_build != null)
                    listfile.Items.Add(_build);
            }
        }

        /// <summary>
        /// Clones the shared "ParamsList" template and replaces its Names and Types children with
        /// one text record per label and one per type, in the order given.
        /// </summary>
        protected V3FileObject BuildBackInputParamsList(V3FileObject fileparent, IList<String> inputlabels, IList<String> inputtypes)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("ParamsList", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            foreach (V3FileObject _item in _clone.Items)
            {
                switch(_item.Name)
                {
                    case "Names":
                        {
                            _item.Items.Clear();

                            foreach(String _label in inputlabels)
                            {
                                _item.Items.Add(V3FileObject.CreateText(_item, _label));
                            }
                        }
                        break;
                    case "Types":
                        {
                            _item.Items.Clear();

                            foreach (String _type in inputtypes)
                            {
                                _item.Items.Add(V3FileObject.CreateText(_item, _type));
                            }
                        }
                        break;
                }
            }

            return _clone;
        }

        /// <summary>
        /// Same as the input version, but filled from the output labels and types.
        /// </summary>
        protected V3FileObject BuildBackOutputParamsList(V3FileObject fileparent, IList<String> outputlabels, IList<String> outputtypes)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("ParamsList", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            foreach (V3FileObject _item in _clone.Items)
            {
                switch (_item.Name)
                {
                    case "Names":
                        {
                            _item.Items.Clear();

                            foreach (String _label in outputlabels)
                            {
                                _item.Items.Add(V3FileObject.CreateText(_item, _label));
                            }
                        }
                        break;
                    case "Types":
                        {
                            _item.Items.Clear();

                            foreach (String _type in outputtypes)
                            {
                                _item.Items.Add(V3FileObject.CreateText(_item, _type));
                            }
                        }
                        break;
                }
            }

            return _clone;
        }

        /// <summary>
        /// Clones the "Flags" template, sets Flags to the conversion's integer value, and sets
        /// Fixed and Extensible to the two booleans. Children that the template lacks are skipped.
        /// </summary>
        protected V3FileObject BuildBackFlags(V3FileObject fileparent, Enum_V3LdConversion conv, bool isfixed, bool extensible)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("Flags", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            V3FileObject _flagsfix = null;
            V3FileObject _fixedfix = null;
            V3FileObject _extensiblefix = null;

            foreach(V3FileObject _item in _clone.Items)
            {
                switch (_item.Name)
                {
                    case "Flags":
                        _flagsfix = _item;
                        break;
                    case "Fixed":
                        _fixedfix = _item;
                        break;
                    case "Extensible":
                        _extensiblefix = _item;
                        break;
                }
            }

            if (_flagsfix != null)
            {
                _flagsfix.Value = (int)conv;
            }

            if (_fixedfix != null)
            {
                _fixedfix.Value = isfixed;
            }

            if (_extensiblefix != null)
            {
                _extensiblefix.Value = extensible;
            }

            return _clone;
        }

        /// <summary>
        /// Clones the "BranchFrom" template, writes the VarId, and replaces Input with the record
        /// for the sequence's first item.
        /// </summary>
        protected V3FileObject BuildBackBranchFrom(V3FileObject fileparent, PouObj input, int varid, String progstyle)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("BranchFrom", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            for (int _i = 0; _i < _clone.Items.Count(); ++_i)
            {
                V3FileObject _item = _clone.Items[_i];

                switch (_item.Name)
                {
                    case "VarId":
                        _item.Value = varid;
                        break;
                    case "Input":
                        _item = BuildBackLdFbd(input, _clone, progstyle);
                        break;
                }

                if (_item != null)
                {
                    _clone.Items[_i] = _item;
                }
            }

            return _clone;
        }

        /// <summary>
        /// Clones the "BranchTo" template and writes only its VarId.
        /// </summary>
        protected V3FileObject BuildBackBranchTo(V3FileObject fileparent, int varid)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("BranchTo", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            for (int _i = 0; _i < _clone.Items.Count(); ++_i)
            {
                V3FileObject _item = _clone.Items[_i];
                
                if (_item.Name == "VarId")
                {
                    _item.Value = varid;
                }

                if (_item != null)
                {
                    _clone.Items[_i] = _item;
                }
            }

            return _clone;
        }

        /// <summary>
        /// Clones "FullBranch": item 0 of the sequence becomes RValue, and items 1 onward form the
        /// output list. For example, a sequence of 3 items gives one RValue and two outputs.
        /// </summary>
        protected V3FileObject BuildBackBranch(V3FileObject fileparent, PouSequ branch, String progstyle)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("FullBranch", out _template))
            {
                return null;
            }

            var _clone = _template.Instance.Clone(fileparent);

            for (int _i = 0; _i < _clone.Items.Count(); ++_i)
            {
                V3FileObject _item = _clone.Items[_i];

                switch (_item.Name)
                {
                    case "OutputItems":
                        {
                            List<PouObj> _outputs = new List<PouObj>();

                            for (int _j = 1; _j < branch.Count; ++_j)
                            {
                                _outputs.Add(branch.Items[_j]);
                            }

                            _item = BuildBackOutputItemsList(_clone, progstyle, _outputs);
                        }
                        break;
                    case "RValue":
                        _item = BuildBackLdFbd(branch.Items[0], _clone, progstyle);
                        break;
                }

                if (_item != null)
                {
                    _clone.Items[_i] = _item;
                }
            }

            return _clone;
        }

        #region Expand

        /// <summary>
        /// The call type follows the kind of the called POU. With no called POU, it is the unit
        /// name with the first character in upper case and the rest in lower case, so "TON" gives
        /// "Ton".
        /// </summary>
        protected String GetCallType(PouUnit unit)
        {
            switch(unit?.CallPou?.E)
            {
                case Enum_Pou.Program:
                    return "Program";
                case Enum_Pou.FunctionBlock:
                    return "FunctionBlock";
                case Enum_Pou.Function:
                    return "Function";
            }

            StringBuilder _stb = new StringBuilder();

            foreach (char _ch in unit.Name)
            {
                _stb.Append((_stb.Length == 0) ? char.ToUpper(_ch) : char.ToLower(_ch));
            }

            return _stb.ToString();
        }

        /// <summary>
        /// Rewrites the interface's declaration lines from pou.VariableCode, one "VariableCodeLine"
        /// clone per line. It returns early when there is no template or when the nested records
        /// are missing.
        /// </summary>
        protected void BuildBackVariableCode(Pou pou, V3FileObject file)
        {
            V3FileObjectTemplate _template = default(V3FileObjectTemplate);

            if (!signatureandtemplates.TryGetValue("VariableCodeLine", out _template))
            {
                return;
            }

            V3FileObject _network = file.Items.FirstOrDefault();

            if (_network == null)
            {
                return;
            }

            V3FileObject _points = _network.Items.FirstOrDefault();

            if (_points == null)
            {
                return;
            }

            // Splitting on both CR and LF with empty entries removed drops blank lines, so
            // "VAR\r\n\r\nx : BOOL;\r\nEND_VAR" becomes three lines.
            String[] _lines = pou.VariableCode.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            _points.Items.Clear();

            foreach (String _line in _lines)
            {
                V3FileObject _item = _template.Instance.Clone(_points);
                V3FileObject _point = _item.Items.FirstOrDefault(_item1 => _item1.Name.Equals("Text"));

                // A clone without a Text child is dropped, so that line is not written.
                if (_point != null)
                {
                    _points.Items.Add(_item);

                    _point.Value = _line;
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
