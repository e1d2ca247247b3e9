/*
 * Builds and sends one HTTP request to the base address plus the endpoint path, and returns the
 * body as text or as an object deserialized from JSON. Callers fill Headers and, for POST,
 * PostParameters after construction and before calling GetEntity or GetResponseText, because the
 * request is assembled only during that call. Failures while sending and reading are rethrown as
 * HttpResponseException or its subclass InvalidRequestResponseException.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace FenvoRix.OnSiteHicora
{
    public class WebResponseRetriever
    {
        private string m_ConnectionBaseAddress;
        private string m_EndPointPath;
        private HttpRequestMethodEnum m_RequestMethod;
        private NameValueCollection m_PostParameters;
        private NameValueCollection m_Headers;

        public WebResponseRetriever(string connectionBaseAddress, string endPointPath, HttpRequestMethodEnum requestMethod)
        {
            m_PostParameters = new NameValueCollection();
            m_Headers = new NameValueCollection();

            m_ConnectionBaseAddress = connectionBaseAddress;
            m_EndPointPath = endPointPath;
            m_RequestMethod = requestMethod;
        }

        public string ConnectionBaseAddress
        {
            get { return m_ConnectionBaseAddress; }
        }

        public string EndPointPath
        {
            get { return m_EndPointPath; }
        }

        public HttpRequestMethodEnum RequestMethod
        {
            get { return m_RequestMethod; }
        }

        public NameValueCollection PostParameters
        {
            get { return m_PostParameters; }
        }

        public NameValueCollection Headers
        {
            get { return m_Headers; }
        }

        public enum HttpRequestMethodEnum
        {
            Post, Get, Put
        }

        public TType GetEntity<TType>(string urlQueryString = null)
        {
            return JsonConvert.DeserializeObject<TType>(GetResponseText(urlQueryString));
        }

        public string GetResponseText(string urlQueryString = null) 
        {
            string responseText;
            // This is built before the try, so errors while building the request or writing the
            // POST body reach the caller unwrapped.
            var webRequest = InitializeHttpWebRequest(urlQueryString);

            try
            {
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                using (var webResponseStream = httpWebResponse.GetResponseStream())
                {
                    if (httpWebResponse.StatusCode != HttpStatusCode.OK)
                    {
                        throw new InvalidRequestResponseException(webRequest, OAuthTokenError.CreateFromStream(webResponseStream));
                    }

                    using (StreamReader streamReader = new StreamReader(webResponseStream))
                    {
                        responseText = streamReader.ReadToEnd();
                    }
                }
            }
            catch (WebException webException)
            {
                // No response means a transport failure, such as a connection error, so there is
                // no error body to parse.
                if (webException.Response == null)
                {
                    throw new HttpResponseException(webRequest, webException);
                }

                // The error response's body is parsed as an OAuthTokenError array; exceptions
                // thrown inside this catch skip the catch below and reach the caller.
                using (var webResponse = webException.Response)
                using (var webResponseStream = webResponse.GetResponseStream())
                {
                    throw new InvalidRequestResponseException(webRequest, OAuthTokenError.CreateFromStream(webResponseStream), webException);
                }
            }
            catch (Exception exception)
            {
                throw new HttpResponseException(webRequest, exception);
            }

            return responseText;
        }

        protected string ToHttpQueryString(NameValueCollection parameters)
        {
            // Each key and value is URL-encoded and joined as key=value pairs with "&"; for
            // example Scope=Basic and Username "a b" give "Scope=Basic&Username=a+b".
            var postDataList = parameters.AllKeys.Select(s => string.Format("{0}={1}", WebUtility.UrlEncode(s), WebUtility.UrlEncode(parameters[s]))).ToList();

            return string.Join("&", postDataList);
        }

        private HttpWebRequest InitializeHttpWebRequest(string urlQueryString)
        {
            // Hicora only accepts requests encrypted with TLS 1.2 or higher. Thus we need to notify the application that the application needs to make request using this class
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Both settings apply to the whole AppDomain and affect other requests too, not just
            // this one.
            ServicePointManager.DefaultConnectionLimit = 10;

            string url = "";

            if (string.IsNullOrWhiteSpace(urlQueryString))
            {
                // For example, base "B" and path "Metadata" give "B/Metadata"; with query "a=1"
                // the other branch gives "B/Metadata/?a=1".
                url = string.Join("/", ConnectionBaseAddress, EndPointPath);
            }
            else
            {
                // NOTE this code is expecting the urlQueryString to already be UrlEncoded therefore it does precisely no look to encode any valu
                url = string.Join("/", ConnectionBaseAddress, EndPointPath, "?" + urlQueryString);
            }

            HttpWebRequest hicoraRequest = (HttpWebRequest)WebRequest.Create(url);
            // The enum name, upper-cased, gives the HTTP verb: Post becomes "POST".
            hicoraRequest.Method = RequestMethod.ToString().ToUpper();
            // A null proxy sends the request directly, bypassing any system proxy.
            hicoraRequest.Proxy = null;
            hicoraRequest.KeepAlive = true;

            if(Headers != null)
            {
                hicoraRequest.Headers.Add(Headers);
            }

            // Only POST sends a body, and GET ignores PostParameters. ContentLength must be set
            // before GetRequestStream opens the body stream.
            if ((RequestMethod == HttpRequestMethodEnum.Post) && (PostParameters != null))
            {
                byte[] dataContentBytes = Encoding.UTF8.GetBytes(ToHttpQueryString(PostParameters));
                hicoraRequest.ContentType = "application/x-www-form-urlencoded";
                hicoraRequest.ContentLength = dataContentBytes.Length;

 
                using (Stream requestWriter = hicoraRequest.GetRequestStream())
                {
                    requestWriter.Write(dataContentBytes, 0, dataContentBytes.Length);
                }
            }

            return hicoraRequest;
        }
    }
}
