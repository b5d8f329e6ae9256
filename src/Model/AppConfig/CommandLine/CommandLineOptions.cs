using System.Runtime.Serialization;

namespace TalnoNor.Model.AppConfig.CommandLine
{
    /// <summary>
    /// The process's command line; handed over as JSON through the updater's restart.
    /// </summary>
    [DataContract]
    public class CommandLineOptions
    {
        public CommandLineOptions(string[] args, string commandLine)
        {
            CommandLine = commandLine ?? string.Empty;
        }

        [DataMember]
        public string CommandLine { get; set; }
    }
}
