/*
 * Declares one history computation over an id array and a begin-to-end time range, selected by a
 * ComputerFlag.
 */
using System;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Model.Computer;
using Sellelio.DotNetSDK.Model.Data;
using RTDB.Data.Client;

namespace Sellelio.DotNetSDK.Inter
{
    public interface IComputer
    {
        Entity<ComputerEntity> ComputeHistory(int[] ids, ComputerFlag flag, DateTime beginTime, DateTime endTime);
    }
}
