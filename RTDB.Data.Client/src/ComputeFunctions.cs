using RTDB.Data.Client.Struct;

namespace RTDB.Data.Client
{
    /// <summary>
    /// 历史计算功能函数，用于查询各种实时值，历史值，事件列表，汇总值，插值，数据库状态等相关的函数。
    /// </summary>
    public class ComputeFunctions
    {
        /// <summary>
        /// The single import below resolves this file on its first call. Its ids and errors arrays
        /// are blittable, so native code writes into them directly, and both must hold at least
        /// count elements.
        /// </summary>
        private const string API_DLL = "goldenapi.dll";
        /// <summary>
        /// The EntryPoint below is written out in full, so this prefix does not affect which export
        /// is bound.
        /// </summary>
        private const string com_header = "goe_";
        /// <summary>
        /// 计算一个或多个点的最大值、最小值、平均值、总合值、标准方差、时间加权合计值、品质。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">返回时为实际计算的点个数。</param>
        /// <param name="flag">计算方法（见下表）。</param>
        /// <param name="datetime1">开始时间。</param>
        /// <param name="ms1">开始时间的毫秒部分。0到999</param>
        /// <param name="datetime2">结束时间。</param>
        /// <param name="ms2">结束时间的毫秒部分。0到999。</param>
        /// <param name="ids">点标识列表。</param>
        /// <param name="errors">返回时是错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [System.Runtime.InteropServices.DllImport(API_DLL ,EntryPoint = "goe_compute_history")]
        public static extern uint ComputeHistory(int handle, ref int count, short flag,
                              int datetime1, short ms1, int datetime2, short ms2, int[] ids, System.UInt32[] errors);
    }
}
