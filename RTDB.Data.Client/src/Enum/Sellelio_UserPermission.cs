namespace RTDB.Data.Client.Enum
{
    /// <summary>
    /// 用户权限（与 PrivGroup 相同的级别）
    /// </summary>
    public enum Sellelio_UserPermission
    {
        NO = -1,
        RO = 0,
        DW = 1,
        TA = 2,
        SA = 3,
    }
}
