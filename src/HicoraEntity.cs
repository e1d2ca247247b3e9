/*
 * Base for the API entity classes; its factory gives subclasses a request builder aimed at the
 * configured base address, whose settings default is the constant below.
 */
using Newtonsoft.Json;

namespace FenvoRix.OnSiteHicora
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class HicoraEntity
    {
        public const string HICORA_BASE_ADDRESS = "http://apidev.example:8080/api";

        protected static WebResponseRetriever GetNewWebResponseRetriever(string endPointPath, WebResponseRetriever.HttpRequestMethodEnum requestMethod)
        {
            return new WebResponseRetriever(My.MySettings.Default.HicoraBaseAddress, endPointPath, requestMethod);
        }
    }
}
