/*
 * Adds a list of NamedTypeFieldValue entries to what NamedTypeDataCommon provides. The list is
 * null until assigned, since no constructor here creates it.
 */
using Sellelio.DotNetSDK.Model.Base;
using System.Collections.Generic;

namespace Sellelio.DotNetSDK.Model.Data
{
    /// <summary>
    /// 命名类型值类
    /// </summary>
    public  class NamedTypeDataModel : NamedTypeDataCommon
    {
        private List<NamedTypeFieldValue> __values;
        /// <summary>
        /// 数据
        /// </summary>
        public List<NamedTypeFieldValue> Value
        {
            get { return __values; }
            set { __values = value; }
        }
    }
}
