/*
 * These tests check startup inputs. The config must survive a write and read of its XML file, and
 * the launcher's preferences.xml must list the game folders, with the exe in each folder telling
 * the client type. Each region's UsefulLinks resource must fill every link property.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using TalnoNor.Client.Model;
using TalnoNor.Manager;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig;
using Xunit;

namespace GameCheck.Tests
{
    // The config's Scan value also sets a static.
    [Collection("Shared state")]
    public class StartTests
    {
        [Fact]
        public void ConfigSurvivesItsFile()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var configPath = Path.Combine(dir, "GameCheckConfig.xml");
            Serialize.SerializeXMLToFile(new TalnoNorConfig { Region = TalnoNorRegion.EU, Lang = "en-GB", Scan = false }, configPath);
            // Reset first, so the assert below shows that reading the config set the static from
            // Scan = false.
            TalnoNorConfig.IsScan = null;

            var text = FileManager.ReadStringFromFile(configPath, Encoding.UTF8);
            var config = text.DeserializeFromXmlString<TalnoNorConfig>();

            Assert.Equal(TalnoNorRegion.EU, config.Region);
            Assert.Equal("en-GB", config.Lang);
            Assert.False(TalnoNorConfig.IsScan);
            // PowerSchemeChecked is expected to stay out of the saved XML.
            Assert.DoesNotContain("PowerSchemeChecked", text);
        }

        [Fact]
        public void LauncherListsTheGameFoldersAndTheExeTellsTheirType()
        {
            var launcher = Directory.CreateTempSubdirectory().FullName;
            var client = Directory.CreateTempSubdirectory().FullName;
            var empty = Directory.CreateTempSubdirectory().FullName;
            // An empty file is enough; only the exe's name matters for the type.
            File.WriteAllText(Path.Combine(client, "wotlauncher.exe"), "");
            File.WriteAllText(Path.Combine(launcher, "preferences.xml"),
                $"<protocol><application><games_manager><games><game><working_dir>{client}</working_dir></game><game><working_dir>{empty}</working_dir></game></games></games_manager></application></protocol>");

            // Folders come back in working_dir order, including one that has no exe.
            var folders = ClientManager.GetLauncherGameDirectories(launcher);

            Assert.Equal(new[] { client, empty }, folders);
            Assert.Equal(ClientType.WorldOfTanksL, ClientManager.GetClientType(client));
            // A folder with no known exe gives ClientType.Error.
            Assert.Equal(ClientType.Error, ClientManager.GetClientType(empty));
            // A folder without preferences.xml gives an empty list rather than an exception.
            Assert.Empty(ClientManager.GetLauncherGameDirectories(empty));
        }

        [Fact]
        public void EveryRegionHasAllItsUsefulLinks()
        {
            var resources = new ResourceManager("TalnoNor.Properties.Resources", typeof(ClientManager).Assembly);
            foreach (var region in new[] { "ru", "eu", "na", "asia", "cn" })
            {
                var links = resources.GetString("UsefulLinks_" + region).DeserializeFromXmlString<UsefulLinks>();

                // Found by reflection, every LinkKnownBase_ property must be set and every Links_
                // collection must be non-empty. A new property with either prefix therefore has to
                // be filled in all five regional resources.
                Assert.All(typeof(UsefulLinks).GetProperties().Where(p => p.Name.StartsWith("LinkKnownBase_")), p => Assert.NotNull(p.GetValue(links)));
                Assert.All(typeof(UsefulLinks).GetProperties().Where(p => p.Name.StartsWith("Links_")), p => Assert.NotEmpty((IEnumerable<Link>)p.GetValue(links)));
            }
        }
    }
}
