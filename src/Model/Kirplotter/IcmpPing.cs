/*
 * Stores one ping sample, a request time and an integer ping value, serialized by DataContract as
 * RT then Pg.
 */
using System;
using System.Runtime.Serialization;

namespace TalnoNor.Model.Kirplotter
{
    /// <summary>
    /// класс для сохранения Ping точек
    /// </summary>
    [DataContract]
    public class IcmpPing : ICloneable
    {
        /// <summary>
        /// Not a data member itself; it travels through the RTime string, which keeps only whole
        /// seconds.
        /// </summary>
        public DateTime RequestTime;

        [DataMember(Name = "Pg", Order = 2)]
        public int Ping;

        public object Clone()
        {
            // A shallow copy suffices because both fields are value types.
            return this.MemberwiseClone();
        }

        [DataMember(Name = "RT", Order = 1)]
        public string RTime
        {
            get
            {
                return RequestTime.ToString("dd.MM.yyyy HH:mm:ss");
            }
            set
            {
                try
                {
                    string[] patterns = { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy H:mm:ss", "yyyy-MM-dd HH:mm:ss" };
                    // Exact formats are tried first, then Convert.ToDateTime, which depends on the
                    // current culture; if both fail, the exception is swallowed and RequestTime
                    // stays at DateTime.MinValue.
                    if (!DateTime.TryParseExact(value, patterns, null, System.Globalization.DateTimeStyles.None, out RequestTime))
                    {
                        RequestTime = Convert.ToDateTime(value);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
