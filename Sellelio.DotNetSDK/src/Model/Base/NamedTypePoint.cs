/*
 * Gathers what is sent to add a point of a named type: the type's name, its field definitions, a
 * description, and the point's BasePoint and ScanPoint settings. The constructor creates both
 * point parts, so they are non-null after construction. Fields and the two strings stay null until
 * assigned.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// 命名类型添加类请求实体
    /// </summary>
    public class NamedTypePoint
    {
        private string __namedTypeName;
        /// <summary>
        /// 命名类型名
        /// </summary>
        public string NamedTypeName
        {
            get { return __namedTypeName; }
            set { __namedTypeName = value; }
        }

        private NameDataTypeField[] __fields;
        /// <summary>
        /// 列名
        /// </summary>
        public NameDataTypeField[] Fields
        {
            get { return __fields; }
            set { __fields = value; }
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

        public NamedTypePoint()
        {
            // Both parts are fresh instances, so ScanPoint.UserInts already has two zeroed slots
            // while the other ScanPoint arrays remain null.
            BasePoint = new BasePoint();
            ScanPoint = new ScanPoint();
        }

        private BasePoint __basePoint;
        /// <summary>
        /// 基本属性
        /// </summary>
        public BasePoint BasePoint
        {
            get { return __basePoint; }
            set { __basePoint = value; }
        }

        private ScanPoint __scanPoint;
        /// <summary>
        /// 扫描属性
        /// </summary>
        public ScanPoint ScanPoint
        {
            get { return __scanPoint; }
            set { __scanPoint = value; }
        }
    }

}
