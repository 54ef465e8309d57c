/*
 * Holds a history snapshot: the local time the object was created and a mutable dictionary, filled
 * by the caller, that maps each history item to its string value.
 */
using Draverio.UDVs.Interfaces;
using System;
using System.Collections.Generic;

namespace Draverio.Common.UDVs.Histories
{
    public class UDVHistoryDataEventArgs
    {
        private DateTime datetime = DateTime.Now;
        private Dictionary<IUDVHistoryItem, string> datas = new Dictionary<IUDVHistoryItem, string>();

        public UDVHistoryDataEventArgs() { }
        public DateTime DateTime => datetime;
        public IDictionary<IUDVHistoryItem, string> Datas => datas;
    }
}
