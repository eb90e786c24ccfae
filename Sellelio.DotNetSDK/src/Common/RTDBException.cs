/*
 * An exception type that keeps its own message, stack trace and source fields and returns them in
 * place of the base Exception values.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Diagnostics;

namespace Sellelio.DotNetSDK.Common
{
    [Serializable]
    public class RTDBException : Exception, ISerializable
    {
        #region 成员变量
        String _message = String.Empty;
        String _stackTrace = String.Empty;
        String _source = String.Empty;
        #endregion

        #region 构造方法
        /// <summary>
        /// The message is stored only in _message; the base constructor receives nothing, so only
        /// the overridden Message exposes it.
        /// </summary>
        public RTDBException(String message)
        {
            _message = message;
        }

        #endregion
        #region 重写异常的标准成员
        /// <summary>
        /// _stackTrace is never assigned after its empty initial value, so this returns an empty
        /// string.
        /// </summary>
        public override String StackTrace
        {
            get { return _stackTrace; }
        }
        public override string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }
        public override string Message
        {
            get { return _message; }
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
    }
}
