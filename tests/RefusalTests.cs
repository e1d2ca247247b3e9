using System.Net;
using Xunit;

namespace FenvoRix.OnSiteHicora.Tests
{
    [Collection("Hicora server")]
    public class RefusalTests
    {
        private readonly HicoraServerFixture m_Fixture;

        public RefusalTests(HicoraServerFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void WrongPasswordCarriesTheServersError()
        {
            // The client and user are right and only the password is wrong. The stub therefore
            // passes its client check and refuses at the password comparison, with status 400 and
            // PropertyInError "Password".
            var exception = Assert.Throws<InvalidRequestResponseException>(() => OAuthToken.GetNewAuthenticationToken(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET, HicoraServerFixture.USER, "wrong"));

            Assert.Equal(HttpStatusCode.BadRequest, exception.HttpStatusCode);
            Assert.Equal("invalid_grant", exception.InvalidRequestResponse.ErrorType);
            Assert.Equal(400, exception.InvalidRequestResponse.ErrorResponse.ErrorCode);
            Assert.Equal("The user name or password is incorrect", exception.InvalidRequestResponse.ErrorResponse.Description);
            Assert.Equal("Password", exception.InvalidRequestResponse.ErrorResponse.PropertyInError);
            Assert.Contains("The user name or password is incorrect", exception.Message);
        }

        [Fact]
        public void MetadataWithAWrongSecretIsUnauthorized()
        {
            var exception = Assert.Throws<InvalidRequestResponseException>(() => Metadata.GetNewMetaData(HicoraServerFixture.CLIENT, "wrong"));

            Assert.Equal(HttpStatusCode.Unauthorized, exception.HttpStatusCode);
            Assert.Equal("invalid_client", exception.InvalidRequestResponse.ErrorType);
        }

        [Fact]
        public void NoServerGivesAPlainHttpResponseException()
        {
            // A port just freed by FreePort has no listener, so the request gets no HTTP response
            // at all.
            My.MySettings.Default["HicoraBaseAddress"] = "http://127.0.0.1:" + HicoraServerFixture.FreePort() + "/api";
            try
            {
                // Assert.Throws takes the exact type, so not an InvalidRequestResponseException
                var exception = Assert.Throws<HttpResponseException>(() => OAuthToken.GetNewAuthenticationToken(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET, HicoraServerFixture.USER, HicoraServerFixture.PASSWORD));

                Assert.Equal((HttpStatusCode)0, exception.HttpStatusCode);
            }
            finally
            {
                My.MySettings.Default["HicoraBaseAddress"] = m_Fixture.BaseAddress;
            }
        }
    }
}
