/*
 * Turns numeric server error codes into readable strings through NetFunctions.FormatMessage, and
 * RTDBException messages are built from the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RTDB.Data.Client;

namespace Sellelio.DotNetSDK.Common
{
    /// <summary>
    /// 错误码信息获取类
    /// </summary>
    [Serializable]
    public static class RTDBError
    {
        #region 成员变量
        private static Dictionary<UInt32, String> _error = new Dictionary<UInt32, string>(); //错误码存储字典
        #endregion

        #region 错误码提示
        private static String FormatMessage(UInt32 ecode)
        {
            StringBuilder printBuf = new StringBuilder(1024);
            StringBuilder extInfo = new StringBuilder(1024);
            // Both buffers have a capacity of 1024, matching the length passed; only printBuf goes
            // into the returned text.
            NetFunctions.FormatMessage(ecode, printBuf, extInfo, 1024);
            return String.Format("错误码为：{0};错误信息为：{1}", ecode, printBuf);
        }
        #endregion

        #region 外部访问接口 ErrorIds
        public static String GetError(UInt32 errorId)
        {
            return FormatMessage(errorId);
        }
        /// <summary>
        /// Returns the message for the first nonzero code, e.g. {0, 5, 7} formats 5; an all-zero or
        /// empty array gives "未知错误!".
        /// </summary>
        public static String GetError(UInt32[] errorIds)
        {
            foreach (UInt32 errorId in errorIds)
            {
                if (errorId != 0)
                {
                    return FormatMessage(errorId);
                }
            }
            return "未知错误!";
        }
        #endregion


    }
}
