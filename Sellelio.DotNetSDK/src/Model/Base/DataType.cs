namespace Sellelio.DotNetSDK.Model.Base
{
	/// <summary>
	/// Tag数据类型
	/// </summary>
    public enum DataType
    {
        /// <summary>
        /// Numeric values identify the type and must keep their current numbers.
        /// </summary>
        BOOL = 0,
		/// <summary>
		/// 无符号8位整数
		/// </summary>
		UINT8 = 1,
		/// <summary>
		/// 8位整数
		/// </summary>
		INT8 = 2,
		/// <summary>
		/// 字符
		/// </summary>
		CHAR = 3,
		/// <summary>
		/// 无符号16位整数
		/// </summary>
		UINT16 = 4,
		/// <summary>
		/// 16位整数
		/// </summary>
		INT16 = 5,
		/// <summary>
		/// 32位无符号整数
		/// </summary>
		UINT32 = 6,
		/// <summary>
		/// 32位整数
		/// </summary>
		INT32 = 7,
		/// <summary>
		/// 64位整数
		/// </summary>
		INT64 = 8,
		/// <summary>
		/// 16位浮点数
		/// </summary>
		REAL16 = 9,
		/// <summary>
		/// 32位浮点数
		/// </summary>
		REAL32 = 10,
		/// <summary>
		/// 双精度浮点数
		/// </summary>
		REAL64 = 11,
		/// <summary>
		/// 坐标类型
		/// </summary>
		COOR = 12,
		/// <summary>
		/// 字符串类型
		/// </summary>
		STRING = 13,
		/// <summary>
		/// blob类型
		/// </summary>
		BLOB = 14,
		/// <summary>
		/// NamedTypeT and DateTime extend the list after BLOB; new types should be appended after
		/// them.
		/// </summary>
		NamedTypeT =15,
		DateTime =16
    }
}
