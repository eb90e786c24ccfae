namespace RTDB.Data.Client
{
    /// <summary>
    /// 历史数据接口的结果码
    /// </summary>
    public enum HistorianError : uint
    {
        /*标签点不存在*/
        HISTORIAN_C_RESULT_POINT_NOT_FOUND = 0xFFFF2001,
        /*时间范围内没有数据*/
        HISTORIAN_C_RESULT_NO_DATA_FOUND = 0xFFFF2002,
    }
}
