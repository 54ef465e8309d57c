/*
 * Writes a decoded project to an XML file. Under Root, Networks holds one Network element per
 * main-ladder network, each filled by LadNet.Save, and VariableTables holds one Variable element
 * per table entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Draverio.Common;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

using Draverio.Core;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;

namespace LLMLADDecoder
{
    /// <summary>
    /// 大语言模型的梯形图 文件输出编码器
    /// </summary>
    public class FileOutEncoder : IDisposable
    {

        //构造函数
        public FileOutEncoder()
        {
        }
        //析构函数
        public void Dispose()
        {
        }

        /// <summary>
        /// 文件编码
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public void Encode(
            string filename, IProject pro, IList<IValInfo>? info_tables
            )
        {
            // An exception is thrown before any file is written when the main program is not a
            // Lad.
            if (pro.Main as Lad == null)
            {
                throw new Exception("生成的工程里没有主程序。");
            }
            Lad lad = pro.Main as Lad;


            XDocument file = new XDocument();
            XElement root = new XElement("Root");
            XElement ele_nets = new XElement("Networks");
            XElement ele_vts = new XElement("VariableTables");

            //主程序的梯形图网络
            foreach(LadNet net in lad.Nets)
            {
                XElement ele_net = new XElement("Network");
                net.Save(ele_net);
                ele_nets.Add(ele_net);
            }
            //变量表
            if (info_tables != null)
            {
                // Each entry is cast to ValInfo, so an IValInfo of another class throws
                // InvalidCastException; SetAttributeValue leaves out attributes whose value is
                // null.
                foreach (ValInfo info in info_tables)
                {
                    XElement ele_info = new XElement("Variable");
                    ele_info.SetAttributeValue("Label", info.Label);
                    ele_info.SetAttributeValue("Address", info.Address);
                    ele_info.SetAttributeValue("Comment", info.Comment);
                    ele_vts.Add(ele_info);
                }
            }

            // Both sections are always written, empty when there are no networks or variables.
            root.Add(ele_nets);
            root.Add(ele_vts);
            file.Add(root);

            file.Save(filename);
        }

    }

}
