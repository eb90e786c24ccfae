/*
 * Pairs a named type's name with a count, and NamedTypeNameToFieldsCount adds an integer ID to the
 * same pair. Count is whatever the filler of the object sets; nothing here computes it from a
 * field list, and it reads zero until assigned.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// 命名类型Count计算类
    /// </summary>
    public class NamedTypeNameToFieldsCountBase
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

        private int __count;
        /// <summary>
        /// 长度
        /// </summary>
        public int Count
        {
            get { return __count; }
            set { __count = value; }
        }
    }

    public class NamedTypeNameToFieldsCount:NamedTypeNameToFieldsCountBase
    {
        private int __id;
        /// <summary>
        /// Id
        /// </summary>
        public int ID
        {
            get { return __id; }
            set { __id = value; }
        }
    }
}
