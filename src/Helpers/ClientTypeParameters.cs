/*
 * Holds the names by which one kind of client is recognized: executable names and process,
 * registry, manifest and report names. The executable list is used to find the client on disk.
 * Every method reads ExeFileNames, so it must be set before any of them is called.
 */
using System.IO;
using System.Linq;

namespace TalnoNor.Helpers
{
    public class ClientTypeParameters
    {
        public string Prefix { get; set; }

        public string[] ExeFileNames { get; set; }

        public string ClientName { get; set; }

        public string ProcessName { get; set; }

        public string RegistryName { get; set; }

        public string AppmanifestFileName { get; set; }

        public string ReportName { get; set; }

        public bool IsClientTypeContainInDirectory(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
                return false;

            // True only if a listed executable exists directly inside the directory.
            return ExeFileNames.Any(file => File.Exists(Path.Combine(directory, file)));
        }

        public bool IsExeFilePathFromClientType(string exeFilePath)
        {
            if (string.IsNullOrWhiteSpace(exeFilePath))
                return false;

            // A case-sensitive substring test, so "tools\foo.exe" matches the entry "foo.exe" but
            // "FOO.EXE" does not.
            return ExeFileNames.Any(file => exeFilePath.Contains(file));
        }

        public string GetClientExeFilePath(string directory)
        {
            return Path.Combine(directory, GetClientExeFileName(directory));
        }

        public string GetClientExeFileName(string directory)
        {
            // Takes the first listed name that exists in the directory. If none exists, the first
            // listed name is used anyway, so GetClientExeFilePath returns a path whether or not
            // the file is there.
            var exeFileName = ExeFileNames.FirstOrDefault(file => File.Exists(Path.Combine(directory, file)));

            if (string.IsNullOrWhiteSpace(exeFileName))
                exeFileName = ExeFileNames.FirstOrDefault();

            return exeFileName;
        }
    }
}
