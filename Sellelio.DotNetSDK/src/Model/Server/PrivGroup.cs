namespace Sellelio.DotNetSDK.Model.Server
{
    /// <summary>
    /// Privilege levels rise with their value, from NO (-1) through RO (0), DW (1) and TA (2) up to
    /// SA (3). NO is the only negative value, and RO is the default(PrivGroup) value, not NO.
    /// </summary>
    public enum PrivGroup
    {
        //UserPriv
        //{{{{define NO -1}}}}
        NO = -1,
        //{{{{define RO 0}}}}
        RO = 0,
        //{{{{define DW 1}}}}
        DW = 1,
        //{{{{define TA 2}}}}
        TA = 2,
        //{{{{define SA 3}}}}
        SA = 3,
    }
}
