/*
 * Holds the text filters for a point search: tag, table, description, source, unit and instrument.
 * Each is a plain string that stays null until set. Nothing here combines or validates them, so
 * how a null or empty filter is treated is decided by the code that reads the object.
 * SearchConditionTotal extends it with type, time and mask settings.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    public class SearchCondition
    {
        private string __tag;
        /// <summary>
        /// Tag
        /// </summary>
        public string Tag
        {
            get { return __tag; }
            set { __tag = value; }
        }

        private string __table;
        /// <summary>
        /// 标签所属表明
        /// </summary>
        public string Table
        {
            get { return __table; }
            set { __table = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        private string __desc;

        public string Desc
        {
            get { return __desc; }
            set { __desc = value; }
        }

        private string __source;
        /// <summary>
        /// 源
        /// </summary>
        public string Source
        {
            get { return __source; }
            set { __source = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        private string __unit;

        public string Unit
        {
            get { return __unit; }
            set { __unit = value; }
        }

        private string __instrument;
        /// <summary>
        /// 仪器
        /// </summary>
        public string Instrument
        {
            get { return __instrument; }
            set { __instrument = value; }
        }
    }
}
