using System.Linq;
using System.Text;
using Xunit;

namespace FenvoRix.OnSiteHicora.Tests
{
    [Collection("Hicora server")]
    public class SuccessfulCallTests
    {
        private readonly HicoraServerFixture m_Fixture;

        public SuccessfulCallTests(HicoraServerFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void SignInReturnsTheIssuedToken()
        {
            var token = OAuthToken.GetNewAuthenticationToken(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET, HicoraServerFixture.USER, HicoraServerFixture.PASSWORD);

            // The stub makes each token from 16 random bytes with Convert.ToHexString, which gives
            // 32 uppercase hex digits.
            Assert.Matches("^[0-9A-F]{32}$", token.AccessToken);
            Assert.Matches("^[0-9A-F]{32}$", token.RefreshToken);
            Assert.Equal(3600, token.ExpiresIn);
            Assert.Equal("bearer", token.TokenType);
            Assert.Equal("/api/accounts/1001", token.RelativeEndpointPath);
        }

        [Fact]
        public void SignInSendsAPasswordWithFormCharacters()
        {
            // The stub splits the form body on '&' and the first '=' before URL-decoding, so the
            // library must encode the value. Sent raw, "a&b=c+d %" would arrive as Password "a",
            // and the '+' would decode to a space.
            var token = OAuthToken.GetNewAuthenticationToken(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET, "form.user", "a&b=c+d %");

            Assert.Equal("/api/accounts/1002", token.RelativeEndpointPath);
        }

        [Fact]
        public void RenewalReturnsANewToken()
        {
            var token = OAuthToken.GetNewAuthenticationToken(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET, HicoraServerFixture.USER, HicoraServerFixture.PASSWORD);

            var renewed = OAuthToken.RefreshAuthToken(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET, token.RefreshToken);

            // The stub removes a refresh token once it is used and issues a fresh pair. The user
            // stays the same, and so does the endpoint path.
            Assert.NotEqual(token.AccessToken, renewed.AccessToken);
            Assert.Equal("/api/accounts/1001", renewed.RelativeEndpointPath);
            Assert.NotEqual(token.RefreshToken, renewed.RefreshToken);
        }

        [Fact]
        public void MetadataReturnsTheReferenceLists()
        {
            var metadata = Metadata.GetNewMetaData(HicoraServerFixture.CLIENT, HicoraServerFixture.SECRET);

            Assert.Equal(new[] { "1 Sole Trader", "2 Partnership", "3 Company" }, metadata.CompanyStructures.Select(c => c.CompanyStructureID + " " + c.Type));
            Assert.Equal(new[] { "10 Construction", "20 Manufacturing" }, metadata.IndustryCategories.Select(i => i.IndustryCategoryID + " " + i.Description));
            Assert.Equal(new[] { "1 New South Wales NSW", "2 Victoria VIC", "3 Queensland QLD" }, metadata.States.Select(s => s.StateID + " " + s.Name + " " + s.Abbreviation));
        }

        [Fact]
        public void GetEntityAppendsTheQueryString()
        {
            var retriever = new WebResponseRetriever(m_Fixture.BaseAddress, Metadata.METADATA_URI_ADDRESS, WebResponseRetriever.HttpRequestMethodEnum.Get);
            retriever.Headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(HicoraServerFixture.CLIENT + ":" + HicoraServerFixture.SECRET)));

            // The stub matches end points on the URL's AbsolutePath, which leaves out the query.
            // This reaches GET Metadata only if "page=1" goes after a '?' and not into the path.
            var metadata = retriever.GetEntity<Metadata>("page=1");

            Assert.Equal("QLD", metadata.States.Last().Abbreviation);
        }
    }
}
