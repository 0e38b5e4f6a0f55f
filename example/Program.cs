/*
 * Runs a password reset from the command line: args[0] is the user id and args[1] the new
 * password. An optional args[2] goes into the authToken header, whose extracted key is printed
 * first.
 */
using BrimeBex.ActiveDirectoryPassSync.Infrastructure.Interfaces.Services;
using BrimeBex.ActiveDirectoryPassSync.Services.Services;
using System;
using System.Net.Http;

namespace BrimeBex.ActiveDirectoryPassSync.Services.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var request = new HttpRequestMessage();
            if (args.Length > 2)
            {
                request.Headers.Add("authToken", args[2]);
            }

            Console.WriteLine($"Client auth key: \"{HttpRequestDetails.GetClientAuthKey(request)}\"");

            IAdpService adpService = new AdpService();
            // long.Parse throws if args[0] is missing or not a number, and a missing args[1] also
            // throws before the service runs.
            var result = adpService.ResetPassword(long.Parse(args[0]), args[1], out var statusCode);
            Console.WriteLine($"ResetPassword: {result} ({statusCode})");
        }
    }
}
