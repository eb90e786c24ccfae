using System;
using System.Runtime.InteropServices;

namespace RTDB.Data.Client.Delegate
{
    /*快照更改API*/
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate UInt32 Gos_Data_Change_Delegate(int count, IntPtr ids, IntPtr datetimes, IntPtr ms, IntPtr values, IntPtr states, IntPtr qualities, IntPtr errors);
}
