/*
 * Names a type and lists its fields with a description. No constructor allocates the list, so
 * TypeFields is null until assigned, and callers must set a List before adding fields.
 */
using System.Collections.Generic;

namespace Sellelio.DotNetSDK.Model.Base
{
    public class NamedType
    {
        private string __name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return __name; }
            set { __name = value; }
        }

        private List<NameDataTypeField> __names;
        /// <summary>
        /// 字段
        /// </summary>
        public List<NameDataTypeField> TypeFields
        {
            get { return __names; }
            set { __names = value; }
        }

        private string __desc;
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc
    {
      get { return __desc; }
      set { __desc = value; }
    }
    }
}
