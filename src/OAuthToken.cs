/*
 * Obtains access tokens by POSTing form fields to the OAuthToken endpoint, either with user name
 * and password or with an earlier refresh token, and deserializes the JSON reply into the
 * read-only fields below. Each call builds its own request, so the two methods share no state and
 * can be called in any order.
 */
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

        /// <summary>
        /// Password grant: the client credentials, the fixed "Basic" scope and the user credentials
        /// go in the form body, which the retriever URL-encodes, so a space in the password becomes
        /// "+".
        /// </summary>
        public static OAuthToken GetNewAuthenticationToken(string clientApplicationName, string clientSecret, string userName, string password)
        {
            var webResponseRetriever = GetNewWebResponseRetriever(OAUTHTOKEN_URI_ADDRESS, WebResponseRetriever.HttpRequestMethodEnum.Post);

            webResponseRetriever.PostParameters.Add("GrantType", "Password");
            webResponseRetriever.PostParameters.Add("ClientID", clientApplicationName);
            webResponseRetriever.PostParameters.Add("ClientSecret", clientSecret);
            webResponseRetriever.PostParameters.Add("Scope", "Basic");
            webResponseRetriever.PostParameters.Add("Username", userName);
            webResponseRetriever.PostParameters.Add("Password", password);
            // An HTTP failure comes back as an exception from the retriever, not as a null token.
            return webResponseRetriever.GetEntity<OAuthToken>();
        }

        /// <summary>
        /// Refresh grant: pass the RefreshToken of an earlier result; the reply is a new token
        /// object, and the old one is not changed.
        /// </summary>
        public static OAuthToken RefreshAuthToken(string clientApplicationName, string clientSecret, string refreshToken)
        {
            var webResponseRetriever = GetNewWebResponseRetriever(OAUTHTOKEN_URI_ADDRESS, WebResponseRetriever.HttpRequestMethodEnum.Post);

            webResponseRetriever.PostParameters.Add("GrantType", "RefreshToken");
            webResponseRetriever.PostParameters.Add("RefreshToken", refreshToken);
            webResponseRetriever.PostParameters.Add("ClientID", clientApplicationName);
            webResponseRetriever.PostParameters.Add("ClientSecret", clientSecret);
            return webResponseRetriever.GetEntity<OAuthToken>();
        }
    }
}
