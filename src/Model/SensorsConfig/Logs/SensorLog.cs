/*
 * Defines the records a JSON sensor log is deserialized into. SensorLog carries one sensor's
 * identity, its current, minimum and maximum readings, and its history. SensorValue is one
 * timestamped history point. Nullable readings keep a missing value distinct from zero, and
 * SensorValue stores its time as a DateTime while exchanging it as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace TalnoNor.Model.SensorsConfig.Logs
{
    /// <summary>
    /// модель лога датчиков для десериализации
    /// </summary>
    [DataContract]
    public class SensorLog
    {
        [DataMember]
        public string SensorType { get; set; }

        /// <summary>
        /// Read from the JSON key Hidden; sensors with this flag set are left out of the hardware
        /// tree.
        /// </summary>
        [DataMember(Name = "Hidden")]
        public bool IsDefaultHidden { get; set; }

        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Parent { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public float? Value { get; set; }
        [DataMember]
        public float? Min { get; set; }
        [DataMember]
        public float? Max { get; set; }
        [DataMember]
        public int Index { get; set; }
        [DataMember]
        public List<SensorValue> Values { get; set; }

        public SensorLog()
        {
            Values = new List<SensorValue>();
        }
    }

    /// <summary>
    /// подробные значения датчиков из лога
    /// </summary>
    [DataContract]
    public class SensorValue
    {
        private float value;
        private DateTime time;

        public SensorValue(float value, DateTime time)
        {
            this.value = value;
            this.time = time;
        }

        [DataMember(Name = "V")]
        public float Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Written under key T as day.month.year text with a 24-hour clock. The setter first tries
        /// three exact formats with the current culture, then falls back to Convert.ToDateTime. If
        /// both fail, the exception is swallowed and the previous time stays.
        /// </summary>
        [DataMember(Name = "T")]
        public string Time
        {
            get
            {
                return time.ToString("dd.MM.yyyy HH:mm:ss");
            }
            set
            {
                try
                {
                    string[] formats = new[] { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy H:mm:ss", "yyyy-MM-dd HH:mm:ss" };

                    if (!DateTime.TryParseExact(value, formats, null, DateTimeStyles.None, out DateTime parsed))
                    {
                        parsed = Convert.ToDateTime(value);
                    }
                    time = parsed;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Raw DateTime access that bypasses the text formatting and parsing of Time.
        /// </summary>
        public DateTime DTime
        {
            get { return time; }
            set { time = value; }
        }
    }
}
