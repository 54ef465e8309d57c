/*
 * Reads providers from XML into a shared static list. LoadAll creates one LLM_Provider per
 * Provider child and calls its Load. Load takes the trimmed Name and BaseUrl text and builds an
 * LLM_Model for each Model child through that class's own Load. The models are held in ModelList
 * and are also exposed read-only through the explicit IQList interface.
 */
using Draverio.Common.Collection;
using Draverio.Common.LLM.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.LLM.Models
{
    public class LLM_Provider : ILLM_Provider, IQList<ILLM_Model>
    {
        /// <summary>
        /// Filled only by LoadAll, which appends without clearing, so a second call adds copies of
        /// providers already present.
        /// </summary>
        public static readonly List<LLM_Provider> ProviderList = new List<LLM_Provider>();

        public static void LoadAll(XElement xe)
        {
            foreach (var item in xe.Elements())
            {
                if (item.Name.LocalName == $"Provider")
                {
                    LLM_Provider nprv = new LLM_Provider();
                    nprv.Load(item);
                    ProviderList.Add(nprv);
                }
            }
        }

        /// <summary>
        /// Unknown child elements are skipped. Repeated Name or BaseUrl children leave the last
        /// one's value, while each Model child adds another entry.
        /// </summary>
        public void Load(XElement xe)
        {
            foreach (var item in xe.Elements())
            {
                switch(item.Name.LocalName)
                {
                    case "Name":
                        Name=item.Value.Trim();
                    break;
                    case "BaseUrl":
                        BaseUrl=item.Value.Trim();
                    break;
                    case "Model":
                        LLM_Model nmodel = new LLM_Model();
                        nmodel.Load(item);
                        ModelList.Add(nmodel);
                    break;
                }
            }
        }

        public override string ToString()
            => Name;

        private string name;
        private string baseurl;

        public string Name
        {
            get => name;
            set => name = value;
        }
        public string BaseUrl
        {
            get => baseurl;
            set => baseurl = value;
        }

        private readonly List<LLM_Model> modellist = new List<LLM_Model>();
        public List<LLM_Model> ModelList => modellist;
        int IQList<ILLM_Model>.Count => modellist.Count;
        ILLM_Model IQList<ILLM_Model>.this[int id]
        {
            get
            {
                // An index outside 0..Count-1 gives null instead of throwing; for example, id 3 on
                // a two-model list returns null.
                if((id<0)||(id>=modellist.Count)) return null;
                return modellist[id];
            }
        }

    }
}
