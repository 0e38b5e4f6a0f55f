/*
 * Tests AdpService against a temporary copy of directory.json, which the directory stub reads and
 * rewrites through ADAM_DIRECTORY. The tests check the returned flag, the status code, the
 * rewritten file and the event log. xUnit builds a new instance for each test, so the constructor
 * gives every test a fresh copy.
 */
using BrimeBex.ActiveDirectoryPassSync.Infrastructure.Interfaces.Services;
using BrimeBex.ActiveDirectoryPassSync.Services.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace BrimeBex.ActiveDirectoryPassSync.Services.Tests
{
    public class AdpServiceTests
    {
        private readonly string directory = Path.GetTempFileName();
        private readonly IAdpService adpService = new AdpService();

        public AdpServiceTests()
        {
            File.Copy("directory.json", directory, true);
            Environment.SetEnvironmentVariable("ADAM_DIRECTORY", directory);
            // Sends Mono's event log to a local store beside the copy, so the reset's log entry
            // can be read back below.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + directory + ".log");
        }

        [Fact]
        public void ResetPassword_SetsPasswordOfThatUserOnly()
        {
            var before = JArray.Parse(File.ReadAllText(directory));
            Assert.True(adpService.ResetPassword(42, "S3cret!", out var statusCode));
            Assert.Equal(HttpStatusCode.OK, statusCode);

            var after = JArray.Parse(File.ReadAllText(directory));
            Assert.Equal("S3cret!", (string)after[0]["userPassword"][0]);
            Assert.Equal(-1, (int)after[0]["pwdLastSet"][0]);
            // Comparing the second entry's text shows that only the target user's entry was
            // rewritten.
            Assert.Equal(before[1].ToString(), after[1].ToString());
            Assert.Contains(new EventLog("Application").Entries.Cast<EventLogEntry>(), e => e.Message == "Password Reset for Id 42");
        }

        [Fact]
        public void ResetPassword_ReportsUnknownUserAndMissingDirectory()
        {
            Assert.False(adpService.ResetPassword(5, "x", out var statusCode));
            Assert.Equal(HttpStatusCode.NotFound, statusCode);

            // Deleting the copy makes the stub's file read fail, and this failure is expected to
            // come back as InternalServerError rather than as an exception.
            File.Delete(directory);
            Assert.False(adpService.ResetPassword(42, "x", out statusCode));
            Assert.Equal(HttpStatusCode.InternalServerError, statusCode);
        }
    }
}
