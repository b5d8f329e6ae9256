/*
 * Holds process-wide static configuration: default Properties and GameCenterLinks instances, plus
 * CommandLineOptions built from the process argument array and the raw command line.
 */
using TalnoNor.Model.AppConfig.CommandLine;

namespace TalnoNor.Model.AppConfig
{
    public class AppSettings
    {
        public static Properties Properties = new Properties();

        public static GameCenterLinks GameCenterLinks = new GameCenterLinks();

        public static CommandLineOptions CommandLineOptions = new CommandLineOptions(
            System.Environment.GetCommandLineArgs(),
            System.Environment.CommandLine
        );
    }
}
