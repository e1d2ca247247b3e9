/*
 * Wraps a failed remote call in one exception type whose message names the request method and URI,
 * and keeps the HTTP status code when the inner exception carries an HTTP response.
 */
using System;
using System.Net;

namespace FenvoRix.OnSiteHicora
{
    public class HttpResponseException : Exception
    {
        private HttpStatusCode m_HttpStatusCode;

        public HttpResponseException(WebRequest originalRequest, Exception nestedException = null) 
            : this(string.Format("Remote Server Call {0} {1} failed in a HTTP Error {2}", originalRequest.Method, originalRequest.RequestUri, (nestedException == null ? null : nestedException.Message)), nestedException)
        {
        }

        protected HttpResponseException(string message, Exception nestedException = null) 
            : base(message, nestedException)
        {
            // Without a WebException holding an HttpWebResponse the code stays 0, which is no
            // HttpStatusCode member.
            this.m_HttpStatusCode = ((nestedException as WebException)?.Response as HttpWebResponse)?.StatusCode ?? 0;
        }

        public HttpStatusCode HttpStatusCode
        {
            get { return m_HttpStatusCode; }
        } 
    }
}
