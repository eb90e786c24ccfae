namespace Sellelio.DotNetSDK.Model.Computer
{
    public enum ComputerFlag
    {
        /* define Supplement  */
        Supplement = 0,
        /* define Recalculation */
        Recalculation = 1
    }
}
