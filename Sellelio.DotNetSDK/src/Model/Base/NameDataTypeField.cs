/*
 * Describes one field of a named type as a name, a DataType, a length and a text description.
 * NamedType keeps a List of these, and NamedTypePoint keeps an array of them. Every property
 * passes straight through to its field, so nothing ties the values together or rejects empty
 * names.
 */
using System;

namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// 命名类型字段
    /// </summary>
    public  class NameDataTypeField
    {
        private string __FieldName;
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName
        {
            get
            {
                return __FieldName;
            }
            set
            {
                __FieldName = value;
            }
        }

        private DataType __type;
        /// <summary>
        /// 类型
        /// </summary>
        public DataType Type
        {
            get
            {
                return __type;
            }
            set
            {
                __type = value;
            }
        }

        /// <summary>
        /// Length is kept as given, even zero or negative. It is not derived from Type or checked
        /// against it here.
        /// </summary>
        private int __Length;
        /// <summary>
        /// 长度 
        /// </summary>
        public int Length
        {
            get
            {
                return __Length;
            }
            set
            {
                __Length = value;
            }
        }

        private string __Desc;
        /// <summary>
        /// 描述
        /// </summary>
        public string Desc
        {
            get
            {
                return __Desc;
            }
            set
            {
                __Desc = value;
            }
        }
    }
}
