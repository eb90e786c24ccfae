/*
 * Callback type for float snapshot subscriptions; it receives each batch of changed values.
 */
using Sellelio.DotNetSDK.Model.Data;

namespace Sellelio.DotNetSDK.Model
{
    public delegate void FloatDataChangeDelegate(Entity<FloatData> list);
}
