/*
 * Points StatsLink at a local UpdateServer and checks that SendGameCheckStats sends one POST whose
 * JSON body carries the log fields and the report type. The settings are swapped in the "Settings"
 * collection because AppSettings.Properties is static, and they are restored before the asserts.
 */
using System.IO;
using GameCheck.Stubs;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.Statistics;
using WGDevTools.model;
using Xunit;

namespace GameCheck.Tests
{
    // AppSettings.Properties is one static field.
    [Collection("Settings")]
    public class StatisticsServiceTests
    {
        /// <summary>
        /// Overrides StatsLink with a settable Link, so the upload goes to the test server.
        /// </summary>
        private class StatsProperties : Properties
        {
            public string Link { get; set; }

            public override string StatsLink => Link;
        }

        [Fact]
        public void StatsArePostedAsJson()
        {
            // The using declaration disposes the server when the method ends, after the asserts.
            using var server = new UpdateServer(Directory.CreateTempSubdirectory().FullName);
            server.Start();
            var saved = AppSettings.Properties;
            AppSettings.Properties = new StatsProperties { Link = server.BaseUrl + "stats/add" };
            try
            {
                // The only other field set is FileDidntExists, yet the body must carry
                // ClientIsDamaged true. ReportType must be sent as its enum name, not as a number.
                new StatisticsService().SendGameCheckStats(new LogFile { ClientType = "WotblitzL", FileDidntExists = "a.txt" }, ReportTypeEnum.Network);
            }
            finally
            {
                AppSettings.Properties = saved;
            }

            // Exactly one request may reach the server, and its Url holds the path alone.
            var request = Assert.Single(server.Requests);
            Assert.Equal(("POST", "/stats/add"), (request.Method, request.Url));
            Assert.Contains("\"ClientType\":\"WotblitzL\"", request.Body);
            Assert.Contains("\"ClientIsDamaged\":true", request.Body);
            Assert.Contains("\"ReportType\":\"Network\"", request.Body);
        }
    }
}
