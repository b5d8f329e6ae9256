using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using WGDevTools.model;

namespace TalnoNor.Manager
{
    /// <summary>
    /// Reports written while the report types sat in their own assemblies name those assemblies;
    /// the types are now merged into this one, so a type name defined here binds to it.
    /// A report holds only LogFile and its string-to-bytes dictionaries; any other type is refused.
    /// </summary>
    public class PreMergeToMergedDeserializationBinder : SerializationBinder
    {
        // A dictionary writes its pairs and its comparer, which the framework names GenericEqualityComparer.
        private static readonly Type[] ReportTypes = { typeof(LogFile), typeof(Dictionary<string, byte[]>), typeof(KeyValuePair<string, byte[]>),
            typeof(EqualityComparer<string>).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1").MakeGenericType(typeof(string)) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Names are compared without assembly names, which differ between the writer and this build.
            foreach (Type type in ReportTypes)
                if (Regex.Replace(type.FullName, @", [^\[\]]*", "") == Regex.Replace(typeName, @", [^\[\]]*", ""))
                    return type;
            throw new SerializationException(typeName);
        }
    }
}
