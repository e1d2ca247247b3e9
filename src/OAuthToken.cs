using Newtonsoft.Json;

namespace FenvoRix.OnSiteHicora
{
    public class OAuthToken : HicoraEntity
    {
        public const string OAUTHTOKEN_URI_ADDRESS = "OAuthToken";

        [JsonProperty("AccessToken")]
        private string m_AccessToken;

        [JsonProperty("RefreshToken")]
        private string m_RefreshToken;

        [JsonProperty("ExpiresIn")]
        private int m_ExpiresIn;

        [JsonProperty("TokenType")]
        private string m_TokenType;

        [JsonProperty("RelativeEndpointPath")]
        private string m_RelativeEndpointPath;

        public string AccessToken
        {
            get { return m_AccessToken; }
        }

        public string RefreshToken
        {
            get { return m_RefreshToken; }
        }

        public int ExpiresIn
        {
            get { return m_ExpiresIn; }
        }

        public string TokenType
        {
            get { return m_TokenType; }
        }

        public string RelativeEndpointPath
        {
            get { return m_RelativeEndpointPath; }
        }

        public static OAuthToken GetNewAuthenticationToken(string clientApplicationName, string clientSecret, string userName, string password)
        {
            var entityInstance = GetNewWebResponseRetriever(OAUTHTOKEN_URI_ADDRESS, WebResponseRetriever.HttpRequestMethodEnum.Post);

            entityInstance.PostParameters.Add("GrantType", "Password");
            entityInstance.PostParameters.Add("ClientID", clientApplicationName);
            entityInstance.PostParameters.Add("ClientSecret", clientSecret);
            entityInstance.PostParameters.Add("Scope", "Basic");
            entityInstance.PostParameters.Add("Username", userName);
            entityInstance.PostParameters.Add("Password", password);
            return entityInstance.GetEntity<OAuthToken>();
        }

        public static OAuthToken RefreshAuthToken(string clientApplicationName, string clientSecret, string refreshToken)
        {
            var entityInstance = GetNewWebResponseRetriever(OAUTHTOKEN_URI_ADDRESS, WebResponseRetriever.HttpRequestMethodEnum.Post);

            entityInstance.PostParameters.Add("GrantType", "RefreshToken");
            entityInstance.PostParameters.Add("RefreshToken", refreshToken);
            entityInstance.PostParameters.Add("ClientID", clientApplicationName);
            entityInstance.PostParameters.Add("ClientSecret", clientSecret);
            return entityInstance.GetEntity<OAuthToken>();
        }
    }
}
