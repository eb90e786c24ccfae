namespace Sellelio.DotNetSDK.Model.Computer
{
    /// <summary>
    /// Both members have the value 0, so a value of this enum cannot tell them apart, and switch
    /// labels on both would not compile as separate cases.
    /// </summary>
    public enum ComputerFlag
    {
        /* define Supplement  */
        Supplement = 0,
        /* define Recalculation */
        Recalculation = 0
    }
}
