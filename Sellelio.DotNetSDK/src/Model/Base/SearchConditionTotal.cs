/*
 * Extends SearchCondition with a point type, a time accuracy, a text type filter and a search mask
 * with its value. The constructor sets PointType to Every and TimeAccuracy to -1, so an
 * unconfigured search starts from those values instead of the enum's zero value and 0. The mask
 * and the strings keep their defaults until assigned.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    public class SearchConditionTotal:SearchCondition
    {
        private PointType _PointType;
        private int _TimeAccuracy;

        public SearchConditionTotal()
        {
            this._PointType = PointType.Every;
            // -1 is the sentinel described on TimeAccuracy; any other number, including 0, is
            // stored as given.
            this._TimeAccuracy = -1;
        }

        /// <summary>
        /// ValueTypeString is kept separately from PointType and is not derived from it, so the two
        /// can disagree.
        /// </summary>
        private string __valueTypeString;
        /// <summary>
        /// 类型
        /// </summary>
        public string ValueTypeString
        {
            get { return __valueTypeString; }
            set { __valueTypeString = value; }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public PointType PointType
        {
            get { return _PointType; }
            set { _PointType = value; }
        }
        /// <summary>
        /// -1为表时精度
        /// </summary>
        public int TimeAccuracy
        {
            get { return _TimeAccuracy; }
            set { _TimeAccuracy = value; }
        }

        private SearchMask __searchCondition;
        /// <summary>
        /// 搜索掩码
        /// </summary>
        public SearchMask SearchCondition
        {
            get { return __searchCondition; }
            set { __searchCondition = value; }
        }

        private string __searchMaskValue;
        /// <summary>
        /// 搜索掩码值
        /// </summary>
        public string SearchMaskValue
        {
            get { return __searchMaskValue; }
            set { __searchMaskValue = value; }
        }

    }


}
