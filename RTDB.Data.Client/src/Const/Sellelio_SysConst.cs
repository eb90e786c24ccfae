namespace RTDB.Data.Client.Const
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Sellelio_SysConst
    {
        /// <summary>
        /// Sizes are fixed buffer lengths that must match the native library's struct layouts;
        /// changing one here does not change the native side and misaligns every struct that uses
        /// it.
        /// </summary>
        public const int SELLELIO_TAG_SIZE = 80;/*对象名字大小*/
        public const int SELLELIO_DESC_SIZE = 100;/*对象描述*/
        public const int SELLELIO_UNIT_SIZE = 20;/*单位大小*/
        public const int SELLELIO_USER_SIZE = 20;/*用户名大小*/
        public const int SELLELIO_SOURCE_SIZE = 256;/*数据源大小*/
        public const int SELLELIO_INSTRUMENT_SIZE = 50;/*PPID大小*/
        public const int SELLELIO_LOCATIONS_SIZE = 5;/*Location大小*/
        public const int SELLELIO_USERINT_SIZE = 2;/*UserInt大小*/
        public const int SELLELIO_USERREAL_SIZE = 2;/*UserReal大小*/
        public const int SELLELIO_EQUATION_SIZE = 2036;/*表达式最大长度*/
        public const int SELLELIO_TYPE_NAME_SIZE = 21;/*自定义类型名字长度*/
 
        /// <summary>
        /// The PACK_OF values are sizes tied to native struct layouts, not counts; keep them equal
        /// to the native definitions.
        /// </summary>
        public const int SELLELIO_PACK_OF_SNAPSHOT = 4; /*对齐大小 快照 */
        public const int SELLELIO_PACK_OF_POINT = 5;/* 对齐大小 点 */
        public const int SELLELIO_PACK_OF_BASE_POINT = 74;/* 对齐大小 基本点 */
        public const int SELLELIO_PACK_OF_SCAN = 164;/*对齐大小 扫描点 */
        public const int SELLELIO_PACK_OF_CALC = 0;/*对齐大小 计算点 */

        public const int SELLELIO_FILE_NAME_SIZE = 64;/*文件名长度*/
        public const int SELLELIO_PATH_SIZE = 956;/*路径名长度*/
        public const int SELLELIO_MAX_USER_COUNT = 100;/*用户列表大小 */
        public const int SELLELIO_MAX_AUTH_COUNT = 100;/*授权列表大小 */
        public const int SELLELIO_MAX_BLACKLIST_LEN = 100;/*黑名单列表大小 */
        /// <summary>
        /// Upper bound on ids passed to a single snapshot subscription call.
        /// </summary>
        public const int SELLELIO_MAX_SUBSCRIBE_SNAPSHOTS = 1000;/*最大允许订阅的点的个数*/
        public const int SELLELIO_MAX_HOSTNAME_SIZE = 1024;/*主机名大小 */
        public const int SELLELIO_MAX_PATH = 2048;/*最大路径 */
        public const int SELLELIO_ARVEX_MAX = 99;/*最大的算术扩展值*/

        public const int SELLELIO_API_MAJOR_VERSION = 2;/*API 主版本 */
        public const int SELLELIO_API_MINOR_VERSION = 1;/*API 次版本*/
        public const int SELLELIO_API_BETA_VERSION = 0;/*API Beta版本 */

        /// <summary>
        /// Larger than SELLELIO_EQUATION_SIZE; the two limits are distinct and should not be merged.
        /// </summary>
        public const int SELLELIO_MAX_EQUATION_SIZE = 63488;/* 最大表达式大小 */

        public const int SELLELIO_PACK_OF_MAX_CALC = 2036;/*对齐大小 最大计算点 */
    }
}
