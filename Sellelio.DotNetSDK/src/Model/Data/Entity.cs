/*
 * Wraps a list of results of type T together with a separate Count.
 */
using Sellelio.DotNetSDK.Model.Base;
using System.Collections.Generic;

namespace Sellelio.DotNetSDK.Model.Data
{
    public class Entity<T>
    {
        private List<T> __Data;

        public List<T> Data
        {
            get { return __Data; }
            set { __Data = value; }
        }

        /// <summary>
        /// 默认值为零
        /// 配置响应实体时必须配置 Count
        /// </summary>
        private int __Count;

        public int Count
        {
            get { return __Count; }
            set { __Count = value; }
        }

        /// <summary>
        /// Starts with an empty list and Count 0. Count does not follow Data, so a list holding 3
        /// items still reports 0 until Count is set.
        /// </summary>
        public Entity()
        {
            this.Data = new List<T>();
            this.Count = 0;
        }
    }
}
