/*
 * Searches the registry, ignoring case, for a text inside string values and value names, walking
 * each key's subkeys depth-first. RegFindList gathers every match into a new list, and
 * RegFindListForAllUsers runs it under the same path in each HKEY_USERS subkey. RegFindFirst stops
 * at the first hit, while the private RegFind appends its matches to a field list instead of
 * returning them. Each match is a RegFindValue holding the key, its name, the value name, the
 * string data for content hits, and RegFindIn.Value or RegFindIn.Property to show which part
 * matched. GetValue reads a single value by its full path.
 */
namespace TalnoNor.Manager
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Win32;

    public class RegistryManager
    {
        /// <summary>
        /// Only RegFind adds to this list, and nothing in the class clears it, so results from
        /// successive RegFind calls accumulate.
        /// </summary>
        private List<RegFindValue> RegFindValueList = new List<RegFindValue>();

        /// <summary>
        /// Returns all matches under key in depth-first order: the key's own values first, then
        /// each subkey's results in subkey order. A null key or an empty find gives an empty list,
        /// and any error ends the search while keeping the matches found so far.
        /// </summary>
        public List<RegFindValue> RegFindList(RegistryKey key, string find)
        {
            List<RegFindValue> res = new List<RegFindValue>();

            try
            {
                if (key == null || string.IsNullOrEmpty(find))
                {
                    return res;
                }

                string[] valueNames = key.GetValueNames();
                object value = null;

                if (valueNames.Length != 0)
                {
                    foreach (string valueName in valueNames)
                    {
                        value = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);

                        // Each value yields at most one entry, and a content match wins over a
                        // name match. Only string data is searched, so REG_EXPAND_SZ is matched
                        // unexpanded, while multi-string, DWORD or binary values can match only by
                        // name.
                        if (value is string && ((string)value).IndexOf(find, StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            res.Add(new RegFindValue(key, key.Name, valueName, (string)value, RegFindIn.Value));
                        }
                        else if (valueName.IndexOf(find, StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            res.Add(new RegFindValue(key, key.Name, valueName, null, RegFindIn.Property));
                        }
                    }
                }


                string[] subKeyNames = key.GetSubKeyNames();

                if (subKeyNames.Length != 0)
                {
                    foreach (string subKeyName in subKeyNames)
                    {
                        // A subkey that cannot be opened is skipped, and a missing one comes back
                        // as null, which the recursion treats as empty.
                        try
                        {
                            using RegistryKey subKey = key.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree);
                            // The using disposes each subkey once its search returns. Entries
                            // found below the top key therefore hold a key object that is already
                            // disposed; only their copied name strings remain usable.
                            res.AddRange(this.RegFindList(subKey, find));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }            
            }
            catch (Exception)
            {
            }

            return res;
        }

        /// <summary>
        /// subKeyName is appended directly to each HKEY_USERS subkey name, so it needs a leading
        /// backslash. For example, under subkey U, \Software\X opens U\Software\X. Users without
        /// the key are skipped. An exception stops the loop, is logged with its stack trace, and
        /// the results gathered so far are returned.
        /// </summary>
        public List<RegFindValue> RegFindListForAllUsers(string subKeyName, string find)
        {
            List<RegFindValue> res = new List<RegFindValue>();

            try
            {
                string[] subKeyNames = Registry.Users.GetSubKeyNames();

                foreach (string item in subKeyNames)
                {
                    using RegistryKey key = Registry.Users.OpenSubKey(item + subKeyName);

                    if (key != null)
                    {
                        res.AddRange(this.RegFindList(key, find));
                    }
                }
            }
            catch (Exception e)
            {
                Logging.AddLogToFile(string.Format("{0} - Ошибка при поиске в реестре : {1}" + Environment.NewLine, DateTime.Now.ToString(), (e.Message.ToString() + "|" + e.StackTrace)));
            }

            return res;
        }

        /// <summary>
        /// Returns the first match in depth-first order, or null. Unlike RegFindList, it tests the
        /// value name before the data, so a value matching both is reported as Property. Errors on
        /// the top key reach the caller, while errors on subkeys are skipped.
        /// </summary>
        public RegFindValue RegFindFirst(RegistryKey key, string find)
        {
            if (key == null || string.IsNullOrEmpty(find))
            {
                return null;
            }

            string[] valueNames = key.GetValueNames();
            object value = null;

            if (valueNames.Length != 0)
            {
                foreach (string valueName in valueNames)
                {
                    if (valueName.IndexOf(find, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        return new RegFindValue(key, key.Name, valueName, null, RegFindIn.Property);
                    }

                    value = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);

                    if (value is string && ((string)value).IndexOf(find, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        return new RegFindValue(key, key.Name, valueName, (string)value, RegFindIn.Value);
                    }
                }
            }


            string[] subKeyNames = key.GetSubKeyNames();
            RegFindValue retRegEntry = null;

            if (subKeyNames.Length != 0)
            {
                foreach (string subKeyName in subKeyNames)
                {
                    try
                    {
                        retRegEntry = this.RegFindFirst(key.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree), find);
                    }
                    catch (Exception)
                    {
                    }

                    if (retRegEntry != null)
                    {
                        return retRegEntry;
                    }
                }
            }

            // The key is closed only when nothing was found, and that includes the key the caller
            // passed in. On a hit, the key held by the returned entry stays open, as do its parent
            // keys.
            key.Close();

            return null;
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and defaultValue when only the
        /// value is missing; the path must start with a root name such as HKEY_CURRENT_USER. The
        /// cast needs the exact stored type. For example, with T as long, a stored DWORD is a boxed
        /// int, unboxing it throws, and the result is 0 from default(T), not defaultValue. A
        /// missing key likewise gives default(T) for value types and null for reference types.
        /// </summary>
        public T GetValue<T>(string registryKeyPath, string value, T defaultValue = default(T))
        {
            T data = default(T);

            try
            {
                data = (T)Registry.GetValue(registryKeyPath, value, defaultValue);
            }
            catch (Exception)
            {
            }

            return data;
        }

        /// <summary>
        /// Works like RegFindList but adds its matches to RegFindValueList and closes every key it
        /// visits, including the caller's key. Errors on the top key reach the caller, while errors
        /// on subkeys are skipped.
        /// </summary>
        private void RegFind(RegistryKey key, string find)
        {
            if (key == null || string.IsNullOrEmpty(find))
            {
                return;
            }

            string[] valueNames = key.GetValueNames();
            object value = null;

            if (valueNames.Length != 0)
            {
                foreach (string valueName in valueNames)
                {
                    value = key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);

                    if (value is string && ((string)value).IndexOf(find, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        RegFindValueList.Add(new RegFindValue(key, key.Name, valueName, (string)value, RegFindIn.Value));
                    }
                    else if (valueName.IndexOf(find, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        RegFindValueList.Add(new RegFindValue(key, key.Name, valueName, null, RegFindIn.Property));
                    }
                }
            }


            string[] subKeyNames = key.GetSubKeyNames();
            if (subKeyNames.Length != 0)
            {
                foreach (string subKeyName in subKeyNames)
                {
                    try
                    {
                        this.RegFind(key.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree), find);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            key.Close();
        }
    }
}
