/*
 * Represents a slave entry in the local bus configuration and keeps a reference to the
 * MasterConfig it belongs to, supplied at construction or through the Master property. The base
 * class does the rest of the work. The master is not written by GetObjectData, and neither the
 * serialization constructor nor OnDeserialized sets it, so a deserialized instance has a null
 * Master until one is assigned.
 */
using Draverio.Common.MotionControls.Bus;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Bus
{
    /// <summary>
    /// 从站配置
    /// </summary>
    public class SlaveConfig :
        ConfigBase
        , ISlaveConfig
    {
        #region 字段
        //所从属的主站
        private MasterConfig master;
        #endregion

        #region 构造函数
        //构造函数
        public SlaveConfig(LocalBusConfig _parent,MasterConfig _master)
            :base(_parent)
        {
            //记忆
            this.master = _master;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose()
        {
            //执行基类函数
            base.Dispose();

            //清理主站引用
            this.master = null;
        }
        #endregion

        #region 属性
        //主站
        public MasterConfig Master
        {
            get
            {
                // Returns the same MasterConfig reference that was passed in or last set.
                return master;
            }
            set
            {
                // Assigning through the property calls IvProp for "Master"; the constructor and
                // Dispose set the field directly, without notification.
                _SetMaster(value);
            }
        }
        IMasterConfig ISlaveConfig.Master
        {
            get 
            {
                // Gives ISlaveConfig callers the same master typed as IMasterConfig, read-only.
                return Master;
            }
        }
        #endregion
        
        #region SET
        //设置主站
        protected void _SetMaster(MasterConfig value)
        {
            master = value;
            this.IvProp("Master");
        }
        #endregion

        #region Deserialize
        /// <summary>
        /// 反序列化完成
        /// </summary>
        public override void OnDeserialized()
        {
            // Nothing specific to this class is read here. Only base members are restored, and
            // only when _serialinfo is not null.
            var _info = this._serialinfo;
            if (_info == null) return;

            //载入基类的反序列化成员信息
            base.OnDeserialized();
        }
        #endregion

        #region 序列化构造函数
        /// <summary>
        /// 序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected SlaveConfig(
SerializationInfo info,
StreamingContext context
)
            : base(info, context)
        {

        }
        #endregion

        #region ISerializable成员
        /// <summary>
        /// GetObjectData 接口实现
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(
SerializationInfo info,
StreamingContext context
)
        {
            //执行基类的属性序列化
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
