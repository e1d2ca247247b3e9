/*
 * Models the error body that the server returns for a rejected request: an error type string plus
 * a nested object with a numeric code, a description and the property at fault. The retriever
 * builds one from a failed response stream and hands it to InvalidRequestResponseException.
 */
using Newtonsoft.Json;
using System.IO;
using System.Linq;

namespace FenvoRix.OnSiteHicora
{
    public class OAuthTokenError
    {
        private string _ErrorType;
        private OAuthTokenErrorResponse _ErrorResponse;

        [JsonProperty("Error")]
        public string ErrorType
        {
            get
            {
                return _ErrorType;
            }
            set
            {
                _ErrorType = value;
            }
        }

        [JsonProperty("ErrorResponse")]
        public OAuthTokenErrorResponse ErrorResponse
        {
            get
            {
                return _ErrorResponse;
            }
            set
            {
                _ErrorResponse = value;
            }
        }

        /// <summary>
        /// Reads the whole stream as text, expects a JSON array of errors and returns only its
        /// first element, or null when the array is empty.
        /// </summary>
        public static OAuthTokenError CreateFromStream(Stream stream)
        {
            OAuthTokenError returnValue;

            // Disposing the reader also closes the given stream, so the caller must not read it
            // afterwards.
            using (var streamReader = new StreamReader(stream))
            {
                returnValue = JsonConvert.DeserializeObject<OAuthTokenError[]>(streamReader.ReadToEnd()).FirstOrDefault();
            }

            return returnValue;
        }

        /// <summary>
        /// Public setters let the deserializer fill these properties by their JsonProperty names.
        /// </summary>
        public class OAuthTokenErrorResponse
        {
            private int _ErrorCode;
            private string _Description;
            private string _PropertyInError;

            [JsonProperty("ErrorCode")]
            public int ErrorCode
            {
                get
                {
                    return _ErrorCode;
                }
                set
                {
                    _ErrorCode = value;
                }
            }

            [JsonProperty("Description")]
            public string Description
            {
                get
                {
                    return _Description;
                }
                set
                {
                    _Description = value;
                }
            }

            [JsonProperty("PropertyInError")]
            public string PropertyInError
            {
                get
                {
                    return _PropertyInError;
                }
                set
                {
                    _PropertyInError = value;
                }
            }
        }
    }
}
