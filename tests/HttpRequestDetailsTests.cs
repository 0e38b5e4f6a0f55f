/*
 * Checks that GetClientAuthKey gives an empty string when there is no authToken header, and the
 * first value when the header holds several.
 */
using System.Net.Http;
using Xunit;

namespace BrimeBex.ActiveDirectoryPassSync.Services.Tests
{
    public class HttpRequestDetailsTests
    {
        [Fact]
        public void GetClientAuthKey_ReadsFirstAuthTokenOrEmpty()
        {
            var request = new HttpRequestMessage();
            Assert.Equal("", HttpRequestDetails.GetClientAuthKey(request));

            request.Headers.Add("authToken", new[] { "first", "second" });
            Assert.Equal("first", HttpRequestDetails.GetClientAuthKey(request));
        }
    }
}
