/*
 * Failure raised when the server answered with an error body; it keeps the parsed error object and
 * puts its code and description into the message.
 */
using System;
using System.Net;

namespace FenvoRix.OnSiteHicora
{
    public class InvalidRequestResponseException : HttpResponseException
    {
        private OAuthTokenError _InvalidRequestResponse;

        public InvalidRequestResponseException(WebRequest originalRequest, OAuthTokenError invalidRequestResponse, Exception nestedException = null)
            : base(string.Format("Remote server call {0} {1} resulted in a http error {2} {3}", originalRequest.Method, originalRequest.RequestUri, invalidRequestResponse?.ErrorResponse?.ErrorCode, invalidRequestResponse?.ErrorResponse?.Description), nestedException)
        {
            this._InvalidRequestResponse = invalidRequestResponse;
        }

        public OAuthTokenError InvalidRequestResponse
        {
            get { return _InvalidRequestResponse; }
        }
    }
}
