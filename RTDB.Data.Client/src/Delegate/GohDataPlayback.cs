using System;
using System.Runtime.InteropServices;

namespace RTDB.Data.Client.Delegate
{
    /*历史回放API*/
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate UInt32 GohDataPlayback(int count, IntPtr ids, IntPtr datetimes, IntPtr ms, IntPtr values, IntPtr states, IntPtr qualities, IntPtr errors);
}
