/*
 * Read-only lookup entry with an integer ID, a name and an abbreviation, filled by the JSON
 * deserializer through private JsonProperty fields; Metadata holds a list of them.
 */
using Newtonsoft.Json;

namespace FenvoRix.OnSiteHicora
{
    public class State : HicoraEntity
    {
        [JsonProperty("StateID")]
        private int m_StateID;

        [JsonProperty("Name")]
        private string m_Name;

        [JsonProperty("Abbreviation")]
        private string m_Abbreviation;

        public int StateID
        {
            get { return m_StateID; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Abbreviation
        {
            get { return m_Abbreviation; }
        }
    }
}
