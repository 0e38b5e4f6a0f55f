/*
 * Pulls the client's auth key from the first authToken header value of an HTTP request, falling
 * back to an empty string when that header is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace BrimeBex.ActiveDirectoryPassSync.Services
{
    public static class HttpRequestDetails
    {
        public static string GetClientAuthKey(HttpRequestMessage request)
        {
            var clientAuthKey = "";

            // Checking first matters because GetValues throws when the header is absent.
            if (request.Headers.Contains("authToken"))
            {
                IEnumerable<string> headerValues = request.Headers.GetValues("authToken");

                clientAuthKey = headerValues.FirstOrDefault();
                
            }

            return clientAuthKey;
        }

    }
}
