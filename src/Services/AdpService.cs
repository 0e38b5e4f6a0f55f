/*
 * Resets a directory user's password by searching for the user whose configured anchor attribute
 * matches the id, then setting the new password on the found entry. The result is reported twice:
 * the bool tells success, and the out status code tells the HTTP outcome. That code is OK on
 * success, NotFound when no entry matches, and InternalServerError when any step throws. Every
 * outcome is also written to the event log through LogHelper.
 */
using BrimeBex.ActiveDirectoryPassSync.Infrastructure.Interfaces.Services;
using BrimeBex.ActiveDirectoryPassSync.Services.Helpers;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Diagnostics;
using System.DirectoryServices;
using System.Net;

namespace BrimeBex.ActiveDirectoryPassSync.Services.Services
{
    public class AdpService : IAdpService
    {
        public bool ResetPassword(long userId, string password, out HttpStatusCode statusCode)
        {
            // Starts as OK and is only overwritten on a failure path, so callers can always read
            // it.
            statusCode = HttpStatusCode.OK;
            var anchorAttribute = ConfigurationManager.AppSettings["AnchorAttribute"];
            string[] ldapUserProperties = { "cn", "ADsPath" };

            DirectorySearcher directorySearch = null;
            try
            {
                directorySearch = new DirectorySearcher(string.Format("({0}=ADAM-{1})", anchorAttribute, userId), ldapUserProperties);

                directorySearch.PageSize = 1000;

                // FindOne returns the first match or null, so duplicate anchors silently resolve
                // to one entry.
                SearchResult userResult = directorySearch.FindOne();
                if (userResult != null)
                {
                    DirectoryEntry directoryEntryCtx = new DirectoryEntry(userResult.Properties["ADsPath"][0].ToString());
                    if (directoryEntryCtx != null)
                    {
                        try
                        {
                            directoryEntryCtx.Invoke("SetPassword", password);
                            directoryEntryCtx.CommitChanges();

                            // Committed separately after the password commit. Writing -1 to
                            // pwdLastSet stamps it with the current time.
                            directoryEntryCtx.Properties["pwdLastSet"][0] = -1;
                            directoryEntryCtx.CommitChanges();

                            LogHelper.Log($"Password Reset for Id {userId}", EventLogEntryType.Information);

                            return true;
                        }
                        catch (Exception ex)
                        {
                            // The whole exception is serialized as indented JSON, so the log entry
                            // keeps inner exceptions and stack traces.
                            LogHelper.Log(JsonConvert.SerializeObject(ex, Formatting.Indented), EventLogEntryType.Error);
                            statusCode = HttpStatusCode.InternalServerError;
                            return false;
                        }
                        finally
                        {
                            directoryEntryCtx.Dispose();
                        }
                    }
                    else
                    {
                        LogHelper.Log($"User not found ADAM-{userId}", EventLogEntryType.Warning);
                        statusCode = HttpStatusCode.NotFound;
                        return false;
                    }

                }
                else
                {
                    LogHelper.Log($"User not found ADAM-{userId}", EventLogEntryType.Warning);
                    statusCode = HttpStatusCode.NotFound;
                    return false;
                }
                
            }
            catch (Exception ex)
            {
                LogHelper.Log(JsonConvert.SerializeObject(ex, Formatting.Indented), EventLogEntryType.Error);
                statusCode = HttpStatusCode.InternalServerError;
                return false;
            }
            finally
            {
                // The null-conditional call covers the case where the searcher's constructor threw
                // before the assignment.
                directorySearch?.Dispose();
            }
        }
    }
}
