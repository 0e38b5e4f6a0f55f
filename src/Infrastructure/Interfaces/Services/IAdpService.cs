/*
 * Declares a password reset that returns a success flag and reports an HTTP status code through
 * the out parameter.
 */
using System.Net;

namespace BrimeBex.ActiveDirectoryPassSync.Infrastructure.Interfaces.Services
{
    public interface IAdpService
    {
        bool ResetPassword(long userId, string password, out HttpStatusCode statusCode);
    }
}
