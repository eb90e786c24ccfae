namespace Sellelio.DotNetSDK.Model.Historian
{
    /************************************************************************/
    /* HisMode*/
    /************************************************************************/
    public enum HistorianMode {
        /* define NEXT */
        NEXT = 0,
        /* define PREVIOUS */
        PREVIOUS = 1,
        /* define EXACT */
        EXACT = 2,
        /* define INTER */
        INTER = 3
    }
}
