/*
 * These tests check behaviour that hangs on process-wide state: a game_info.xml file beside the
 * test assembly and the static percentage table in Logging. They share the "Shared state"
 * collection with StartTests, so tests that touch the same state do not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using TalnoNor.Manager;
using TalnoNor.Model.AppConfig;
using Xunit;

namespace GameCheck.Tests
{
    // These tests use files beside the test assembly and static tables.
    [Collection("Shared state")]
    public class SharedStateTests
    {
        [Fact]
        public void DeliveryTypeFollowsGameInfoXml()
        {
            // GetDeliveryType is expected to read this file from the assembly's base directory.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game_info.xml");
            try
            {
                // A game id containing GCHK gives LGC. Broken XML and a missing file both fall
                // back to CDN without throwing.
                File.WriteAllText(path, "<protocol><game><id>x.GCHK.y</id></game></protocol>");
                Assert.Equal(DeliveryType.LGC, new GameCheckManager().GetDeliveryType());
                File.WriteAllText(path, "<protocol>");
                Assert.Equal(DeliveryType.CDN, new GameCheckManager().GetDeliveryType());
                File.Delete(path);
                Assert.Equal(DeliveryType.CDN, new GameCheckManager().GetDeliveryType());
            }
            finally
            {
                // Runs even if an assert fails; File.Delete does not throw when the file is
                // already gone.
                File.Delete(path);
            }
        }

        [Fact]
        public void ProgressSharesSumTo100()
        {
            Logging.InitializationPercentOfProcess();

            // A precision of 6 compares to six decimal places, which allows floating-point
            // rounding in the shares.
            Assert.Equal(100, Logging.SelectedProcessPercent.Values.Sum(), 6);
            // Keys read in ClientInfo*.cs.
            foreach (var key in new[] { "LoadCurrentClientData", "DownloadEtalonInfoForClient", "CheckClientVersions", "DownloadEtalonClientData",
                "HashLocalClientData", "CheckClientEtalonFiles", "CheckModsFiles", "CheckClientOtherFiles", "CreateOtherLogs",
                "CreatePathPingReport", "CreateKirPlotter", "CreatePingMTU" })
                Assert.Contains(key, Logging.SelectedProcessPercent.Keys);
        }
    }
}
