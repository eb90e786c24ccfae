using System;
using System.Collections.Generic;
using Sellelio.DotNetSDK.Model.Base;

namespace Sellelio.DotNetSDK.Model.Data
{
    /// <summary>
    /// 写入数据返回结果类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EntityResult<T>
    {
        /// <summary>
        /// 成功写入条数
        /// </summary>
        public Int32 SuccessCount;
        /// <summary>
        /// 错误集合
        /// </summary>
        public List<T> ErrorList = new List<T>();
    }
}
