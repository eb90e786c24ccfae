using System;
using Sellelio.DotNetSDK.Model.Base;

namespace Sellelio.DotNetSDK.Model.Data
{
    /// <summary>
    /// 命名类型值类
    /// </summary>
    public class NamedTypeFieldValue
    {
        /// <summary>
        /// 每个结构中的名称字段
        /// </summary>
        public String FieldName { get; set; }
        /// <summary>
        /// 字段类型
        /// </summary>
        public DataType FieldType { get; internal set; }
        /// <summary>
        /// 字段长度
        /// </summary>
        public int FieldLength { get; internal set; }
        /// <summary>
        /// The value is untyped. FieldType and FieldLength, which only this assembly can set,
        /// describe how to read it.
        /// </summary>
        public Object Value { get; set; }
    }
}
