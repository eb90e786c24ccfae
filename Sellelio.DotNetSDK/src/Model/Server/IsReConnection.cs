namespace Sellelio.DotNetSDK.Model.Server
{
    /// <summary>
    /// There are only two states: 0 for NOCONNECTION and 1 for RECONNECTION.
    /// </summary>
    public enum IsReConnection
    {
        //IS_ReConnection
        //{{{{define NOCONNECTION 0}}}}
        NOCONNECTION = 0,
        //{{{{define RECONNECTION 1}}}}
        RECONNECTION = 1,
    }
}
