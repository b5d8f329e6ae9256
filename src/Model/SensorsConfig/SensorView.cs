/*
 * Wraps an OpenHardwareMonitor sensor for display, exposing its identity, a current reading, a
 * view name and a numeric display style for binding. The constructor copies identity fields once.
 * Value and DigitStyle read the sensor each time they are evaluated, and Update raises change
 * notifications so bindings read them again. A null sensor is accepted and leaves the view in an
 * unknown state.
 */
using OpenHardware = OpenHardwareMonitor.Hardware;


using System;
using System.Linq;
using WGDevTools.model;

namespace TalnoNor.Model.SensorsConfig
{
    using TalnoNor.Controls;

    public class SensorView : ViewModelNotify
    {
        public OpenHardware.ISensor Sensor { get; private set; }
        public OpenHardware.SensorType SensorType { get; private set; }
        public string Identifier { get; private set; }
        public string Parent { get; private set; }
        public string Name { get; private set; }
        public int Index { get; private set; }

        private float? value;

        /// <summary>
        /// Same fallback as the logged sensor node: a missing or zero temperature is replaced by
        /// the last positive point in the sensor's history. Any failure falls back to the raw
        /// reading, and a null sensor gives null.
        /// </summary>
        public float? Value
        {
            get
            {
                try
                {
                    if (this.SensorType== OpenHardware.SensorType.Temperature)
                    {
                        if (!Sensor.Value.HasValue || Sensor.Value==0)
                        {
                            if (Sensor.Values != null
                            && Sensor.Values.Count()>0)
                            return Sensor.Values.Where(s => s.Value > 0).Last().Value;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return Sensor?.Value;
            }
            private set
            {
                this.value = value;
            }
        }

        public float Min { get; private set; }
        public float Max { get; private set; }

        /// <summary>
        /// IsLoaded is set before anything else, so a view built with a null sensor shows Unknown
        /// rather than Loading. Parent comes from the sensor's hardware identifier.
        /// </summary>
        public SensorView(OpenHardware.ISensor sensor, string viewName = null)
        {
            IsLoaded = true;
            ViewName = viewName;
            if (sensor != null)
            {
                Name = sensor.Name;
                Index = sensor.Index;
                SensorType = sensor.SensorType;
                Identifier = sensor.Identifier.ToString();
                Parent = sensor.Hardware.Identifier.ToString();
                Sensor = sensor;
            }
        }

        private string viewName;

        /// <summary>
        /// Falls back to Name when no custom name is set or when it is set to an empty string.
        /// </summary>
        public string ViewName
        {
            get
            {
                if (string.IsNullOrEmpty(viewName))
                {
                    return Name;
                }
                else
                {
                    return viewName;
                }
            }
            set
            {
                this.viewName = value;
                RaisePropertyChanged("ViewName");
            }
        }

        private float maxValue;

        public float MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                this.maxValue = value;
                RaisePropertyChanged("MaxValue");
            }

        }

        private float criticalValue;

        public float CriticalValue
        {
            get
            {
                return criticalValue;
            }
            set
            {
                criticalValue = value;
                RaisePropertyChanged("CriticalValue");
            }

        }

        private bool isLoaded;

        /// <summary>
        /// Matters only in DigitStyle when no reading is available: true gives Unknown and false
        /// gives Loading.
        /// </summary>
        public bool IsLoaded
        {
            get { return isLoaded; }
            set
            {
                isLoaded = value;
                RaisePropertyChanged("IsLoaded");
            }
        }

        private NumericStyle digitStyle;

        /// <summary>
        /// For clock, temperature, load, fan and control sensors the style follows the sensor's
        /// type. Voltage, small data and all other types return the value last given to the setter,
        /// which holds the enum's default until assigned. Example: a temperature sensor with a
        /// reading gives one decimal place in degrees; before its first reading it gives Unknown.
        /// </summary>
        public NumericStyle DigitStyle
        {
            get
            {
                try
                {
                    if (Sensor == null || !Sensor.Value.HasValue)
                    {
                        return isLoaded ? NumericStyle.Unknown : NumericStyle.Loading;
                    }
                    else
                    {
                        switch (Sensor.SensorType)
                        {
                            case OpenHardware.SensorType.Clock:
                                return NumericStyle.MHz_0_DecimalPlaces;
                            case OpenHardware.SensorType.Temperature:
                                return NumericStyle.DegreeCentigrade_1_DecimalPlaces;
                            case OpenHardware.SensorType.Load:
                                return NumericStyle.Percentage_1_DecimalPlaces;
                            case OpenHardware.SensorType.Fan:
                                return NumericStyle.RPM_0_DecimalPlaces;
                            case OpenHardware.SensorType.Control:
                                return NumericStyle.Percentage_1_DecimalPlaces;                            
                            case OpenHardware.SensorType.Voltage:
                            case OpenHardware.SensorType.SmallData:
                            default:
                                return digitStyle;
                        }
                    }
                }
                catch(Exception)
                {
                    return NumericStyle.Unknown;
                }
            }
            set
            {
                digitStyle = value;
                RaisePropertyChanged("DigitStyle");
            }
        }

        /// <summary>
        /// Without a sensor only the style and name are announced; with one, the reading-related
        /// properties are announced too. If raising throws, the stored style is set to Unknown,
        /// which the getter returns for types without a fixed style.
        /// </summary>
        public void Update()
        {
            try
            {
                if (Sensor == null)
                {
                    RaisePropertyChanged("DigitStyle");
                    RaisePropertyChanged("ViewName");
                }
                else
                {
                    RaisePropertyChanged("DigitStyle");
                    RaisePropertyChanged("ViewName");
                    RaisePropertyChanged("Value");

                    RaisePropertyChanged("Min");
                    RaisePropertyChanged("Max");
                    RaisePropertyChanged("MaxValue");
                }
            }
            catch(Exception)
            {
                DigitStyle = NumericStyle.Unknown;
            }

        }
    }



}
