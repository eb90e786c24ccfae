/*
 * Runs a history computation for a set of ids over a time range through the connection's native
 * handle, then turns the per-id error codes into entities. A nonzero overall result throws
 * RTDBException; otherwise every requested id gets one entity.
 */
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Inter;
using Sellelio.DotNetSDK.Model.Computer;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Util;
using RTDB.Data.Client;
using System;

/// <summary>
/// description:处理计算统计
/// </summary>
namespace Sellelio.DotNetSDK.Impl
{
    public class ComputerImpl : IComputer
    {
        RTDBConnection _connection;
        
        public ComputerImpl(RTDBConnection conn)
        {
            _connection = conn;
        }

        private void GetErrorMessage(UInt32 _result)
        {
            if (_result != 0)
            {
                throw new RTDBException(RTDBError.GetError(_result));
            }
        }

        public Entity<ComputerEntity> ComputeHistory(int[] ids, ComputerFlag flag,
            DateTime beginTime, DateTime endTime)
        {
            if (ids == null)
            {
                // A null id array is rejected before any native call.
                throw new RTDBException(RTDBError.GetError(4293929726u));
            }
            int len = ids.Length;
            // Keeps the requested length, since len is passed by ref and may be rewritten by the
            // native call.
            int count = len;
            int beginT = RTDBConvert.ConvertToSeconds(beginTime);
            // Both fractional parts are zero, so only whole seconds reach the computation.
            short beginFracT = 0;
            int endT = RTDBConvert.ConvertToSeconds(endTime);
            short endFracT = 0;
            UInt32[] errorCodes = new UInt32[len];
            UInt32 _result = ComputeFunctions.ComputeHistory(_connection.Handler, ref len, (short)flag,
                beginT, beginFracT, endT, endFracT, ids, errorCodes);
            if (_result != 0)
            {
                throw new RTDBException(RTDBError.GetError(_result));
            }
            Entity<ComputerEntity> entity = new Entity<ComputerEntity>();
            for (int i = 0; i < count; i++)
            {
                entity.Data.Add(new ComputerEntity()
                {
                    Error = errorCodes[i]
                });
            }
            // Count is the length written back by the native call, which can differ from the
            // number of entities added.
            entity.Count = len;
            return entity;
        }
    }
}
