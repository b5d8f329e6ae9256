/*
 * Reads data that attributes attach to enum members, and maps text back to enum values. GetMessage
 * and GetParameters turn the value into its member name with the invariant culture. They then find
 * that member by reflection and read its NamedEnumAttribute or ClientTypeParametersEnumAttribute.
 * GetEnumByParameterValue works the other way, scanning the public fields of the enum type.
 * Reflection errors are caught, so callers get a fallback value instead of an exception.
 */
using TalnoNor.Helpers;
using TalnoNor.Helpers.Attributes;

namespace TalnoNor.Extensions
{
    using System;
    using System.Globalization;
    using System.Linq;

    public static class EnumExtensions
    {
        public static string GetMessage<TEnum>(this TEnum value) where TEnum : struct, IConvertible
        {
            // For a defined value this is the member name, e.g. "Foo". A value with no matching
            // member becomes its number as text, so GetMember finds nothing and that text is
            // returned.
            var enumField = value.ToString(CultureInfo.InvariantCulture);

            try
            {
                if (!(typeof(TEnum).GetMember(enumField).FirstOrDefault() is { } member && member.GetCustomAttributes(typeof(NamedEnumAttribute), true) is { } attributes))
                    return enumField;

                // An attribute whose Message is null also falls back to the member name.
                return ((attributes.FirstOrDefault() is NamedEnumAttribute attribute) ? attribute.Message : null) ?? enumField;
            }
            catch (Exception e)
            {
                return enumField;
            }
        }

        public static ClientTypeParameters GetParameters<TEnum>(this TEnum value) where TEnum : struct, IConvertible
        {
            var enumField = value.ToString(CultureInfo.InvariantCulture);

            try
            {

                // Yields null when no member matches the name, or when the member has no
                // ClientTypeParametersEnumAttribute.
                return typeof(TEnum).GetMember(enumField).FirstOrDefault() is { } member && member.GetCustomAttributes(typeof(ClientTypeParametersEnumAttribute), true) is { } attributes
                    ? (attributes.FirstOrDefault() is ClientTypeParametersEnumAttribute attribute ? attribute.Parameters : null)
                    : null;
            }
            catch (Exception e)
            {
                // Only an exception during reflection builds this placeholder. It uses the member
                // name for every name field and adds ".exe" for the executable, e.g. "Foo.exe".
                return new ClientTypeParameters()
                {
                    Prefix = enumField,
                    ExeFileNames = new[] { enumField + ".exe" },
                    ClientName = enumField,
                    ProcessName = enumField,
                    RegistryName = enumField,
                    AppmanifestFileName = "unknown"
                };
            }
        }

        public static TEnum GetEnumByParameterValue<TEnum>(string parameterValue) where TEnum : Enum
        {
            try
            {
                foreach (var field in typeof(TEnum).GetFields())
                {
                    // A field with the attribute is matched only by its parameter strings, never
                    // by its own name. Fields without it are matched by name, case-insensitively.
                    if (Attribute.GetCustomAttribute(field, typeof(ClientTypeParametersEnumAttribute)) is ClientTypeParametersEnumAttribute attribute)
                    {
                        foreach (var property in attribute.Parameters.GetType().GetProperties())
                        {
                            // Every string property of the parameters object is compared ignoring
                            // case, so any of the prefix, client, process, registry, manifest or
                            // report names can select the member. The string[] ExeFileNames fails
                            // the string test and is skipped.
                            if (property?.GetValue(attribute.Parameters, null) is string propertyValue &&
                                propertyValue.Equals(parameterValue, StringComparison.OrdinalIgnoreCase))
                            {
                                return (TEnum)field.GetValue(null);
                            }
                        }
                    }
                    else if (field.Name.Equals(parameterValue, StringComparison.OrdinalIgnoreCase))
                    {
                        return (TEnum)field.GetValue(null);
                    }
                }
            }
            catch (Exception e)
            {
            }

            // When nothing matches or an exception is caught, the result is the enum's zero value,
            // whether or not a member defines it.
            return default(TEnum);
        }
    }
}
