/*
 * Read-only lookup entry, an integer ID and a type string, that the JSON deserializer fills
 * through the private fields marked with JsonProperty.
 */
using Newtonsoft.Json;
using System;

namespace FenvoRix.OnSiteHicora
{
    public class CompanyStructure : HicoraEntity
    {
        [JsonProperty("CompanyStructureID")]
        private int m_CompanyStructureID;

        [JsonProperty("Type")]
        private string m_Type;

        public int CompanyStructureID
        {
            get { return m_CompanyStructureID; }
        }

        public string Type
        {
            get { return m_Type; }
        }
    }
}
