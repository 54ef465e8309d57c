/*
 * Describes one analog input mode read from an XML element: its index, Chinese and English names,
 * default digit range and a range description. Child elements are matched by local name, unknown
 * ones are ignored, and a repeated element overwrites the earlier value. ToString and DigitDesc
 * choose the text by the current language in LS.Lang.
 */
using static Draverio.Common.App;
using Draverio.Common.Params;
using System;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    public class AnaInMode : IAnaInMode
    {
        //构造器
        public AnaInMode(XElement xe)
        {
            foreach (var item in xe.Elements())
            {
                switch (item.Name.LocalName)
                {
                    case "Index":
                        // A value that fails to parse sets the field to 0, as int.TryParse does.
                        int.TryParse(item.Value, out index);
                        break;
                    case "Chinese":
                        name_cs = item.Value;
                        break;
                    case "English":
                        name_en = item.Value;
                        break;
                    case "DigitalMinimum":
                        int.TryParse(item.Value, out defaultdigitalminimum);
                        break;
                    case "DigitalMaximum":
                        // The initial 32767 remains only when the DigitalMaximum element is
                        // absent; a present but unparsable value turns it into 0.
                        int.TryParse(item.Value, out defaultdigitalmaximum);
                        break;
                    case "DigitalAttrDescription_Chinese":
                        digitdesc_cs = item.Value;
                        break;
                    case "DigitalAttrDescription_English":
                        digitdesc_en = item.Value;
                        break;
                }
            }
        }
        //字符串
        public override string ToString()
        {
            // Returns null when the chosen language's name element was missing; any other language
            // falls back to the type name.
            if (LS.Lang == Draverio.Common.UI.Enum_Language.English)
                return name_en;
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
        //默认数值量程0字段
        private int defaultdigitalminimum;
        //默认数值量程1字段
        private int defaultdigitalmaximum = 32767;
        //中文名字段
        private string name_cs;
        //英文名字段
        private string name_en;
        //默认数值量程0属性
        public int DefaultDigitalMinimum
        {
            get
            {
                return defaultdigitalminimum;
            }
        }
        //默认数值量程1属性
        public int DefaultDigitalMaximum
        {
            get
            {
                return defaultdigitalmaximum;
            }
        }
        //数值量程备注中文字段
        private string digitdesc_cs;
        //数值量程备注英文字段
        private string digitdesc_en;
        //数值范围属性
        public string DigitDesc
        {
            get
            {
                // Starts from the Chinese text, so languages other than English get it too.
                var result = digitdesc_cs;
                if (LS.Lang == Draverio.Common.UI.Enum_Language.English)
                    result = digitdesc_en;
                if (string.IsNullOrEmpty(result)) return string.Empty;
                // The text is a format string where {0} takes the minimum and {1} the maximum, so
                // "{0}~{1}" with 0 and 32767 gives "0~32767".
                return string.Format(result, DefaultDigitalMinimum, DefaultDigitalMaximum);
            }
        }
    }
}
