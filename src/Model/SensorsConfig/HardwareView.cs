/*
 * Wraps one OpenHardwareMonitor IHardware as a bindable model that sorts its sensors into
 * observable lists: one list of all active sensors, one list per sensor type, and a short list of
 * key readings that carry a display name and a maximum value. The constructor picks a dispatcher
 * and creates the lists. It then seeds the key readings through Initialize, feeds every sensor of
 * the hardware and its sub-hardware through Hardware_SensorAdded, and subscribes to SensorAdded
 * for later ones. On every path the sensor is wrapped in a SensorView and handed, through the
 * dispatcher, to AddActiveSensor. AddActiveSensor first applies InitializeSensorView's name rules
 * for CPU and GPU hardware, then files the view by type and into ActiveSensors, skipping
 * identifiers already present. AddExternalSensorView lets other code put any sensor under a chosen
 * view name, and Update refreshes every active sensor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using WGDevTools.model;
using TalnoNor.Model.SensorsConfig;
using TalnoNor.Manager;
using OpenHardwareMonitor.Hardware;
using System.Windows;
using System.Windows.Threading;

namespace TalnoNor.Model.SensorsConfig
{
    /// <summary>
    /// An instance owns all its collections, and every list change made by this class goes through
    /// the stored dispatcher when one is set.
    /// </summary>
    public class HardwareView : ViewModelNotify
    {
        /// <summary>
        /// Kept so that Initialize can query this hardware's own sensors after the constructor
        /// stores it; it stays null when the constructor receives no hardware.
        /// </summary>
        private IHardware hardware = null;
        /// <summary>
        /// Set to true at the start of the constructor; nothing else in this class changes it.
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// Key readings picked by the name rules or by AddExternalSensorView. Each entry has a
        /// distinct identifier and a distinct ViewName, and the first sensor to arrive keeps the
        /// name.
        /// </summary>
        private ObservableCollection<SensorView> viewSensors;
        private ObservableCollection<SensorView> temperatureSensors;
        private ObservableCollection<SensorView> loadSensors;
        private ObservableCollection<SensorView> fanSensors;
        private ObservableCollection<SensorView> clockSensors;
        private ObservableCollection<SensorView> voltagesSensors;
        private ObservableCollection<SensorView> powersSensors;
        private ObservableCollection<SensorView> dataSensors;
        private ObservableCollection<SensorView> controlsSensors;

        /// <summary>
        /// Every sensor accepted by AddActiveSensor, once per identifier; this is the list that
        /// Update walks.
        /// </summary>
        private ObservableCollection<SensorView> activeSensors;

        /// <summary>
        /// Public and settable; the constructor fills it with the string form of the hardware
        /// identifier, and otherwise it stays null.
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// Private and set only in the constructor; it keeps the enum default when no hardware is
        /// given, and both name-rule methods switch on it.
        /// </summary>
        private HardwareType HardwareType { get; set; }

        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            set
            {
                isLoaded = value;
                RaisePropertyChanged("IsLoaded");
            }
        }
        private string name { get; set; }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// When hardware is null, or its Sensors is null, only IsLoaded and the dispatcher are set
        /// (plus the name fields in the second case), every collection property stays null, and
        /// Update then does nothing.
        /// </summary>
        public HardwareView(IHardware hardware, Dispatcher dispatcher)
        {
            IsLoaded = true;
            // When no dispatcher is passed, the application's dispatcher is used, so list changes
            // are marshalled to that thread.
            if (dispatcher != null)
            {
                this.dispatcher = dispatcher;
            }
            else
            {
                this.dispatcher = Application.Current.Dispatcher;
            }
            if (hardware != null)
            {
                this.hardware = hardware;
                Name = hardware.Name;
                HardwareType = hardware.HardwareType;
                Identifier = hardware.Identifier.ToString();
                if (hardware.Sensors != null)
                {
                    // All collections must exist before Initialize and the sensor loop run,
                    // because AddActiveSensor and AddSensorView read and add to them.
                    ActiveSensors = new ObservableCollection<SensorView>();

                    ViewSensors = new ObservableCollection<SensorView>();
                    TemperatureSensors = new ObservableCollection<SensorView>();
                    LoadSensors = new ObservableCollection<SensorView>();
                    FanSensors = new ObservableCollection<SensorView>();
                    ClockSensors = new ObservableCollection<SensorView>();
                    VoltagesSensors = new ObservableCollection<SensorView>();
                    PowersSensors = new ObservableCollection<SensorView>();
                    DataSensors = new ObservableCollection<SensorView>();
                    ControlsSensors = new ObservableCollection<SensorView>();
                    // Initialize runs before the full sensor loop. The first sensor matching each
                    // rule claims its view name, and AddSensorView then rejects any later sensor
                    // with the same view name. The loop below adds the same sensors again, but the
                    // identifier check in AddActiveSensor skips them.
                    Initialize();
                    foreach (ISensor sensor in hardware.Sensors)
                    {
                        Hardware_SensorAdded(sensor);
                    }

                    // Sub-hardware sensors are matched against the parent's HardwareType, because
                    // InitializeSensorView switches on this view's type and not on the
                    // sub-hardware's type. They come after the parent's own sensors, so they can
                    // only fill view names that are still free.
                    if(hardware.SubHardware != null)
                    {
                        foreach(IHardware subhardware in hardware.SubHardware)
                        {
                            // Each sub-hardware's current sensors go through the handler before
                            // its SensorAdded event is subscribed.
                            foreach(ISensor item in subhardware.Sensors)
                            {
                                Hardware_SensorAdded(item);
                            }
                            subhardware.SensorAdded += Hardware_SensorAdded;
                        }
                    }

                    // The subscription comes after both loops. Sensors raised through the event
                    // later take the same handler and are dropped if their identifier is already
                    // in ActiveSensors.
                    hardware.SensorAdded += Hardware_SensorAdded;
                }
            }
        }
        /// <summary>
        /// Read by every method that changes a collection; it is declared after the constructor but
        /// assigned in it before any sensor is processed.
        /// </summary>
        private Dispatcher dispatcher { get; set; }

        /// <summary>
        /// Serves both as the SensorAdded handler and as the shared entry point for the constructor
        /// loops and Initialize.
        /// </summary>
        private void Hardware_SensorAdded(ISensor sensor)
        {
            SensorView sensorView = null;
            // Initialize passes null when no sensor matches a rule; nothing is added then.
            if (sensor == null)
            {
                return;
            }
            // Any failure here is logged and swallowed, so the event source and the constructor
            // loop never see an exception.
            try
            {
                // A new SensorView is built on every call, even for a sensor already present;
                // AddActiveSensor then drops the duplicate by identifier, so the earlier instance
                // stays in the lists.
                sensorView = new SensorView(sensor, null);
                if (dispatcher != null)
                {
                    // Dispatcher.Invoke is synchronous. The caller waits until AddActiveSensor has
                    // run on the dispatcher thread, and a call already on that thread runs inline,
                    // so the constructor's order of additions is kept.
                    dispatcher.Invoke(new Action(() =>
                       {
                           AddActiveSensor(sensorView);
                       }));
                }
                else
                {
                    AddActiveSensor(sensorView);
                }
            }
            catch (Exception ex)
            {
                // The logging call is wrapped too, so a failure while writing the log cannot
                // escape either; the entry holds a timestamp, Name, the message and the stack
                // trace.
                try
                {
                    TalnoNor.Manager.Logging.AddLogToFile(String.Format("{0} - Ошибка во время добавления датчиков SensorAdded для {1}: {2}" + Environment.NewLine,
                        DateTime.Now.ToString(), Name, ex.Message.ToString() + "|" + ex.StackTrace), null);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Lets a caller place any sensor in ViewSensors under its own view name and maximum.
        /// Nothing happens when the sensor is null, its identifier is already in ViewSensors, or
        /// the view name is taken under ordinal, case-sensitive Equals. For example, a call with
        /// "Message_Sensors_CPU_Load" after the CPU rule has claimed that name adds nothing.
        /// </summary>
        public void AddExternalSensorView(ISensor sensor, string viewName, float maxValue)
        {
            if (sensor != null && ViewSensors.FirstOrDefault(s => s.Identifier == sensor.Identifier.ToString()) == null
                && ViewSensors.FirstOrDefault(s => s.ViewName.Equals(viewName)) == null)
            {
                // Reusing the SensorView already in ActiveSensors keeps one object per sensor, so
                // the entry in ViewSensors is the same object that Update refreshes.
                SensorView sensorView = ActiveSensors.FirstOrDefault(s => s.Identifier == sensor.Identifier.ToString());
                if (sensorView == null)
                {
                    sensorView = new SensorView(sensor, null);

                    if (dispatcher != null)
                    {
                        dispatcher.Invoke(new Action(() =>
                        {
                            // A newly built view goes through AddActiveSensor, which runs the
                            // built-in name rules on it before the caller's name is assigned
                            // below.
                            AddActiveSensor(sensorView);
                        }));
                    }
                    else
                    {
                        AddActiveSensor(sensorView);
                    }
                }
               
                // ViewName and MaxValue are assigned here on the caller's thread, after the
                // active-list step and before the view joins ViewSensors.
                sensorView.ViewName = viewName;
                sensorView.MaxValue = maxValue;

                if (dispatcher != null)
                {
                    dispatcher.Invoke(new Action(() =>
                    {
                        ViewSensors.Add(sensorView);
                    }));
                }
                else
                {
                    ViewSensors.Add(sensorView);
                }
            }
        }

        /// <summary>
        /// Claims viewName for the sensor only if neither its identifier nor the name is already in
        /// ViewSensors. For example, on a CPU whose sensor list has a "Core #1" temperature before
        /// "CPU Package", Initialize's first match picks "Core #1", which takes
        /// "Message_Sensors_CPU_Temperature", and the package sensor is refused later.
        /// </summary>
        private void AddSensorView(SensorView sensor, string viewName, float maxValue)
        {
            if (sensor != null && ViewSensors.FirstOrDefault(s => s.Identifier == sensor.Identifier.ToString()) == null
                && ViewSensors.FirstOrDefault(s => s.ViewName.Equals(viewName)) == null)
            {
                // ViewName and MaxValue are set only when the claim succeeds, so a refused sensor
                // keeps whatever values it had.
                sensor.ViewName = viewName;
                sensor.MaxValue = maxValue;

                if (dispatcher != null)
                {
                    // Only the Add goes through the dispatcher; the two checks above read
                    // ViewSensors on the calling thread.
                    dispatcher.Invoke(new Action(() => 
                    {
                        ViewSensors.Add(sensor);
                    }));
                }
                else
                {
                    ViewSensors.Add(sensor);
                }
            }
        }
        /// <summary>
        /// Adds a sensor once, by identifier, to ActiveSensors and to the list for its type.
        /// SmallData, Throughput and any other type go only into ActiveSensors.
        /// InitializeSensorView runs first, so a key reading can enter ViewSensors before it enters
        /// ActiveSensors.
        /// </summary>
        public void AddActiveSensor(SensorView sensorview)
        {
            // Does no marshalling itself; the callers in this file reach it through
            // dispatcher.Invoke, so its list changes run on the dispatcher thread when one is set.
            if (sensorview != null)
            {
                if (ActiveSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier) == null)
                {
                    InitializeSensorView(sensorview);
                    // The SensorType picks the per-type list, so a sensor lands in at most one of
                    // them.
                    switch (sensorview.SensorType)
                    {
                        case SensorType.Voltage:
                            if (VoltagesSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                VoltagesSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Clock:
                            if (ClockSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                ClockSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Temperature:
                            if (TemperatureSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                TemperatureSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Load:
                            if (LoadSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                LoadSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Fan:
                            if (FanSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                FanSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Control:
                            if (ControlsSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                ControlsSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Power:
                            if (PowersSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                PowersSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.Data:
                            if (DataSensors.FirstOrDefault(s => s.Identifier == sensorview.Identifier.ToString()) == null)
                            {
                                DataSensors.Add(sensorview);
                            }
                            break;
                        case SensorType.SmallData:
                            break;
                        case SensorType.Throughput:
                            break;
                        default:
                            break;
                    }
                    // ActiveSensors.Add comes last, so a sensor counts as active only after its
                    // name rule and its type list have been handled; the identifier check above
                    // sees it on the next call.
                    ActiveSensors.Add(sensorview);
                }                
            }
        }
        /// <summary>
        /// Applies the name rules only for CPU and GPU hardware; every other hardware type adds
        /// nothing to ViewSensors. The else-if chain gives each sensor at most one view name, and
        /// names are compared after ToLower.
        /// </summary>
        private void InitializeSensorView(SensorView sensorview)
        {
            try
            {
                if (sensorview != null)
                {
                    switch(HardwareType)
                    {
                        case HardwareType.Mainboard:
                            break;
                        case HardwareType.SuperIO:
                            break;
                        case HardwareType.TBalancer:
                            break;
                        case HardwareType.Heatmaster:
                            break;
                        case HardwareType.HDD:
                            break;
                        case HardwareType.CPU:
                            // In effect, a temperature sensor qualifies when its lower-cased name
                            // is exactly "cpu package" or contains "core" anywhere, which also
                            // covers "core (tctl)". So "CPU Core #2" qualifies and "CPU CCD1" does
                            // not.
                            if (sensorview.SensorType == SensorType.Temperature && (sensorview.Name.ToLower().Equals("cpu package") || 
                                sensorview.Name.ToLower().Contains("core (tctl)") || sensorview.Name.ToLower().Contains("core")))
                            {
                                AddSensorView(sensorview, "Message_Sensors_CPU_Temperature", 120);
                            }
                            else if (sensorview.SensorType == SensorType.Load && sensorview.Name.ToLower().Equals("cpu total"))
                            {
                                AddSensorView(sensorview, "Message_Sensors_CPU_Load", 100);
                            }
                            else if (sensorview.SensorType == SensorType.Clock && (sensorview.Name.ToLower().Contains("cpu core") ||
                                sensorview.Name.ToLower().Contains("core")))
                            {
                                AddSensorView(sensorview, "Message_Sensors_CPU_Core_Clock", 5000);
                            }                           
                            break;
                        // Both GPU types share one set of rules. Names must equal the listed text
                        // exactly after ToLower, so "GPU Core" matches and "GPU Core 2" does not.
                        case HardwareType.GpuNvidia:
                        case HardwareType.GpuAti:
                            if (sensorview.SensorType == SensorType.Temperature && sensorview.Name.ToLower().Equals("gpu core"))
                                {
                                    AddSensorView(sensorview, "Message_Sensors_GPU_Temperature", 120);
                                }
                                else if (sensorview.SensorType == SensorType.Load && sensorview.Name.ToLower().Equals("gpu core"))
                                {
                                    AddSensorView(sensorview, "Message_Sensors_GPU_Load", 100);
                                }
                                else if (sensorview.SensorType == SensorType.Clock && sensorview.Name.ToLower().Equals("gpu core"))
                                {
                                    AddSensorView(sensorview, "Message_Sensors_GPU_Core_Clock", 1500);
                                }
                                else if (sensorview.SensorType == SensorType.Fan && (sensorview.Name.ToLower().Equals("gpu") ||
                                    sensorview.Name.ToLower().Equals("gpu fan")))
                                {
                                    AddSensorView(sensorview, "Message_Sensors_GPU_Fan_Speed", 3000);
                                }
                                else if (sensorview.SensorType == SensorType.Load && sensorview.Name.ToLower().Equals("gpu memory"))
                                {
                                    AddSensorView(sensorview, "Message_Sensors_GPU_Memory_Load", 100);
                                }
                                else if (sensorview.SensorType == SensorType.Clock && sensorview.Name.ToLower().Equals("gpu memory"))
                                {
                                    AddSensorView(sensorview, "Message_Sensors_GPU_Memory_Clock", 4000);
                                }                            
                            break;
                        default:
                            break;
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // The log write is wrapped so that a failure in logging is swallowed as well.
                try
                {
                    TalnoNor.Manager.Logging.AddLogToFile(String.Format("{0} - Ошибка во время добавления отображаемых датчиков для {1}: {2}" + Environment.NewLine,
                        DateTime.Now.ToString(), Name, ex.Message.ToString() + "|" + ex.StackTrace), null);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Pushes the first sensor matching each key rule through Hardware_SensorAdded before the
        /// general loop. It looks only at this hardware's own sensors. When no sensor matches a
        /// rule, a null is passed on, and Hardware_SensorAdded skips it.
        /// </summary>
        private void Initialize()
        {
            try
            {
                if (hardware != null && hardware.Sensors != null)
                {
                    ISensor sensor;
                    switch (HardwareType)
                    {
                        case HardwareType.Mainboard:
                            break;
                        case HardwareType.SuperIO:
                            break;
                        case HardwareType.TBalancer:
                            break;
                        case HardwareType.Heatmaster:
                            break;
                        case HardwareType.HDD:
                            break;
                        case HardwareType.CPU:
                            // The predicates here repeat those in InitializeSensorView. If one
                            // side changes and the other does not, the sensor chosen here may not
                            // be the one that claims the view name.
                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Temperature && (s.Name.ToLower().Equals("cpu package") ||
                                s.Name.ToLower().Contains("core (tctl)") || s.Name.ToLower().Contains("core")));
                            Hardware_SensorAdded(sensor);

                            // Load matches only the exact name "cpu total"; a CPU without such a
                            // sensor passes null here and gets no load view from this step.
                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Load && s.Name.ToLower().Equals("cpu total"));
                            Hardware_SensorAdded(sensor);

                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Clock && (s.Name.ToLower().Contains("cpu core") ||
                                s.Name.ToLower().Contains("core")));
                            Hardware_SensorAdded(sensor);
                            break;
                        case HardwareType.GpuNvidia:
                        case HardwareType.GpuAti:
                            // Each FirstOrDefault returns the first match in hardware.Sensors
                            // order, so when two sensors share a type and name, only the earlier
                            // one is seeded.
                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Temperature && s.Name.ToLower().Equals("gpu core"));
                            Hardware_SensorAdded(sensor);

                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Load && s.Name.ToLower().Equals("gpu core"));
                            Hardware_SensorAdded(sensor);

                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Clock && s.Name.ToLower().Equals("gpu core"));
                            Hardware_SensorAdded(sensor);

                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Fan && (s.Name.ToLower().Equals("gpu") ||
                                s.Name.ToLower().Equals("gpu fan")));
                            Hardware_SensorAdded(sensor);

                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Load && s.Name.ToLower().Equals("gpu memory"));
                            Hardware_SensorAdded(sensor);

                            sensor = hardware.Sensors.FirstOrDefault(s => s.SensorType == SensorType.Clock && s.Name.ToLower().Equals("gpu memory"));
                            Hardware_SensorAdded(sensor);                            
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    TalnoNor.Manager.Logging.AddLogToFile(String.Format("{0} - Ошибка во время первой инициализации отображаемых датчиков для {1}: {2}" + Environment.NewLine,
                        DateTime.Now.ToString(), Name, ex.Message.ToString() + "|" + ex.StackTrace), null);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Setting a new collection calls RaisePropertyChanged, and later additions in this class
        /// go into whichever collection the property holds at that time.
        /// </summary>
        public ObservableCollection<SensorView> ViewSensors
        {
            get
            {
                return viewSensors;
            }
            set
            {
                viewSensors = value;
                RaisePropertyChanged("ViewSensors");
            }
        }
        /// <summary>
        /// Filled by AddActiveSensor with Temperature sensors; the per-type properties below follow
        /// the same pattern for their own SensorType.
        /// </summary>
        public ObservableCollection<SensorView> TemperatureSensors
        {
            get
            {
                return temperatureSensors;
            }
            set
            {
                temperatureSensors = value;
                RaisePropertyChanged("TemperatureSensors");
            }
        }
        public ObservableCollection<SensorView> LoadSensors
        {
            get
            {
                return loadSensors;
            }
            set
            {
                loadSensors = value;
                RaisePropertyChanged("LoadSensors");
            }
        }
        public ObservableCollection<SensorView> FanSensors
        {
            get
            {
                return fanSensors;
            }
            set
            {
                fanSensors = value;
                RaisePropertyChanged("FanSensors");
            }
        }
        public ObservableCollection<SensorView> ClockSensors
        {
            get
            {
                return clockSensors;
            }
            set
            {
                clockSensors = value;
                RaisePropertyChanged("ClockSensors");
            }
        }
        public ObservableCollection<SensorView> VoltagesSensors
        {
            get
            {
                return voltagesSensors;
            }
            set
            {
                voltagesSensors = value;
                RaisePropertyChanged("VoltagesSensors");
            }
        }
        public ObservableCollection<SensorView> PowersSensors
        {
            get
            {
                return powersSensors;
            }
            set
            {
                powersSensors = value;
                RaisePropertyChanged("PowersSensors");
            }
        }
        public ObservableCollection<SensorView> DataSensors
        {
            get
            {
                return dataSensors;
            }
            set
            {
                dataSensors = value;
                RaisePropertyChanged("DataSensors");
            }
        }
        public ObservableCollection<SensorView> ControlsSensors
        {
            get
            {
                return controlsSensors;
            }
            set
            {
                controlsSensors = value;
                RaisePropertyChanged("ControlsSensors");
            }
        }

        /// <summary>
        /// Replacing this collection also resets the identifier check in AddActiveSensor, since
        /// that check reads whatever the property holds.
        /// </summary>
        public ObservableCollection<SensorView> ActiveSensors
        {
            get
            {
                return activeSensors;
            }
            set
            {
                activeSensors = value;
                RaisePropertyChanged("ActiveSensors");
            }
        }

        /// <summary>
        /// Refreshes every active sensor by calling its Update in list order; nothing happens when
        /// ActiveSensors was never created.
        /// </summary>
        public void Update()
        {
            try
            {
                if (ActiveSensors != null)
                {
                    foreach (SensorView sensor in ActiveSensors)
                    {
                        sensor.Update();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
