/*
 * Lists eleven web service URL and endpoint codes, numbered 0 to 10 in declaration order.
 */
namespace Autodesk.AutoCAD.Internal
{
    public enum WebServicesRequestUrlCode
    {
        AccountServerUrl,
        LoggedInUrlEndPoint,
        RegisterEndPoint,
        UpdateProfileEndPoint,
        StorageOnlineUrl,
        StorageApiUrl,
        StorageRoot,
        ShareUrl,
        NitrogenStorageEndPoint,
        NitrousStorageEndPoint,
        ExchangeUrl
    }
}
