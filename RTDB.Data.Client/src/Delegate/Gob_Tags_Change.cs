using System;
using System.Runtime.InteropServices;

namespace RTDB.Data.Client.Delegate
{
    /*标签更改API*/
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate UInt32 Gob_Tags_Change_Delegate(int count, IntPtr ids, int what);
}
