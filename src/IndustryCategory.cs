/*
 * Read-only lookup entry, an integer ID and a description, that the JSON deserializer fills
 * through its private JsonProperty fields.
 */
using Newtonsoft.Json;

namespace FenvoRix.OnSiteHicora
{
    public class IndustryCategory : HicoraEntity
    {
        [JsonProperty("IndustryCategoryID")]
        private int m_IndustryCategoryID;

        [JsonProperty("Description")]
        private string m_Description;

        public int IndustryCategoryID
        {
            get { return m_IndustryCategoryID; }
        }

        public string Description
        {
            get { return m_Description; }
        }
    }
}
