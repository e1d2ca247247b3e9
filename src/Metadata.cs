/*
 * Fetches the reference lists (company structures, industry categories, states) with one GET to
 * the Metadata endpoint, authenticated by client name and secret, and deserializes the JSON reply
 * into this object's three lists.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.Collections.Generic;

namespace FenvoRix.OnSiteHicora
{
    public class Metadata : HicoraEntity
    {
        public const string METADATA_URI_ADDRESS = "Metadata";

        [JsonProperty("CompanyStructures")]
        private List<CompanyStructure> m_CompanyStructures;

        [JsonProperty("IndustryCategories")]
        private List<IndustryCategory> m_IndustryCategories;

        [JsonProperty("States")]
        private List<State> m_States;

        /// <summary>
        /// Lists start empty, so a reply that omits a key leaves that list empty rather than null.
        /// </summary>
        public Metadata()
        {
            m_CompanyStructures = new List<CompanyStructure>();
            m_IndustryCategories = new List<IndustryCategory>();
            m_States = new List<State>();
        }

        public List<CompanyStructure> CompanyStructures
        {
            get { return m_CompanyStructures; }
        }

        public List<IndustryCategory> IndustryCategories
        {
            get { return m_IndustryCategories; }
        }

        public List<State> States
        {
            get { return m_States; }
        }

        public static Metadata GetNewMetaData(string clientApplicationName, string clientSecret)
        {
            var webResponseRetriever = GetNewWebResponseRetriever(METADATA_URI_ADDRESS, WebResponseRetriever.HttpRequestMethodEnum.Get);

            // Basic credentials are the UTF-8 bytes of "name:secret" in Base64; for example "app"
            // and "s" give "YXBwOnM=".
            webResponseRetriever.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientApplicationName + ":" + clientSecret)));
            return webResponseRetriever.GetEntity<Metadata>();
        }
    }
}
