using System;

namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// 单点计算管理员实体类
    /// </summary>
    public class MaxCalcPoint
    {
        /// <summary>
        /// 单点点ID
        /// </summary>
        public Int32 Id { get; set; }
        /// <summary>
        /// 计算单元公式
        /// </summary>
        public String Equation { get; set; }
        /// <summary>
        /// 触发设置
        /// </summary>
        public Byte Trigger { get; set; }
        /// <summary>
        /// 快照时间 设定输出值的时间戳
        /// </summary>
        public Byte Timecopy { get; set; }
        /// <summary>
        /// 计算单元的触发周期
        /// </summary>
        public Int32 Period { get; set; }

    }
}
