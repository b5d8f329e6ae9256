using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using TalnoNor.Client.Model;
using TalnoNor.Manager;
using TalnoNor.Manager.GameUpdaters;
using TalnoNor.Model.Client;
using WGDevTools.model;
using Xunit;

namespace GameCheck.Tests
{
    public class ClientCheckTests
    {
        // The constructor needs WPF (LocalizationManager), so the instance is made without it.
        private static ClientInfo Client(ClientType type, string region, Updater updater = Updater.WGC)
        {
            var client = (ClientInfo)RuntimeHelpers.GetUninitializedObject(typeof(ClientInfo));
            client.ClientType = type;
            client.ClientRegion = region;
            client.UpdaterType = updater;
            client.SettingsForClientCheck = new CheckSettings();
            return client;
        }

        private static object Call(ClientInfo client, string name, params object[] args) =>
            typeof(ClientInfo).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(client, args);

        private static string Write(string dir, string path, string text, DateTime? created = null)
        {
            path = Path.Combine(dir, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            if (created != null)
                File.SetCreationTime(path, created.Value);
            return path;
        }

        [Theory]
        [InlineData(ClientType.WorldOfTanksL, "RU", Updater.WGC, @"res\a.pkg", true)]
        [InlineData(ClientType.WorldOfTanksL, "RU", Updater.WGC, null, false)]
        [InlineData(ClientType.WorldOfTanksL, "ST", Updater.WGC, @"res\a.pkg", false)]
        [InlineData(ClientType.WorldOfWarshipsL, "Steam", Updater.Steam, @"res\a.pkg", false)]
        [InlineData(ClientType.WorldOfWarshipsL, "EU", Updater.WGC, @"res\a.pkg", true)]
        [InlineData(ClientType.WotblitzL, "RU", Updater.GC, @"res\a.pkg", false)]
        [InlineData(ClientType.WotblitzL, "RU", Updater.WGC, @"res\a.pkg", true)]
        [InlineData(ClientType.Error, "RU", Updater.WGC, @"res\a.pkg", false)]
        public void ClientIsDamagedOnlyWhereTheCheckCounts(ClientType type, string region, Updater updater, string missingFile, bool damaged)
        {
            var client = Client(type, region, updater);

            Assert.Equal(damaged, (bool)Call(client, "ClientIsDamaged", new LogFile { FileLocaleDidntExists = missingFile }));
        }

        [Theory]
        [InlineData(ClientType.WotblitzL, @"_commonredist\")]
        [InlineData(ClientType.WorldOfWarshipsL, @"usermusic\")]
        public void RestrictEntriesAreLowerCaseAscii(ClientType type, string entry)
        {
            var client = Client(type, "RU");
            client.SettingsForClientCheck.IsDumpEnabled = true;

            Call(client, "GenerateRestrictFiles");

            var entries = (List<string>)typeof(ClientInfo).GetField("_restrictFiles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(client);
            Assert.Contains(entry, entries);
            Assert.Contains("game_info.xml", entries);
            Assert.All(entries, e => Assert.True(e == e.ToLowerInvariant() && e.All(c => c < 128), e));
        }

        [Fact]
        public void WowsLogReadsTheNewestBuildAndItsDumps()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            Write(dir, "bin/99/res/engine_config.xml", "old");
            Write(dir, "bin/100/res/engine_config.xml", "new");
            Directory.CreateDirectory(Path.Combine(dir, "bin", "clientrunner"));
            for (int i = 0; i < 6; i++)
                Write(dir, $"crashes/d{i}.dmp", "dump", DateTime.Now.AddMinutes(-i));
            File.WriteAllBytes(Path.Combine(dir, "crashes", "big.dmp"), new byte[10000001]);
            Write(dir, "crashes/d0.crash", "crash");
            Write(dir, "crashes/d5.crash", "crash");
            Write(dir, "crashes/lost.crash", "crash");
            var client = Client(ClientType.WorldOfWarshipsL, "EU");
            client.ClientDirectoryPath = dir;
            client.LogFile = new LogFile();

            Call(client, "CreateWOWSLog", ClientType.WorldOfWarshipsL);

            Assert.Equal("new", client.LogFile.EngineConfigXml);
            Assert.Equal(new[] { "d0.dmp", "d1.dmp", "d2.dmp", "d3.dmp", "d4.dmp" }, client.LogFile.DictDampsWows.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "d0.crash" }, client.LogFile.DictCrashesWows.Keys);
        }

        [Fact]
        public void CreateReportsWritesTheReportAndListsItOnce()
        {
            var client = Client(ClientType.WotblitzL, "RU");
            client.LogFile = new LogFile { ClientName = "WotblitzL" };
            client.LastCreatedReportPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "report.gch");

            client.CreateReports(CancellationToken.None);
            client.CreateReports(CancellationToken.None);

            Assert.True(new FileInfo(client.LastCreatedReportPath).Length > 0);
            Assert.Equal(client.LastCreatedReportPath, client.SelectedReportPath);
            Assert.Equal(new[] { client.LastCreatedReportPath }, client.ReportsList);
        }

        [Fact]
        public void ReportsListFollowsTheDisk()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            var net = Path.Combine(root, "net");
            var nested = Write(net, "a/x.gch", "r");
            var old = Write(net, "y.wgc", "r");
            Write(net, "z.txt", "r");
            var last = Write(root, "last.gch", "r");
            var client = Client(ClientType.WotblitzL, "RU");
            client.NetReportsDirectoryPath = net;
            client.LastCreatedReportPath = last;
            client.ReportsList = new ObservableCollection<string> { Path.Combine(root, "gone.gch") };

            var list = client.ReportsList;

            Assert.Equal(last, list[0]);
            Assert.Equal(new[] { nested, old }, list.Skip(1).OrderBy(p => p));
            File.Delete(last);
            Assert.DoesNotContain(last, client.ReportsList);
        }

        [Fact]
        public void VkPlayDataComesFromTheGupFolder()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            Write(dir, "-gup-/last.xml", "<Manifest VersionNum=\"1.2.3\" Build=\"77\"><Misc GAMEID=\"0.1\"/></Manifest>");
            var manifest = Path.Combine(dir, "-gup-", "x", "distrib", "manifest.xml.gz");
            Directory.CreateDirectory(Path.GetDirectoryName(manifest));
            using (var writer = new StreamWriter(new GZipStream(File.Create(manifest), CompressionMode.Compress)))
            {
                writer.Write("<Manifest Build=\"77\"><NonCompressedFiles><File Name=\"res\\a.pkg\" MD5=\"ABC\" Size=\"12\"/><File Name=\"b.exe\" MD5=\"DEF\" Size=\"3\"/></NonCompressedFiles></Manifest>");
            }
            var client = Client(ClientType.WorldOfWarshipsL, null);
            client.ClientDirectoryPath = dir;

            new VKPlayService().GenerateLocalClientData(client);
            var read = Serialize.DeserializeGzipXMLFile<VKManifest>(client.AppManifestPath);

            Assert.Equal(("1.2.3", "0.1", "77", "VKPlay", manifest), (client.ClientVersion, client.GameId, client.VKBuildVersion, client.ClientRegion, client.AppManifestPath));
            Assert.Equal("77", read.Build);
            Assert.Equal(new[] { (@"res\a.pkg", "ABC", "12"), ("b.exe", "DEF", "3") }, read.NonCompressedFiles.File.Select(f => (f.Name, f.MD5, f.Size)));
        }
    }
}
