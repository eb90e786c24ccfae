using System;

namespace Sellelio.DotNetSDK.Model.Data
{
    /// <summary>
    /// 命名类型数据基本类
    /// </summary>
    public class NamedTypeDataCommon
    {
        /// <summary>
        /// 点编号
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 毫秒
        /// </summary>
        public Int16 Ms { get; set; }
        /// <summary>
        /// 质量码
        /// </summary>
        public Model.Quality Qualitie { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public UInt32 Error { get; set; }
        /// <summary>
        /// 命名结构数据长度
        /// </summary>
        public Int16 Len { get; set; }
    }
}
