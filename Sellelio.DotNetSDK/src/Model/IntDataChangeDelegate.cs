/*
 * Callback type for int snapshot subscriptions; it receives each batch of changed values.
 */
using Sellelio.DotNetSDK.Model.Data;

namespace Sellelio.DotNetSDK.Model
{
    public delegate void IntDataChangeDelegate(Entity<IntData> list);
}
