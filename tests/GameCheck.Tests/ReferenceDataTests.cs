/*
 * These tests run the update-service clients against a local UpdateServer stub that is given a
 * fresh temporary directory, into which each test first writes the responses it expects to be
 * fetched. Each test calls a service with server.BaseUrl as its base address and checks the parsed
 * result. Several tests also check the URLs the server recorded in server.Requests. Tests that
 * replace the static AppSettings.Properties restore the saved value in a finally block, so a
 * failed assert cannot leave the swapped settings behind for the other "Settings" tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using GameCheck.Stubs;
using TalnoNor.Components;
using TalnoNor.EVRETIA;
using TalnoNor.EVRETIA.Requests;
using TalnoNor.Manager;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Model.AppConfig;
using TalnoNor.Model.Client.GameInfo;
using TalnoNor.Model.Client;
using WGUpdateServiceApi;
using WGUpdateServiceApi.model;
using Xunit;

namespace GameCheck.Tests
{
    // AppSettings.Properties is one static field.
    [Collection("Settings")]
    public class ReferenceDataTests : System.IDisposable
    {
        /// <summary>
        /// Overrides VkPlayMetaLink with a settable Link, so a test can point the VK Play metadata
        /// lookup at the local server while every other setting comes from Properties.
        /// </summary>
        private class VkPlayProperties : Properties
        {
            public string Link { get; set; }

            public override string VkPlayMetaLink => Link;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the directory exists when the
        /// server is built from it; xUnit makes a new instance per test, so each test gets its own
        /// directory.
        /// </summary>
        private readonly string data = Directory.CreateTempSubdirectory().FullName;
        private readonly UpdateServer server;

        public ReferenceDataTests()
        {
            server = new UpdateServer(data);
            // Started in the constructor so BaseUrl is usable before any test body runs.
            server.Start();
        }

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Takes a path relative to the server's directory and creates any missing parent folders
        /// first, since File.WriteAllText does not create them; an existing file is overwritten.
        /// </summary>
        private void Write(string path, string text)
        {
            path = Path.Combine(data, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void IntegrityTorrentGivesReferenceFileList()
        {
            Write("wot/references/client_11/a.txt", "first file");
            Write("wot/references/client_11/res/b.bin", "second");
            // The integrity response lists two client torrents, versions 11 and 9; only the files
            // for version 11 are written.
            Write("api/v2/integrity_check/client_check_version=11",
                $"<protocol><torrents><torrent><file>{server.BaseUrl}wot/references/client_11.torrent</file><part>client</part><version>11</version></torrent>" +
                $"<torrent><file>{server.BaseUrl}wot/references/client_9.torrent</file><part>client</part><version>9</version></torrent></torrents></protocol>");

            // The test later expects the request URL to carry chain_id=7 and
            // client_check_version=11 from this request.
            var responses = new EVRETIAUpdateService().GetIntegrityCheckResponses(new IntegrityCheckRequest { Url = server.BaseUrl, GameId = "G.1", Сhainid = "7", ClientCheckVersion = "11" });
            // Ordering by length and then by text compares plain digit strings numerically, so "9"
            // (length 1) sorts before "11" (length 2) and Last() picks version 11; plain text
            // order would pick "9".
            var torrent = responses.Single().Torrents.Torrent.Where(t => t.Part == "client").OrderBy(t => t.Version.Length).ThenBy(t => t.Version).Last();
            // A loopback URL on port 1 comes first, so the chosen URL is expected to be one of the
            // torrent's own file entries that follow it.
            var url = NetworkUtils.GetFirstAvalibleUrl(new List<string> { "http://127.0.0.1:1/none.torrent" }.Concat(torrent.File).ToList());
            var files = new ClientData().GetFilesInfoFromTorrent(url);

            // Paths are relative to the torrent root and use the platform separator; they are
            // sorted so the returned order does not matter.
            Assert.Equal(new[] { "a.txt", Path.Combine("res", "b.bin") }, files.Select(f => f.FilePath).OrderBy(p => p));
            foreach (var file in files)
            {
                var local = Path.Combine(data, "wot/references/client_11", file.FilePath);
                // Each listed hash must equal GetFilesSha1Hash of the same file on disk, and its
                // Http link must serve the same text.
                Assert.Equal(MD5.GetFilesSha1Hash(local), file.FileHash);
                Assert.Equal(File.ReadAllText(local), new WebClient().DownloadString(file.Http));
            }
            Assert.Contains(server.Requests, r => r.Url.Contains("chain_id=7") && r.Url.Contains("client_check_version=11"));
        }

        [Fact]
        public void MetadataVersionIsReadFromThePredefinedSection()
        {
            // app_id, chain_id and metadata_version sit inside predefined_section here, yet they
            // still surface as App_id and Metadata_version.
            Write("api/v1/metadata/guid=G.1", "<protocol><version>6.1</version><predefined_section><app_id>APP.1</app_id><chain_id>3</chain_id><metadata_version>42</metadata_version></predefined_section></protocol>");

            var response = new EVRETIAUpdateService().GetMetadataResponse(new MetadataRequest { Url = server.BaseUrl, Guid = "G.1" });

            Assert.Equal("APP.1", response.App_id);
            Assert.Equal("42", response.Metadata_version);
        }

        /// <summary>
        /// With installed 10 the expected client is 11, the highest client version_to in the
        /// unordered install chain (9, 11, 10). With installed 12, above every install patch, the
        /// expected client is 12 from the preinstall chain.
        /// </summary>
        [Theory]
        [InlineData("10", "11")]
        [InlineData("12", "12")]
        public void GameVersionComesFromTheChainThatFitsTheInstalledClient(string installed, string client)
        {
            // This metadata has no predefined_section, and the patches chain is stored under
            // game_id=APP.1, the app id from metadata rather than the request's G.1.
            Write("api/v1/metadata/guid=G.1", "<protocol><app_id>APP.1</app_id><chain_id>C1</chain_id><metadata_version>M9</metadata_version></protocol>");
            Write("api/v1/patches_chain/game_id=APP.1", "<protocol>" +
                "<patches_chain type=\"install\"><patch><part>client</part><version_to>9</version_to></patch><patch><part>client</part><version_to>11</version_to></patch>" +
                "<patch><part>client</part><version_to>10</version_to></patch><patch><part>locale</part><version_to>5</version_to></patch></patches_chain>" +
                "<patches_chain type=\"preinstall\"><patch><part>client</part><version_to>12</version_to></patch></patches_chain></protocol>");
            var request = new PatchesChainRequest { Url = server.BaseUrl, GameId = "G.1", ChainId = "unknown", Lang = "RU", ClientCurrentVersion = "0" };

            var version = new GameCenterService().GetGameVersion(request, null, new[] { new PartVersion { Name = "client", Installed = installed } });

            Assert.Equal(client, version.Client);
            // The chain id comes from metadata, C1, not from the request's "unknown".
            Assert.Equal("C1", version.Сhainid);
            Assert.Contains(server.Requests, r => r.Url.Contains("metadata_version=M9") && r.Url.Contains("game_id=APP.1"));
        }

        [Fact]
        public void VkPlayReferenceBuildComesFromTheGameHead()
        {
            // The head file is written at the GupUrlBase value followed by _head.xml, and its
            // BuildId 77 is the expected result.
            Write("vk/meta/G.1.xml", $"<Games><Game><GameItem GupUrlBase=\"{server.BaseUrl}vk/gup/g1\"/></Game></Games>");
            Write("vk/gup/g1_head.xml", "<Main BuildId=\"77\"/>");
            var saved = AppSettings.Properties;
            // The {0} placeholder takes the game id, so "G.1" resolves to the vk/meta/G.1.xml
            // written above.
            AppSettings.Properties = new VkPlayProperties { Link = server.BaseUrl + "vk/meta/{0}.xml" };
            try
            {
                Assert.Equal("77", new VKPlayService().GetEtalonBuildVersion("G.1"));
            }
            finally
            {
                AppSettings.Properties = saved;
            }
        }

        /// <summary>
        /// Each call sends the current version and reads VersionTo as the next one, until a null
        /// VersionTo marks the newest version. With the file below, the trace is 0.001 to 2.1 to
        /// 2.4 to null. The cap of five rounds stops the loop if null never comes.
        /// </summary>
        [Theory]
        [InlineData("launcher")]
        [InlineData("udsound")]
        public void LegacyPatchWalkEndsAtTheNewestVersion(string target)
        {
            Write($"patch/{target}.txt", "0.001\n2.1\n2.4\n");
            var request = new PatchRequest { Url = server.BaseUrl + "patch", Target = target, ProtocolVer = "4" };
            var asked = new List<string>();
            string version = "0.001";
            for (int i = 0; i < 5 && version != null; i++)
            {
                asked.Add(version);
                // Both fields are set, so the same loop serves the launcher and udsound targets.
                request.LauncherVer = request.UdSoundVer = version;
                version = new WgUpdateService(request).GetPatchResponse().VersionTo;
            }

            Assert.Null(version);
            Assert.Equal(new[] { "0.001", "2.1", "2.4" }, asked);
        }
    }
}
