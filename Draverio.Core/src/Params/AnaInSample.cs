/*
 * Describes one sampling choice for an analog input, built either from an XML element or from
 * fixed values such as those in AnaIn.List_Sample. It carries an index and a Chinese and an
 * English name, and ToString shows the one for the current language.
 */
using static Draverio.Common.App;
using Draverio.Common.Params;
using System;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    public class AnaInSample : IAnaInSample
    {
        //构造器
        public AnaInSample(XElement xe)
        {
            foreach (var item in xe.Elements())
            {
                switch (item.Name.LocalName)
                {
                    case "Index":
                        // An unparsable index becomes 0, and unknown child elements are ignored.
                        int.TryParse(item.Value, out index);
                        break;
                    case "Chinese":
                        name_cs = item.Value;
                        break;
                    case "English":
                        name_en = item.Value;
                        break;
                }
            }
        }
        public AnaInSample(int _index, string _name_cs, string _name_en)
        {
            index = _index;
            name_cs = _name_cs;
            name_en = _name_en;
        }
        //字符串
        public override string ToString()
        {
            if (LS.Lang == Draverio.Common.UI.Enum_Language.English)
                return name_en;
            // Returns the type name for any language other than English or Chinese, and null when
            // that language's name was never set.
            if (LS.Lang == Draverio.Common.UI.Enum_Language.Chinese)
                return name_cs;
            return base.ToString();
        }
        //序号字段
        private int index;
        //序号属性
        public int Index
        {
            get
            {
                return index;
            }
        }
        //中文名字段
        private string name_cs;
        //英文名字段
        private string name_en;
    }
}
