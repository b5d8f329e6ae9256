using System;
using System.Runtime.Serialization;

namespace TalnoNor.Manager
{
    /// <summary>
    /// Reports written while the report types sat in their own assemblies name those assemblies;
    /// the types are now merged into this one, so a type name defined here binds to it.
    /// </summary>
    public class PreMergeToMergedDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return typeof(PreMergeToMergedDeserializationBinder).Assembly.GetType(typeName);
        }
    }
}
