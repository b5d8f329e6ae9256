/*
 * Defines the two attributes that enum members carry for EnumExtensions to read. One holds a
 * display message; the other holds the naming data of a client type. Both can be applied only to
 * fields, which is how enum members are represented.
 */
using TalnoNor.Extensions;

namespace TalnoNor.Helpers.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NamedEnumAttribute : Attribute
    {
        public string Message { get; }

        public NamedEnumAttribute(string message)
        {
            this.Message = message;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClientTypeParametersEnumAttribute : Attribute
    {
        public ClientTypeParameters Parameters { get; }

        public ClientTypeParametersEnumAttribute(string prefix, string[] exeFileNames, string clientName, string processName, string registryName, string appmanifestFileName, string reportName)
        {
            // Attribute arguments must be constants and arrays, so the ClientTypeParameters object
            // is built from those plain values in the constructor.
            Parameters = new ClientTypeParameters()
            {
                ExeFileNames = exeFileNames,
                Prefix = prefix,
                ClientName = clientName,
                ProcessName = processName,
                RegistryName = registryName,
                AppmanifestFileName = appmanifestFileName,
                ReportName = reportName
            };
        }
    }
}
