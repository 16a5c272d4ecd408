/*
 * Declares the service lifecycle contract: a name, whether the service is a singleton, calls to
 * initialize and stop it, and a user tracking string.
 */
namespace Services.Interfaces
{

    ///////////////////////////////////////////////////////////////// 
    //
    //
    //  IBusinessApplicationService: 
    //
    //
    /////////////////////////////////////////////////////////////////

    public interface IBusinessApplicationService
    {
        string Name { get; }
        bool IsSingleton { get; }
        void InitService();
        void StopService();
        string UserTrackingInfo { get; set; }
    }
}
