namespace ServerSuperIO.Business.Services
{
    /// <summary>
    /// Marks the configuration services, each a thin layer over a Repository of one entity.
    /// </summary>
    public interface IBaseService
    {
    }
}
