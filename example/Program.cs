// Signs in, renews the token and fetches the reference lists from the Hicora server named in App.config.
using System;

namespace FenvoRix.OnSiteHicora.Example
{
    /// <summary>
    /// Command-line sample that makes the three library calls in order and prints what each one
    /// returns.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit codes are 2 for a wrong argument count, checked before any request is sent; 1
            // when a call fails with an HttpResponseException; and 0 when all three calls succeed.
            // Any other exception is not caught and ends the process.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: example CLIENT SECRET USERNAME PASSWORD");
                return 2;
            }

            try
            {
                var token = OAuthToken.GetNewAuthenticationToken(args[0], args[1], args[2], args[3]);
                Console.WriteLine("AccessToken: " + token.AccessToken);
                Console.WriteLine("RefreshToken: " + token.RefreshToken);
                Console.WriteLine("ExpiresIn: " + token.ExpiresIn);
                Console.WriteLine("TokenType: " + token.TokenType);
                Console.WriteLine("RelativeEndpointPath: " + token.RelativeEndpointPath);

                // Renewal needs the refresh token from the sign-in above, so these two calls can't
                // be swapped. It sends the client ID and secret again, but not the user name or
                // password.
                var renewedToken = OAuthToken.RefreshAuthToken(args[0], args[1], token.RefreshToken);
                Console.WriteLine("Renewed AccessToken: " + renewedToken.AccessToken);

                // The reference lists are fetched with the client credentials alone, not with
                // either access token.
                var metadata = Metadata.GetNewMetaData(args[0], args[1]);
                foreach (var companyStructure in metadata.CompanyStructures)
                {
                    Console.WriteLine("Company structure " + companyStructure.CompanyStructureID + ": " + companyStructure.Type);
                }
                foreach (var industryCategory in metadata.IndustryCategories)
                {
                    Console.WriteLine("Industry category " + industryCategory.IndustryCategoryID + ": " + industryCategory.Description);
                }
                foreach (var state in metadata.States)
                {
                    Console.WriteLine("State " + state.StateID + ": " + state.Name + " (" + state.Abbreviation + ")");
                }
                return 0;
            }
            catch (HttpResponseException exception)
            {
                Console.Error.WriteLine(exception.Message);
                // Only the InvalidRequestResponseException subclass carries the server's parsed
                // error body. Any other HttpResponseException, such as the one raised when no
                // server answers, prints just its message.
                var refusal = exception as InvalidRequestResponseException;
                if (refusal != null)
                {
                    var error = refusal.InvalidRequestResponse;
                    Console.Error.WriteLine("HttpStatusCode: " + refusal.HttpStatusCode);
                    Console.Error.WriteLine("ErrorType: " + error.ErrorType);
                    Console.Error.WriteLine("ErrorCode: " + error.ErrorResponse.ErrorCode);
                    Console.Error.WriteLine("Description: " + error.ErrorResponse.Description);
                    Console.Error.WriteLine("PropertyInError: " + error.ErrorResponse.PropertyInError);
                }
                return 1;
            }
        }
    }
}
