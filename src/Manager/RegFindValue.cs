using Microsoft.Win32;

namespace TalnoNor.Manager
{
    /// <summary>
    /// One registry hit of RegistryManager: the key's full name and, when found in the data, the data.
    /// </summary>
    public class RegFindValue
    {
        public RegFindValue(RegistryKey key, string keyName, string valueName, string value, RegFindIn whereFound)
        {
            KeyName = keyName;
            Value = value;
            WhereFound = whereFound;
        }

        public string KeyName { get; }

        public string Value { get; }

        public RegFindIn WhereFound { get; }
    }
}
