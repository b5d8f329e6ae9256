using System;
using System.IO;
using TalnoNor.Client.Model;
using TalnoNor.Extensions;
using TalnoNor.Model.AppConfig;
using Xunit;

namespace GameCheck.Tests
{
    public class ClientTypeTests
    {
        [Fact]
        public void EveryClientTypeHasParameters()
        {
            foreach (var type in Enum.GetValues<ClientType>())
            {
                var parameters = type.GetParameters();
                Assert.NotNull(parameters);
                Assert.False(string.IsNullOrEmpty(parameters.ProcessName), type.ToString());
                Assert.NotNull(parameters.ExeFileNames);
            }

            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var wotl = ClientType.WorldOfTanksL.GetParameters();
            Assert.False(wotl.IsClientTypeContainInDirctory(dir));
            File.WriteAllText(Path.Combine(dir, "wotlauncher.exe"), "");
            Assert.True(wotl.IsClientTypeContainInDirctory(dir));
            Assert.False(wotl.IsClientTypeContainInDirctory(" "));
        }

        [Fact]
        public void ParameterLookupRules()
        {
            Assert.Equal(ClientType.WorldOfTanksL, EnumExtensions.GetEnumByParameterValue<ClientType>("WOTL"));
            // Any text property matches, ignoring case; the first field in order wins.
            Assert.Equal(ClientType.WorldOfWarshipsL, EnumExtensions.GetEnumByParameterValue<ClientType>("worldofwarships"));
            Assert.Equal(ClientType.Error, EnumExtensions.GetEnumByParameterValue<ClientType>("none"));
            // A field without the attribute has no parameters.
            Assert.Null(DeliveryType.LGC.GetParameters());
        }
    }
}
