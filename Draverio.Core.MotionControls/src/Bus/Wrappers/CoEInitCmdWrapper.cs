/*
 * Wraps one CoE init command (its index, subindex, data bytes, comment and the transitions it
 * applies to) as an editable object that raises PropertyChanged when its setters are used. It can
 * be filled from a parsed IInitCmd_CoE or restored from serialized data. It also builds display
 * text for the transitions, the index pair and the data. Deserialization happens in two steps: the
 * serialization constructor only stores the SerializationInfo, and OnDeserialized must be called
 * afterwards to fill the fields.
 */
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{

    /// <summary>
    /// CoE配置命令仿装器
    /// </summary>
    [Serializable]
    public class CoEInitCmdWrapper
        : ICoEInitCmdWrapper
    {
        //命令有效的过渡阶段
        private List<Transition> transitions;

        //索引
        private HexDecValue index;

        //子索引
        private HexDecValue subindex;

        //数据
        private HexData data;

        //备注
        private string comment;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CoEInitCmdWrapper()
        {
            // Instances built through this constructor start with an empty list. The serialization
            // constructor does not chain here, so in that case transitions stays null until
            // OnDeserialized assigns it.
            this.transitions = new List<Transition>();
        }

        //构造函数
        public CoEInitCmdWrapper(IInitCmd_CoE origin_cmd)
            :this()
        {
            //复制过渡阶段
            if (origin_cmd.Transitions != null)
            {
                // Each item is added to this object's own list, so adding or removing transitions
                // here later leaves origin_cmd's collection unchanged. A null source collection
                // leaves the list empty.
                foreach (var _transition in origin_cmd.Transitions)
                {
                    this.transitions.Add(_transition);
                }
            }

            //复制索引
            this.index = origin_cmd.Index;

            //复制子索引
            this.subindex = origin_cmd.SubIndex;

            //复制数据
            this.data = origin_cmd.Data;

            //复制备注
            this.comment = origin_cmd.Comment;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            //清理过渡阶段
            this.transitions.Clear();
        }

        //过渡阶段
        public IList<Transition> Transitions
        {
            get
            {
                // Returns the live list itself; callers that change it change this command, and no
                // IvProp call is made.
                return this.transitions;
            }
        }

        //索引
        public HexDecValue Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                // Each setter stores the value and then calls IvProp with the property's name.
                IvProp("Index");
            }
        }

        //子索引
        public HexDecValue SubIndex
        {
            get
            {
                return subindex;
            }
            set
            {
                subindex = value;
                IvProp("SubIndex");
            }
        }

        //数据
        public HexData Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                IvProp("Data");
            }
        }

        //备注
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
                IvProp("Comment");
            }
        }

        //过渡阶段(用于显示)
        public string ShowTransition
        {
            get
            {
                // Joins the transitions with commas and no spaces: two transitions A and B give
                // "A,B", and an empty list gives an empty string.
                var _sb = new StringBuilder();
                foreach (var _transition in transitions)
                {
                    if (_sb.Length == 0)
                    {
                        _sb.Append(_transition);
                    }

                    else
                    {
                        _sb.Append(string.Format(",{0}", _transition));
                    }
                }

                return _sb.ToString();
            }
        }

        //协议类型(用于显示)
        public string Protocol
        {
            get
            {
                return "CoE";
            }
        }

        //索引(用于显示)
        public string ShowIndex
        {
            get
            {
                // Formats the index as four hex digits and the subindex as two. For example,
                // 0x6060 with subindex 0 gives "0x6060:00".
                return string.Format("0x{0:X4}:{1:X2}", this.index.Value,this.subindex.Value);
            }
        }

        //数据(用于显示)
        public string ShowData
        {
            get
            {
                // A null or empty data array gives an empty string. One, two or four bytes are
                // shown as hex plus decimal, with multi-byte values read by BitConverter in
                // machine byte order; on a little-endian machine, bytes 34 12 give "0x1234
                // (4660)". Any other length goes to QConverter_SHex_Bytes.
                if (this.data.Data == null || this.data.Data.Length == 0)
                { return string.Empty; }
                else if (this.data.Data.Length == 1)
                { return string.Format("0x{0:X2} ({1})",data.Data[0],data.Data[0]);}
                else if (this.data.Data.Length == 2)
                { return string.Format("0x{0:X4} ({1})", BitConverter.ToUInt16(data.Data, 0), BitConverter.ToUInt16(data.Data,0)); }
                else if (this.data.Data.Length == 4)
                { return string.Format("0x{0:X8} ({1})", BitConverter.ToUInt32(data.Data, 0), BitConverter.ToUInt32(data.Data, 0)); }
                
                //默认返回
                return new Common.Converters.Objects.QConverter_SHex_Bytes(false, true).ToSource(this.data.Data);
            }
        }
        #region 反序列化
        //SerializationInfo
        private SerializationInfo _info;

        /// <summary>
        /// 反序列化完成
        /// </summary>
        public void OnDeserialized()
        {
            // _info is cleared at the end of this method, so a second call returns here and does
            // nothing.
            if (this._info == null) return;
            var _info = this._info;
            // Only the transitions have a fallback: any exception while reading them leaves a list
            // holding just Transition.IP. A missing or wrong key for any other member throws out
            // of this method.
            try
            {
                //过渡阶段
                transitions = (List<Transition>)_info.GetValue("Transitions", typeof(List<Transition>));
            }
            catch (Exception)
            {
                transitions = new List<Transition>() { Transition.IP };
            }

            //索引
            index = (HexDecValue)_info.GetValue("Index", typeof(HexDecValue));

            //子索引
            subindex = (HexDecValue)_info.GetValue("SubIndex", typeof(HexDecValue));

            //数据
            data = (HexData)_info.GetValue("Data", typeof(HexData));

            //备注
            comment = _info.GetString("Comment");

            //清除SerializationInfo
            this._info = null;
        }
        #endregion

        #region 序列化
        /// <summary>
        /// 构造函数(用于序列化成员)
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected CoEInitCmdWrapper(
SerializationInfo info,
StreamingContext context
)
        {
            // Only the info is kept; all fields, transitions included, stay unset until
            // OnDeserialized reads them.
            this._info = info;
        }

        /// <summary>
        /// GetObjectData 接口实现
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(
SerializationInfo info,
StreamingContext context
)
        {
            //过渡阶段
            info.AddValue("Transitions", transitions, typeof(List<Transition>));

            //索引
            info.AddValue("Index", index);

            //子索引
            info.AddValue("SubIndex", subindex);

            //数据
            info.AddValue("Data", data);

            //备注
            info.AddValue("Comment", comment);
        }
        #endregion

        #region INotify 接口
        /// <summary>
        /// INotify接口
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 引发属性值改变
        /// </summary>
        /// <param name="propname"></param>
        protected void IvProp(string propname)
        {
            // With no handlers attached, nothing is raised.
            if (this.PropertyChanged == null) return;
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propname));
        }

        /// <summary>
        /// 引发属性值改变
        /// </summary>
        /// <param name="propname"></param>
        public void RaisePropertyChanged(string propname)
        {
            // Public access to IvProp, so code outside this class can announce a property change
            // by name.
            IvProp(propname);
        }
        #endregion
    }
}
