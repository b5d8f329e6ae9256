using TalnoNor.Model.Client;
using WGUpdateServiceApi.model;

namespace WGUpdateServiceApi
{
    /// <summary>
    /// The legacy patch service: posts the request and reads the reply (ClientData.GetPatchResponse).
    /// </summary>
    public class WgUpdateService
    {
        private readonly PatchRequest _request;

        public WgUpdateService(PatchRequest request)
        {
            _request = request;
        }

        public PatchResponse GetPatchResponse()
        {
            return ClientData.GetPatchResponse(_request);
        }
    }
}
