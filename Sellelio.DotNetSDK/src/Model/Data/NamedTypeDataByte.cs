/*
 * Carries a named-type point's value as raw bytes with the common fields.
 */
using System;

namespace Sellelio.DotNetSDK.Model.Data
{
    /// <summary>
    /// 命名类型点数据-byte数组格式的数据，用来封装Value
    /// </summary>
    public class NamedTypeDataByte : NamedTypeDataCommon
    {

        public Byte[] Value { get; set; }
    }
}
