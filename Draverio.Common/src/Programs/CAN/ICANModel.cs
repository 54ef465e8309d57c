/*
 * The CAN model, held as an IQList of ICANParam and linked to the extension module settings. It
 * has master and slave parameters, can Save to a Stream or Load from another model, and has two
 * methods that take file paths.
 */
using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
using System.IO;

namespace Draverio.Common.Programs.CAN
{
    public interface ICANModel : IQList<ICANParam>, IDisposable
    {
        Draverio.Common.Params.IExModParams PLCModuleParams { get; set; }

        ICANMasterParam MasterParam { get; }
        IList<ICANSlaveParam> SlaveParamList { get; }

        void Save(Stream s);
        void Load(ICANModel that);

        void CreatePrintH(string hfile);
        void CreatePrintC(string cfile, string hfile);
    }
}
