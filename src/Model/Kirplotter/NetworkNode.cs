using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using TalnoNor.Controls;
using TalnoNor.Localization;

using System;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading;
using ChartArea = System.Windows.Forms.DataVisualization.Charting.ChartArea;
using Legend = System.Windows.Forms.DataVisualization.Charting.Legend;
using Series = System.Windows.Forms.DataVisualization.Charting.Series;
using TalnoNor.Tests;

namespace TalnoNor.Model.Kirplotter
{
    /// <summary>
    /// One instance per hop on the route. It holds that hop's address, its ping history keyed by
    /// request number, the statistics derived from that history, and the chart objects the hop
    /// draws into. Only members with DataMember are serialized, under the short names given there.
    /// </summary>
    [DataContract]
    public class NetworkNode : INotifyPropertyChanged, ICloneable
    {
        private int number;
        /// <summary>
        /// Номер по порядку
        /// </summary>
        [DataMember(Name = "Nm", Order = 1)]
        public int Number
        {
            get { return number; }
            set
            {
                if (value != number)
                {
                    number = value;
                    NotifyPropertyChanged("Number");
                }
            }
        }


        private string serverIP;
        /// <summary>
        /// IP-адрес сервера
        /// </summary>
        [DataMember(Name = "SIP", Order = 2)]
        public string ServerIP
        {
            get { return serverIP; }
            set
            {
                if (value != serverIP)
                {
                    serverIP = value; NotifyPropertyChanged("ServerIP");
                }
            }
        }

        private string serverName;
        /// <summary>
        /// Имя, хоста
        /// </summary>
        [DataMember(Name = "SN", Order = 3)]
        public string ServerName
        {
            get { return serverName; }
            set
            {
                if (value != serverName)
                {
                    serverName = value; NotifyPropertyChanged("ServerName");
                }
            }
        }

        private int sentPackets;
        /// <summary>
        /// Отправленно пакетов
        /// </summary>
        public int SentPackets
        {
            get { return sentPackets; }
            set
            {
                if (value != sentPackets)
                {
                    sentPackets = value;
                    NotifyPropertyChanged("SentPackets");
                }
            }
        }

        private int lostPackets;
        /// <summary>
        /// Потеряно пакетов
        /// </summary>
        public int LostPackets
        {
            get { return lostPackets; }
            set
            {
                if (value != lostPackets)
                {
                    lostPackets = value;
                    NotifyPropertyChanged("LostPackets");
                }
            }
        }


        private double lostPacketsPercent;
        /// <summary>
        /// Процент потерянных пакетов
        /// </summary>
        public double LostPacketsPercent
        {
            get { return lostPacketsPercent; }
            set
            {
                if (value != lostPacketsPercent)
                {
                    lostPacketsPercent = value;
                    NotifyPropertyChanged("LostPacketsPercent");
                    // The colour properties have no setters of their own. Each one is recalculated
                    // from its value, so a change notification for the colour is raised here, next
                    // to the value that drives it.
                    NotifyPropertyChanged("LostPacketsColor");
                }
            }
        }

        private int receivedPackets;
        /// <summary>
        /// Принято пакетов
        /// </summary>
        public int ReceivedPackets
        {
            get { return receivedPackets; }
            set
            {
                if (value != receivedPackets)
                {
                    receivedPackets = value;
                    NotifyPropertyChanged("ReceivedPackets");
                }
            }
        }

        private int minPing;
        /// <summary>
        /// Минимальный пинг
        /// </summary>
        public int MinPing
        {
            get { return minPing; }
            set
            {
                if (value != minPing)
                {
                    minPing = value;
                    NotifyPropertyChanged("MinPing");
                    NotifyPropertyChanged("MinPingColor");
                }
            }
        }

        private int maxPing;
        /// <summary>
        /// Максимальный пинг
        /// </summary>
        public int MaxPing
        {
            get { return maxPing; }
            set
            {
                if (value != maxPing)
                {
                    maxPing = value;
                    NotifyPropertyChanged("MaxPing");
                    NotifyPropertyChanged("MaxPingColor");
                }
            }
        }

        private int averagePing;
        /// <summary>
        /// Средний пинг
        /// </summary>
        public int AveragePing
        {
            get { return averagePing; }
            set
            {
                if (value != averagePing)
                {
                    averagePing = value;
                    NotifyPropertyChanged("AveragePing");
                    // AveragePing drives both the text colour and the chart line colour, so both
                    // are notified.
                    NotifyPropertyChanged("AveragePingColor");
                    NotifyPropertyChanged("AveragePingLightColor");
                }
            }
        }

        private int lastPing;
        /// <summary>
        /// Последний пинг
        /// </summary>
        public int LastPing
        {
            get { return lastPing; }
            set
            {
                if (value != lastPing)
                {
                    lastPing = value;
                    NotifyPropertyChanged("LastPing");
                }
            }
        }


        private bool isGotHostName;
        public bool IsGotHostName
        {
            get { return isGotHostName; }
            set
            {
                if (value != isGotHostName)
                {
                    isGotHostName = value; NotifyPropertyChanged("IsGotHostName");
                }
            }
        }

        private Random random;

        /// <summary>
        /// Идентификатор составлен из номера хопа и номера запроса, по запросам и хопам в этих запросах, запечатляются пинги на графике
        /// </summary>
        private string identifier;
        [DataMember(Name = "Id", Order = 5)]
        public string Identifier
        {
            get { return identifier; }
            set
            {
                if (value != identifier)
                {
                    identifier = value; NotifyPropertyChanged("Identifier");
                }
            }
        }

        /// <summary>
        /// Кэш хостнэймов, для оптимизации получения имен по ip
        /// </summary>
        public static ConcurrentDictionary<string, string> HostNameDictionary { get; set; }

        private int ttl;
        /// <summary>
        /// Время жизни в маршруте
        /// </summary>
        [DataMember(Name = "Ttl", Order = 4)]
        public int Ttl
        {
            get { return ttl; }
            set
            {
                if (value != ttl)
                {
                    ttl = value;
                    NotifyPropertyChanged("Ttl");
                }
            }
        }

        private string associatedIdentifier;
        /// <summary>
        /// Ассоциированный идентификатор, для отсечения треугольничка двух расчетных хопов, для отбражения на графике, при скрытии пингов одного из этих хопов 
        /// </summary>
        [DataMember(Name = "AId", Order = 6)]
        public string AssociatedIdentifier
        {
            get { return associatedIdentifier; }
            set
            {
                if (value != associatedIdentifier)
                {
                    associatedIdentifier = value;
                    NotifyPropertyChanged("AssociatedIdentifier");
                }
            }
        }
        /// <summary>
        /// Ассоциированные идентификаторы, для отцечения треугольничка двух расчетных хопов, для отбражения на графике, при скрытии пингов одного из этих хопов.
        /// </summary>
        [DataMember(Name = "AIdL", Order = 8)]
        public ConcurrentDictionary<int, string> AssociatedIdentifierDictionary { get; set; }

        private bool isDeleted;
        /// <summary>
        /// Расчетный хоп, не получивший ответа, может оказаться удаленным из маршрута, так как мы его тарно замещаем каждый раз на новый..
        /// </summary>
        [DataMember(Name = "Del", Order = 7)]
        public bool IsDeleted
        {
            get { return isDeleted; }
            set
            {
                if (value != isDeleted)
                {
                    isDeleted = value;
                    NotifyPropertyChanged("IsDeleted");
                }
            }
        }


        /// <summary>
        /// Декодированный IPStatus из поля IPStatusStr
        /// </summary>
        public System.Net.NetworkInformation.IPStatus IPStatus { get; set; }

        /// <summary>
        /// IPStatus, декодированный в строку (выполняется в момент сериализации)
        /// </summary>
        [DataMember(Name = "IPS", Order = 9)]
        public string IPStatusStr
        {
            // Serializes IPStatus by its enum name. Reading back a name that is not an IPStatus
            // leaves the current status unchanged, but the change notification is still raised.
            get { return IPStatus.ToString(); }
            set
            {
                if (value != IPStatus.ToString())
                {
                    System.Net.NetworkInformation.IPStatus type;
                    if (System.Enum.TryParse<System.Net.NetworkInformation.IPStatus>(value, out type))
                        IPStatus = type;
                    NotifyPropertyChanged("IPStatusStr");
                }
            }
        }

        /// <summary>
        /// Словарь пингов в хопе =) в хопах, как говорится.
        /// </summary>
        [DataMember(Name = "PD", Order = 10)]
        public ConcurrentDictionary<int, IcmpPing> PingsDictionary { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public Brush MinPingColor
        {
            get
            {
                try
                {
                    // If the brush cannot be built, the getter falls back to black so that binding
                    // never throws.
                    return GetPingForeground(MinPing);
                }
                catch (Exception e)
                {
                    return Brushes.Black;
                }
            }
        }

        public Brush MaxPingColor
        {
            get
            {
                try
                {
                    return GetPingForeground(MaxPing);
                }
                catch (Exception e)
                {
                    return Brushes.Black;
                }
            }
        }

        public Brush AveragePingColor
        {
            get
            {
                try
                {
                    return GetPingForeground(AveragePing);
                }
                catch (Exception e)
                {
                    return Brushes.Black;
                }
            }
        }

        /// <summary>
        /// Brush для закраски линии пинга на графике
        /// </summary>
        public Brush AveragePingLightColor
        {
            get
            {
                // The line colour for the chart. A hop that never answered gets a transparent
                // brush, so its line is hidden. The other bands match GetPingForeground, with a
                // translucent green for good pings.
                try
                {
                    if (ServerIP == "noresponse")
                    {
                        return new SolidColorBrush(Colors.Transparent);
                    }

                    if (AveragePing > 60 && AveragePing < 120)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFD800"));
                    }
                    if (AveragePing >= 120 && AveragePing < 500)
                    {
                        return new SolidColorBrush(Colors.DarkOrange);
                    }
                    if (AveragePing >= 500)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A00"));
                    }
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B2008000"));
                }
                catch (Exception e)
                {
                    return Brushes.Black;
                }
            }
        }

        /// <summary>
        /// Brush для закраски ячейки потерянных пакетов
        /// </summary>
        public Brush LostPacketsColor
        {
            get
            {
                // Both bounds are exclusive at 1%, so exactly 1% loss is still dark green. From
                // 10% upward the cell is orange-red.
                if (LostPacketsPercent > 1 && LostPacketsPercent < 10)
                {
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFD800"));
                }
                if (LostPacketsPercent >= 10)
                {
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A00"));
                }
                return new SolidColorBrush(Colors.DarkGreen);
            }
        }

        /// <summary>
        /// Colour bands for ping cells: up to 60 ms dark green, above 60 and below 120 yellow, 120
        /// to 499 dark orange, 500 and above orange-red. Values of 0 or below, such as the -1 loss
        /// marker, fall into the green band.
        /// </summary>
        private Brush GetPingForeground(int ping)
        {
            if (ping > 60 && ping < 120)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFE2BF00"));
            }
            if (ping >= 120 && ping < 500)
            {
                return new SolidColorBrush(Colors.DarkOrange);
            }
            if (ping >= 500)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A00"));
            }
            return new SolidColorBrush(Colors.DarkGreen);
        }

        /// <summary>
        /// Флаг того, что на графике отображаются линии пингов хопа
        /// </summary>
        private bool isChartVisible;

        public bool IsChartVisible
        {
            get { return isChartVisible; }
            // Unlike the other setters, this one raises PropertyChanged even when the value has
            // not changed.
            set
            {
                isChartVisible = value;
                NotifyPropertyChanged("IsChartVisible");
            }
        }

        /// <summary>
        /// Строка, отображаемая на графике, в заголовке графика и в легенде =)
        /// </summary>
        public string LegendString
        {
            get
            {
                try
                {
                    if (LostPacketsPercent < 100)
                    {
                        if (ServerName != "------")
                        {
                            // The Chinese labels are used only when the culture name is exactly
                            // "zh-CN". Every other language gets the English labels.
                            if (LocalizationManager.Language.Name == "zh-CN")
                                return "hop " + Number + "   " + ServerName + "(" + ServerIP + ") - 最小: " + MinPing + "; 最大: " + MaxPing + "; 平均: " + AveragePing + "; 损耗: " + LostPacketsPercent.ToString("0.##") + "%";
                            return "hop " + Number + "   " + ServerName + "(" + ServerIP + ") - Min: " + MinPing + "; Max: " + MaxPing + "; Avr: " + AveragePing + "; PL: " + LostPacketsPercent.ToString("0.##") + "%";
                        }
                        else
                        {
                            if (LocalizationManager.Language.Name == "zh-CN")
                                return "hop " + Number + "   " + ServerIP + " - 最小: " + MinPing + "; 最大: " + MaxPing + "; 平均: " + AveragePing + "; 损耗: " + LostPacketsPercent.ToString("0.##") + "%";
                            return "hop " + Number + "   " + ServerIP + " - Min: " + MinPing + "; Max: " + MaxPing + "; Avr: " + AveragePing + "; PL: " + LostPacketsPercent.ToString("0.##") + "%";
                        }
                    }
                    else
                    {
                        if (ServerIP == "noresponse")
                        {
                            return "hop " + Number + "   No response";
                        }
                        // These phrases, in Russian, English and Chinese, match error messages
                        // stored in ServerName. When one matches, the message is shown alone,
                        // without a hop number.
                        if (ServerName.Contains("Не удается определить маршрут до сервера") || ServerName.Contains("Сервер не найден") || ServerName.Contains("Unable to find path to the server") || ServerName.Contains("Host not found") || ServerName.Contains("服务器的路径") || ServerName.Contains("未找到主机"))
                        {
                            return ServerName;
                        }
                        if (LocalizationManager.Language.Name == "zh-CN")
                            return "hop " + Number + "   " + ServerIP + " - 损耗: 100%";
                        return "hop " + Number + "   " + ServerIP + " - PL: 100%";
                    }
                }
                catch (Exception e)
                {
                }

                // Reached only when building the text throws an exception, for example when
                // reading the language fails. The plain server name is then shown instead.
                return ServerName;
            }
        }

        /// <summary>
        /// максимальное отображаемое знаыение шкалы оси Y на графике
        /// </summary>
        public int AxisYChartMax
        {
            get
            {
                if (MaxPing >= 300)
                {
                    return 300;
                }
                if (MaxPing >= 20 && MaxPing < 50)
                {
                    return 50;
                }
                if (MaxPing < 20)
                {
                    return 20;
                }
                return MaxPing;
            }
        }

        /// <summary>
        /// Переменная для хранения параметров визуального отображения графика оси X
        /// </summary>
        public AxisScale AxisXScale { get; set; }
        /// <summary>
        /// Начало отсчета на графике
        /// </summary>
        private DateTime StartTime { get; set; }
        /// <summary>
        /// Series на которой рисуется линия для хопа
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.Series Series { get; set; }
        /// <summary>
        /// Сдачи на которых рисуется линиия и оси со шкалой и т.д., также служат для хранения позиций и зумов
        /// </summary>
        public ChartArea ChartArea { get; set; }
        /// <summary>
        /// Строка, заголовка графика для хопа. хотя мы её выносим в легенду, тут присутствует на всякий случай.
        /// </summary>
        public Title Title { get; set; }

        /// <summary>
        /// Автоматизированное свойство: Список всех хопов
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<NetworkNode> AllNodes { get; set; }
        /// <summary>
        /// Автоматизированное свойство: Номер запроса в трассировке
        /// </summary>
        private int RequestNumber { get; set; }
        /// <summary>
        /// Автоматизированное свойство: Время запроса
        /// </summary>
        public DateTime RequestTime { get; set; }
        /// <summary>
        /// Автоматизированное свойство: хост или IP на который мы посылаем запросы (назначение)
        /// </summary>
        private string HostIp { get; set; }
        /// <summary>
        /// Автоматизированное свойство: первый хоп (IP), в которой мы посылаем запросы
        /// </summary>
        private string FirstHopIp { get; set; }

        /// <summary>
        /// Sets the "noresponse" and "------" placeholders that the rest of the class checks for.
        /// HostNameDictionary is static and is created only by the first node that finds it null.
        /// Later nodes share it.
        /// </summary>
        public NetworkNode()
        {
            ServerIP = "noresponse";
            ServerName = "------";
            PingsDictionary = new ConcurrentDictionary<int, IcmpPing>();
            AssociatedIdentifierDictionary = new ConcurrentDictionary<int, string>();
            // Each node has its own Random, used only to fill ping payloads.
            random = new Random();

            if (HostNameDictionary == null)
            {
                HostNameDictionary = new ConcurrentDictionary<string, string>();
            }

            AxisXScale = new AxisScale();
        }

        /// <summary>
        /// Identifier is built after Ttl and RequestNumber are assigned, because it is formed from
        /// both. For example, request 5 at TTL 3 gives "5_3".
        /// </summary>
        public NetworkNode(int requestNumber, DateTime requestTime, string hostIp, int ttl, ObservableCollection<NetworkNode> allNodes, string firstHopIp = null)
            : this()
        {
            HostIp = hostIp;
            Ttl = ttl;
            RequestNumber = requestNumber;
            RequestTime = requestTime;
            AllNodes = allNodes;
            FirstHopIp = firstHopIp;
            Identifier = String.Format(@"{0}_{1}", RequestNumber, Ttl);
        }

        /// <summary>
        /// A shallow copy, except for PingsDictionary, which is rebuilt with cloned pings so the
        /// two nodes' histories are independent. AssociatedIdentifierDictionary, Series, ChartArea,
        /// Title, AxisXScale and AllNodes are still shared with the original, and so are
        /// PropertyChanged subscribers.
        /// </summary>
        public object Clone()
        {
            var newNode = (NetworkNode)this.MemberwiseClone();
            newNode.PingsDictionary = new ConcurrentDictionary<int, IcmpPing>();
            foreach (var pingPair in this.PingsDictionary)
            {
                // The new dictionary starts empty and its keys are unique, so GetOrAdd always adds
                // the clone here.
                newNode.PingsDictionary.GetOrAdd(pingPair.Key, (IcmpPing)pingPair.Value.Clone());
            }
            return newNode;
        }

        /// <summary>
        /// Добавляет пинг в определенный запрос для этого хопа 
        /// </summary>
        /// <param name="requestNum"></param>
        /// <param name="time"></param>
        /// <param name="status"></param>
        /// <param name="ping"></param>
        /// <param name="timeOut"></param>
        public void AddPing(int requestNum, DateTime time, IPStatus status, int ping, int timeOut)
        {
            // A ping value is a status code as well as a time. -2 means a request is in progress,
            // -3 means an empty placeholder, -1 means lost or timed out, and 0 or more is the
            // round trip in milliseconds.
            try
            {
               // GetOrAdd creates a pending (-2) entry only if this request number has no entry
               // yet. An existing entry is returned unchanged, so the check below sees whatever
               // state that request is already in.
               var cPing = PingsDictionary.GetOrAdd(requestNum,
                   new IcmpPing()
                   {
                       Ping = -2,
                       RequestTime = time
                   });

               // Only a pending or placeholder entry is filled in. Once a request holds a result
               // (-1 or a time), later calls for the same request number are ignored, so the first
               // answer wins. This matters when the same node is reached twice in one round
               // through the AllNodes lookup in PingToServer.
               if (cPing.Ping == -2 || cPing.Ping == -3)
               {
                   if (status == IPStatus.TtlExpired || status == IPStatus.Success)
                   {

                       // A reply that arrives at or after the timeout counts as lost, not as a
                       // slow ping. For example, with timeOut 3000, a measured 2999 is stored as
                       // 2999, while 3000 is stored as -1.
                       if (ping < timeOut)
                       {

                           PingsDictionary[requestNum].Ping = ping;
                           PingsDictionary[requestNum].RequestTime = time;
                       }
                       else
                       {
                           PingsDictionary[requestNum].Ping = -1;
                           PingsDictionary[requestNum].RequestTime = time;
                       }

                   }
                   else
                   {

                       PingsDictionary[requestNum].Ping = -1;
                       PingsDictionary[requestNum].RequestTime = time;
                   }

                   // The order is fixed. Statistics are recalculated first, then the point is
                   // plotted, then the axes are moved. RefreshChartArea reads MaxPing through
                   // AxisYChartMax, so it must run after UpdateData.
                   UpdateData();
                   AddPointToSeries(requestNum, PingsDictionary[requestNum]);
                   RefreshChartArea(requestNum);
               }
               
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Stores a ready-made ping result for a request. A null icmp is recorded as lost (-1). As
        /// in the other overload, an entry that already holds a result is left untouched, and the
        /// chart is updated only when something was actually written.
        /// </summary>
        public void AddPing(int requestNum, DateTime time, IcmpPing icmp)
        {
            try
            {
                int pingv = -2;
                if (icmp != null)
                {
                    pingv = icmp.Ping;
                }
                else
                {
                    pingv = -1;
                }

                if (PingsDictionary.ContainsKey(requestNum))
                {
                    if (PingsDictionary[requestNum].Ping == -2 || PingsDictionary[requestNum].Ping == -3)
                    {
                        // The entry is replaced with a new IcmpPing rather than edited in place,
                        // so the object passed in is never stored or changed here.
                        PingsDictionary[requestNum] = new IcmpPing()
                        {
                            Ping = pingv,
                            RequestTime = time
                        };
                        UpdateData();
                        AddPointToSeries(requestNum, PingsDictionary[requestNum]);
                        RefreshChartArea(requestNum);
                    }
                }
                else
                {
                    // GetOrAdd is used here rather than an indexer write. If another thread adds
                    // this key between the ContainsKey check and this line, that thread's entry is
                    // kept.
                    PingsDictionary.GetOrAdd(requestNum, new IcmpPing()
                    {
                        Ping = pingv,
                        RequestTime = time
                    });
                    UpdateData();
                    AddPointToSeries(requestNum, PingsDictionary[requestNum]);
                    RefreshChartArea(requestNum);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Добавляет пинг в определенный запрос для этого хопа 
        /// </summary>
        /// <param name="requestNum"></param>
        /// <param name="time"></param>
        /// <param name="status"></param>
        /// <param name="ping"></param>
        /// <param name="timeOut"></param>
        public void AddPing1(int requestNum, DateTime time, IPStatus status, int ping, int timeOut)
        {
            try
            {
                // Same rules as AddPing: only pending (-2) or placeholder (-3) entries are filled.
                // The difference is that this method stores a new IcmpPing object instead of
                // changing the existing one.
                var cPing = PingsDictionary.GetOrAdd(requestNum, 
                    new IcmpPing(){
                           Ping = -2,
                           RequestTime = time
                    });

                if (cPing.Ping == -2 || cPing.Ping == -3)
                {
                    if (status == IPStatus.TtlExpired || status == IPStatus.Success)
                    {
                      
                        if (ping < timeOut)
                        {
                            
                            PingsDictionary[requestNum] = new IcmpPing()
                            {
                                Ping = ping,
                                RequestTime = time
                            };
                        }
                        else
                        {
                            PingsDictionary[requestNum] = new IcmpPing()
                            {
                                Ping = -1,
                                RequestTime = time
                            };
                        }

                    }
                    else
                    {
                        PingsDictionary[requestNum] = new IcmpPing()
                        {
                            Ping = -1,
                            RequestTime = time
                        };
                    }

                    UpdateData();
                    AddPointToSeries(requestNum, PingsDictionary[requestNum]);
                    RefreshChartArea(requestNum);
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Same decision as AddPing(int, DateTime, IcmpPing) about what gets stored. However, the
        /// statistics, chart point and axis update after the try block run on every call that
        /// did not find a final result already stored.
        /// </summary>
        public void AddPing1(int requestNum, DateTime time, IcmpPing icmp)
        {
            try
            {
                int pingv = -2;
                if (icmp != null)
                {
                    pingv = icmp.Ping;
                }
                else
                {
                    pingv = -1;
                }

                if (PingsDictionary.ContainsKey(requestNum))
                {
                    if (PingsDictionary[requestNum].Ping == -2 || PingsDictionary[requestNum].Ping == -3)
                    {
                        PingsDictionary[requestNum] = new IcmpPing()
                        {
                            Ping = pingv,
                            RequestTime = time
                        };
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    PingsDictionary.GetOrAdd(requestNum, new IcmpPing()
                    {
                        Ping = pingv,
                        RequestTime = time
                    });
                }
            }
            catch (Exception e)
            {
            }
            UpdateData();
            AddPointToSeries(requestNum, PingsDictionary[requestNum]);
            RefreshChartArea(requestNum);
        }


        /// <summary>
        /// Добавляет пустой пинг при трассировке и тестах, что бы обозначить неполное выполнение вычислений и определить нижнюю границу графика времени запроса по пингу
        /// </summary>
        /// <param name="requestNum"></param>
        public void AddEmptyPing(int requestNum, DateTime time)
        {
            try
            {
                // A -3 placeholder reserves the request slot without counting it as sent.
                // UpdateData excludes -3 from SentPackets, so an unfinished request does not show
                // up as loss. GetOrAdd never overwrites an entry that is already there.
                PingsDictionary.GetOrAdd(requestNum, new IcmpPing()
                {
                    Ping = -3,
                    RequestTime = time
                });
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Пингут хоп указывая конкретные Параметры, результат пинга записывается в поля класса ежесекундно через словарь
        /// обновляем данные в полях, статистику по пингу  и добавляем пинги к диаграмме в соответсвующих сериях
        /// </summary>
        /// <param name="num"></param>
        /// <param name="dTime"></param>
        /// <param name="ip"></param>
        /// <param name="ttl"></param>
        /// <param name="allNodes"></param>
        /// <param name="dontFragment"></param>
        /// <param name="bufferSize"></param>
        /// <param name="timeOut"></param>
        public void PingToServer_testroute(int num, DateTime dTime, string ip, int ttl, ObservableCollection<NetworkNode> allNodes, bool dontFragment = true, int bufferSize = 28, int timeOut = 3000)
        {
            // This variant sends through the IPingTest implementations instead of the real ICMP
            // pinger. The host name "login" selects PingTest, and any other host uses
            // PingTestFromReport.
            try
            {
                RequestTime = dTime;
                HostIp = ip;
                Ttl = ttl;
                RequestNumber = num;
                RequestTime = dTime;
                AllNodes = allNodes;
                // The identifier combines request number and TTL, for example request 5 at TTL 3
                // gives "5_3". The same value becomes the chart series name in InitializeSeries.
                Identifier = String.Format(@"{0}_{1}", RequestNumber, ttl);

                //Чтоб знать что в этот момент расчитываются пинги для отсечения лишних линий пингов при обновлении пингов, добавляем  в словарь флаг = -2
                //параметр PingsDictionary.GetOrAdd делает запись в словаре с ключом num только в том случае, если ключа num нет в словаре
                PingsDictionary.GetOrAdd(num, new IcmpPing()
                {
                    Ping = -2,
                    RequestTime = dTime
                });

                // The payload is filled with random bytes. Its size comes from bufferSize, which
                // defaults to 28.
                Byte[] buffer = new Byte[bufferSize];
                random.NextBytes(buffer);
                //Пингер локального хоста эмулирует запросы для тестовых графиков пинга.
                IPingTest ping;
                if(ip == "login")
                    ping = new PingTest();
                else
                    ping = new PingTestFromReport("", "NetworkDiagLog", 0);
                PingOptions options = new PingOptions();
                options.Ttl = ttl;
                options.DontFragment = dontFragment;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                PingReplyTest result = ping.Send(ip, timeOut, buffer, options, RequestNumber);
                sw.Stop();
                this.IPStatus = result.Status;

                if (result.Address != null)
                {
                    if (result.Status == IPStatus.TtlExpired || result.Status == IPStatus.Success)
                    {
                        // An address is taken only while the hop still has the "noresponse"
                        // placeholder. Once the hop has an IP, later replies from other routers
                        // never overwrite it.
                        if (ServerIP.Contains("noresponse"))
                        {
                            ServerIP = result.Address.ToString();

                            if (!isGotHostName)
                            {
                                isGotHostName = true;
                            }
                        }
                    }
                }


                if (result.Status == IPStatus.TtlExpired || result.Status == IPStatus.Success)
                {

                    // The elapsed time is measured locally with a Stopwatch, not read from the
                    // reply, so it includes the pinger's own overhead.
                    if (sw.Elapsed.TotalMilliseconds < timeOut)
                    {
                        PingsDictionary[num] = new IcmpPing()
                        {
                            Ping = Convert.ToInt32(sw.Elapsed.TotalMilliseconds),
                            RequestTime = dTime
                        };
                    }
                    else
                    {
                        PingsDictionary[num] = new IcmpPing()
                        {
                            Ping = -1,
                            RequestTime = dTime
                        };
                    }
                }
                else
                {
                    PingsDictionary[num] = new IcmpPing()
                    {
                        Ping = -1,
                        RequestTime = dTime
                    };
                }
            }
            catch (Exception e)
            {
                // Any exception during the send is recorded as a lost packet for this request.
                // Because the entry is written with the indexer, the request is never left stuck
                // at the pending (-2) state.
                PingsDictionary[num] = new IcmpPing()
                {
                    Ping = -1,
                    RequestTime = dTime
                };
            }

            // These three calls sit outside the try block, so they run after both success and
            // failure. PingsDictionary[num] is always set by this point.
            UpdateData();
            AddPointToSeries(num, PingsDictionary[num]);
            RefreshChartArea(num);
        }


        /// <summary>
        /// Пингут базовый хоп, без указания параметров, результат выполнения пинга пингера записывается в Словарь хопа и полей в ячейки класса. 
        /// (То есть значения в полях класса, обновляется только ежескундно, но не по результату запросов)
        /// однако данные по статистике или диаграмме обновляются сразу.
        /// </summary>
        public void PingToServer(bool dontFragment = true, int bufferSize = 28, int timeOut = 3000)
        {
            // Pings using the request number, time, host and TTL already stored on the node,
            // either by the constructor or by an earlier call to the parameterised overload.
            try
            {
                //Чтоб знать что в этот момент расчитываются пинги для отсечения лишних линий пингов при обновлении пингов, добавляем  в словарь флаг = -2
                //параметр PingsDictionary.GetOrAdd делает запись в словаре с ключом num только в том случае, если ключа num нет в словаре
                PingsDictionary.GetOrAdd(RequestNumber, new IcmpPing()
                {
                    Ping = -2,
                    RequestTime = RequestTime
                });

                Byte[] buffer = new Byte[bufferSize];
                random.NextBytes(buffer);
                // This is the real ICMP pinger, unlike the IPingTest variants used in the _test
                // methods.
                using System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                PingOptions options = new PingOptions();
                options.Ttl = Ttl;
                options.DontFragment = dontFragment;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                PingReply result;
                // This branch checks the field ttl, which is the same value as the Ttl property.
                // For the first hop, when a first-hop address is known, that address is pinged
                // directly with default options and no TTL limit. The reply then comes from the
                // router itself rather than as a TTL-expired message.
                if (ttl == 1 && FirstHopIp != null)
                {
                    //Первый хоп после моего маршрутизатора лучше всегда пинговать загрузочным пингером
                    //что бы получить правильный ответ от очень усердного в своих обязанностях провайдера.
                    result = ping.Send(FirstHopIp, timeOut, buffer, new PingOptions() { DontFragment = true });
                }
                else
                {
                    result = ping.Send(HostIp, timeOut, buffer, options);
                }
                sw.Stop();
                this.IPStatus = result.Status;



                if (result.Address != null)
                {
                    // Unlike PingToServer(int, ...), this overwrites ServerIP on every reply. The
                    // hop therefore follows whichever address answered most recently.
                    ServerIP = result.Address.ToString();
                    //Если с помощью этого пингера мы определили ip для этого хопа, то пытваемся этому хопу подвести под это статистику
                    var hopRef = AllNodes.FirstOrDefault(n => n.ServerIP == ServerIP);
                    if (hopRef != null)
                    {
                        // The time passed here is the Stopwatch time rounded to whole
                        // milliseconds. AddPing turns it into -1 if it is not below timeOut.
                        hopRef.AddPing(RequestNumber, RequestTime, result.Status, Convert.ToInt32(sw.Elapsed.TotalMilliseconds), timeOut);
                    }
                }
                //Так же добавляем статистику от этого пингера к текущему хопу
                AddPing(RequestNumber, RequestTime, result.Status, Convert.ToInt32(sw.Elapsed.TotalMilliseconds), timeOut);
            }
            catch (Exception e)
            {
                // On any exception the request is marked lost and the chart is updated directly.
                // On the normal path, AddPing does both of these.
                PingsDictionary[RequestNumber] = new IcmpPing()
                {
                    Ping = -1,
                    RequestTime = RequestTime
                };
                UpdateData();
                AddPointToSeries(RequestNumber, PingsDictionary[RequestNumber]);
                RefreshChartArea(RequestNumber);
            }
        }

        /// <summary>
        /// Пингут базовый хоп, без указания параметров, результат выполнения пинга пингера записывается в Словарь хопа и полей в ячейки класса. 
        /// (То есть значения в полях класса, обновляется только ежескундно, но не по результату запросов)
        /// однако данные по статистике или диаграмме обновляются сразу.
        /// </summary>
        public void PingToServer_test(bool dontFragment = true, int bufferSize = 28, int timeOut = 3000)
        {
            // Mirrors PingToServer() but sends through IPingTest. The host name "login" selects
            // PingTest, and any other host uses PingTestFromReport.
            try
            {
                //Чтоб знать что в этот момент расчитываются пинги для отсечения лишних линий пингов при обновлении пингов, добавляем  в словарь флаг = -2
                //параметр PingsDictionary.GetOrAdd делает запись в словаре с ключом num только в том случае, если ключа num нет в словаре
                PingsDictionary.GetOrAdd(RequestNumber, new IcmpPing()
                {
                    Ping = -2,
                    RequestTime = RequestTime
                });

                Byte[] buffer = new Byte[bufferSize];
                random.NextBytes(buffer);
                //Пингер локального хоста эмулирует запросы для тестовых графиков пинга.
                IPingTest ping;
                if (HostIp == "login")
                    ping = new PingTest();
                else
                    ping = new PingTestFromReport("", "NetworkDiagLog", 0);
                PingOptions options = new PingOptions();
                options.Ttl = Ttl;
                options.DontFragment = dontFragment;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                PingReplyTest result;
                // Both branches send to HostIp with the same options. The first-hop special case
                // that the real pinger uses has no effect here.
                if (ttl == 1 && FirstHopIp != null)
                {
                    result = ping.Send(HostIp, timeOut, buffer, options, RequestNumber);
                }
                else
                {
                    result = ping.Send(HostIp, timeOut, buffer, options, RequestNumber);
                }
                sw.Stop();
                this.IPStatus = result.Status;



                if (result.Address != null)
                {
                    ServerIP = result.Address.ToString();
                    //Если с помощью этого пингера мы определили ip для этого хопа, то пытваемся этому хопу подвести под это статистику
                    var hopRef = AllNodes.FirstOrDefault(n => n.ServerIP == ServerIP);
                    if (hopRef != null)
                    {
                        // The measured time is scaled by PingTestFromReport.SpeedTest before it is
                        // stored, so plotted values follow that factor, not the wall-clock time.
                        hopRef.AddPing(RequestNumber, RequestTime, result.Status, Convert.ToInt32(sw.Elapsed.TotalMilliseconds * PingTestFromReport.SpeedTest), timeOut);
                    }
                }
                //Так же добавляем статистику от этого пингера к текущему хопу
                AddPing(RequestNumber, RequestTime, result.Status, Convert.ToInt32(sw.Elapsed.TotalMilliseconds * PingTestFromReport.SpeedTest), timeOut);
            }
            catch (Exception e)
            {
                PingsDictionary[RequestNumber] = new IcmpPing()
                {
                    Ping = -1,
                    RequestTime = RequestTime
                };
                UpdateData();
                AddPointToSeries(RequestNumber, PingsDictionary[RequestNumber]);
                RefreshChartArea(RequestNumber);
            }
        }

        /// <summary>
        /// Пингут хоп указывая конкретные Параметры, результат пинга записывается в поля класса ежесекундно 
        /// а также в процессе вызова обновляет данные в полях, статистику по пингу  и добавляет пинги к диаграмме в соответсвующих сериях
        /// </summary>
        /// <param name="num"></param>
        /// <param name="dTime"></param>
        /// <param name="ip"></param>
        /// <param name="ttl"></param>
        /// <param name="allNodes"></param>
        /// <param name="dontFragment"></param>
        /// <param name="bufferSize"></param>
        /// <param name="timeOut"></param>
        public void PingToServer(int num, DateTime dTime, string ip, int ttl, ObservableCollection<NetworkNode> allNodes, bool dontFragment = true, int bufferSize = 28, int timeOut = 3000)
        {
            // Sets all request parameters on the node first, then pings once. Unlike
            // PingToServer(), the result is written straight into PingsDictionary with no
            // first-result-wins check, so it replaces any value already stored for num.
            try
            {
                HostIp = ip;
                Ttl = ttl;
                RequestNumber = num;
                RequestTime = dTime;
                AllNodes = allNodes;
                Identifier = String.Format(@"{0}_{1}", RequestNumber, ttl);

                //Чтоб знать что в этот момент расчитываются пинги для отсечения лишних линий пингов при обновлении пингов, добавляем  в словарь флаг = -2
                //параметр PingsDictionary.GetOrAdd делает запись в словаре с ключом num только в том случае, если ключа num нет в словаре
                PingsDictionary.GetOrAdd(num, new IcmpPing()
                {
                    Ping = -2,
                    RequestTime = dTime
                });

                Byte[] buffer = new Byte[bufferSize];
                random.NextBytes(buffer);
                using System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                PingOptions options = new PingOptions();
                options.Ttl = ttl;
                options.DontFragment = dontFragment;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                PingReply result = ping.Send(ip, timeOut, buffer, options);
                sw.Stop();
                this.IPStatus = result.Status;



                if (result.Address != null)
                {
                    if (result.Status == IPStatus.TtlExpired || result.Status == IPStatus.Success)
                    {
                        // The address is set only once, while ServerIP is still "noresponse". The
                        // reverse DNS lookup is started at the same moment, so each node resolves
                        // its name at most once.
                        if (ServerIP.Contains("noresponse"))
                        {
                            ServerIP = result.Address.ToString();

                            if (!isGotHostName)
                            {
                                GetHostNameAsync();
                                // The flag is set right after the lookup is queued, before the
                                // lookup has finished. This stops any other caller from queuing it
                                // again.
                                isGotHostName = true;
                            }
                        }
                    }
                }


                if (result.Status == IPStatus.TtlExpired || result.Status == IPStatus.Success)
                {

                    if (sw.Elapsed.TotalMilliseconds < timeOut)
                    {
                        PingsDictionary[num] = new IcmpPing()
                        {
                            Ping = Convert.ToInt32(sw.Elapsed.TotalMilliseconds),
                            RequestTime = dTime
                        };
                    }
                    else
                    {
                        PingsDictionary[num] = new IcmpPing()
                        {
                            Ping = -1,
                            RequestTime = dTime
                        };
                    }
                }
                else
                {
                    PingsDictionary[num] = new IcmpPing()
                    {
                        Ping = -1,
                        RequestTime = dTime
                    };
                }
            }
            catch (Exception e)
            {
                PingsDictionary[num] = new IcmpPing()
                {
                    Ping = -1,
                    RequestTime = dTime
                };
            }

            UpdateData();
            AddPointToSeries(num, PingsDictionary[num]);
            // The axes are refreshed with RequestNumber. Earlier in this method it was set to num,
            // so this is the same request as the point just added.
            RefreshChartArea(RequestNumber);
        }


        /// <summary>
        /// Получеем хостнэйм для хопа
        /// </summary>
        public void GetHostNameAsync()
        {
            try
            {
                //Проверка целостности структуры
                if (string.IsNullOrEmpty(ServerIP) || ServerIP == "noresponse")
                {
                    return;
                }
                if (HostNameDictionary == null)
                {
                    HostNameDictionary = new ConcurrentDictionary<string, string>();
                }
                //Если хостнейм этого айпи был определен прежде, то он запечатляется в ячейку нейма, и больше ничего не делаем
                if (HostNameDictionary.ContainsKey(ServerIP))
                {
                    isGotHostName = true;
                    this.ServerName = HostNameDictionary[ServerIP];
                    return;
                }

                ThreadPool.QueueUserWorkItem(
                  x =>
                  {
                      try
                      {

                          // ServerIP is read again inside the work item, not captured beforehand.
                          // If the address changes before the item runs, the new address is the
                          // one resolved and cached.
                          IPHostEntry host = Dns.GetHostEntry(ServerIP);
                          if (host != null && !string.IsNullOrEmpty(host.HostName))
                          {
                              ServerName = host.HostName;

                          }
                          else
                          {
                              // When no name can be found, the placeholder "------" is shown.
                              // LegendString treats "------" as "no name" and shows only the IP.
                              ServerName = "------";
                          }
                      }
                      catch (Exception e)
                      {
                          ServerName = "------";
                      }
                      finally
                      {
                          // The result is cached even when it is the "------" fallback, so an IP
                          // that failed to resolve is never looked up again. GetOrAdd keeps
                          // whichever value was cached first.
                          HostNameDictionary.GetOrAdd(ServerIP, ServerName);
                      }
                  }
                );

                isGotHostName = true; //Для ускорения устанавливаем флаг быть может ip и был определен, но хостнейм нет, так что не перепинговуем по этому поводу раз за разом
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Получение хостнэйма из IP с кэшированием
        /// </summary>
        /// <param name="ip"></param>
        private void GetHostName(string ip)
        {
            try
            {
                //Проверка целостности структуры
                if (HostNameDictionary == null)
                {
                    HostNameDictionary = new ConcurrentDictionary<string, string>();
                }
                //Если хостнейм этого айпи был определен прежде, то он запечатляется в ячейку нейма, и больше ничего не делаем
                if (HostNameDictionary.ContainsKey(ip))
                {
                    this.ServerName = HostNameDictionary[ip];
                    return;
                }
                //Получение хостнэйма сложное действие для компьютера, поэтому кэшируем.
                IPHostEntry host = Dns.GetHostEntry(ip);
                if (host != null && !string.IsNullOrEmpty(host.HostName))
                {
                    ServerName = host.HostName;
                }
                else
                {
                    ServerName = "------";
                }
            }
            catch (Exception e)
            {
                ServerName = "------";
            }
            finally
            {
                HostNameDictionary.GetOrAdd(ip, ServerName);
            }
        }


        /// <summary>
        /// Обновляет данные на форме согласно данным из словаря
        /// </summary>
        public void UpdateData()
        {
            try
            {
                if (PingsDictionary != null)
                {
                    //Считаем сколько пакетов было отправлено в соответствии со статусом
                    SentPackets = PingsDictionary.Values.Count(item => item.Ping != -2 && item.Ping != -3);
                    //Считаеом сколько пакетов получено без ответа по истечению таймуата
                    LostPackets = PingsDictionary.Values.Count(item => item.Ping == -1);
                    //Принято пакетов, вычисляется разностью отправленых и потерянных
                    ReceivedPackets = SentPackets - LostPackets;

                    //высчитывается процент пакетов потерб из общего кол-ва согласно статусу
                    LostPacketsPercent = SentPackets > 0 ? Math.Round(((double)LostPackets / (double)SentPackets) * 100, 1) : 0;

                    if (PingsDictionary.Count > 0)
                    {
                        // Min, Max and Average are updated only when at least one ping succeeded.
                        // If every request was lost, they keep their previous values, starting at
                        // 0.
                        if (PingsDictionary.Values.FirstOrDefault(item => item.Ping >= 0) != null)
                        {
                            //задаем переменную пингов с временем запроса более 0 (т.е. которые прошли)
                            var answeredPings = PingsDictionary.Values.Where(item => item.Ping >= 0);

                            //Записывем вычисленные пинги хопа, данными из вычисленой переменной
                            MinPing = answeredPings.Min(c => c.Ping);
                            MaxPing = answeredPings.Max(c => c.Ping);
                            // The average is rounded to an integer. For example, pings of 20, 21
                            // and 22 give 21, and 20 and 21 give 20 because Convert.ToInt32 rounds
                            // halves to even.
                            AveragePing = Convert.ToInt32(answeredPings.Average(c => c.Ping));
                            // The latest answered request by request number; a
                            // ConcurrentDictionary's own enumeration order does not follow it.
                            var lastItem = PingsDictionary.OrderBy(p => p.Key).Select(p => p.Value).LastOrDefault(item => item.Ping >= 0);
                            if (lastItem != null)
                            {
                                LastPing = lastItem.Ping;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// A static lock object, shared by all nodes.
        /// </summary>
        private static object locker = new object();

        #region Работа с графиком
        /// <summary>
        /// Иницилизирует построение графика пингов, на который нанесены запросыы с таймаутом в случае потери пинга
        /// И выполняет визуализацию построенвия графика. Добавляет точки пингов.
        /// </summary>
        public void InitializeSeries(ChartUserControl chartUserControl, DateTime startTime)
        {
            try
            {
                // The statistics are refreshed first so that any axis calculation made after this
                // call sees current values.
                UpdateData();

                // StartTime is trimmed to a whole second. Point X values are StartTime plus the
                // request number in seconds, so request 0 sits exactly on a second boundary.
                StartTime = startTime.AddMilliseconds(-startTime.Millisecond);

                if (this.Series == null)
                {
                    this.Series = new Series();
                    // The series name is the node Identifier, which has the form "request_ttl".
                    this.Series.Name = Identifier;
                    this.Series.IsXValueIndexed = false;
                    this.Series.EmptyPointStyle.Color = System.Drawing.Color.Transparent;
                    this.Series.XValueType = ChartValueType.DateTime;
                    this.Series["PointWidth"] = "1";

                    //На графике обязательно рисуем чтото, так что добавляем два сервисных пинга невидимых.
                    DataPointWithKey servicePoint, servicePoint1;
                    // Two invisible points are placed 2 and 1 seconds before StartTime, both at
                    // value 0, so the series always has data to draw. Their keys -2 and -1 are
                    // below any request number, so SeriesContainPoint never confuses them with a
                    // real ping. The "servicePoint" tag marks them as service points.
                    servicePoint = new DataPointWithKey(StartTime.AddSeconds(-2).ToOADate(), 0);
                    servicePoint.PointKey = -2;
                    servicePoint.Tag = "servicePoint";
                    servicePoint1 = new DataPointWithKey(StartTime.AddSeconds(-1).ToOADate(), 0);
                    servicePoint1.PointKey = -1;
                    servicePoint1.Tag = "servicePoint";
                    this.Series.Points.Add(servicePoint);
                    this.Series.Points.Add(servicePoint1);
                }

                // Pings are added in request-number order, so the points are appended in time
                // order along the X axis.
                var orderedPings = PingsDictionary.OrderBy(p => p.Key).ToDictionary(obj => obj.Key, obj => obj.Value);

                foreach (var PingsDictionaryItem in orderedPings)
                {
                    // This skip is what makes repeated calls safe: requests already plotted by
                    // AddPointToSeries are not added twice.
                    if (!SeriesContainPoint(PingsDictionaryItem.Key))
                    {
                        AddPointToSeries(PingsDictionaryItem.Key, PingsDictionaryItem.Value);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Добывляет точку пинга на график (сразу, при получении)
        /// </summary>
        /// <param name="requestNum"></param>
        /// <param name="icmp"></param>
        private void AddPointToSeries(int requestNum, IcmpPing icmp)
        {
            DataPointWithKey point;

            try
            {
                
                // Nothing is plotted until InitializeSeries has created the series. Pings stored
                // before that point are added later by the InitializeSeries loop.
                if (this.Series != null)
                {
                    //В случае пустого таймаута, ставим точку таймаут на графике
                    if (icmp.Ping == -1)
                    {
                        // A lost ping is drawn at the fixed height 1111. AxisYChartMax never goes
                        // above 300, so at the default zoom these points sit above the visible
                        // range.
                        point = new DataPointWithKey(StartTime.AddSeconds(requestNum).ToOADate(), 1111);
                        // The tag tells a request from a hop that never answered ("noresponse")
                        // apart from a loss at a known hop ("lost").
                        if (ServerIP == "noresponse")
                        {
                            point.Tag = "noresponse";
                        }
                        else
                        {
                            point.Tag = "lost";
                        }

                        point.Color = System.Drawing.Color.Red;
                    }
                    else
                    {
                        //В случае плохого пинга, ставим желтую точку
                        if (icmp.Ping > 60 && icmp.Ping < 120)
                        {
                            point = new DataPointWithKey(StartTime.AddSeconds(requestNum).ToOADate(), icmp.Ping);
                            point.Color = System.Drawing.ColorTranslator.FromHtml("#FFD800");
                        }
                        else
                        {
                            //В случае очень плохого, оранжевую точку
                            if (icmp.Ping >= 120 && icmp.Ping < 500)
                            {
                                point = new DataPointWithKey(StartTime.AddSeconds(requestNum).ToOADate(), icmp.Ping);
                                point.Color = System.Drawing.Color.DarkOrange;
                            }
                            else
                            {
                                //В случае отвратительного, красная точка
                                if (icmp.Ping >= 500)
                                {
                                    point = new DataPointWithKey(StartTime.AddSeconds(requestNum).ToOADate(), icmp.Ping);
                                    point.Color = System.Drawing.ColorTranslator.FromHtml("#FF6A00");
                                }
                                else
                                {
                                    //В случае удовлетворительного, зелёная точка
                                    point = new DataPointWithKey(StartTime.AddSeconds(requestNum).ToOADate(), icmp.Ping);
                                    point.Color = System.Drawing.Color.Green;
                                }
                            }
                        }
                    }
                    // Series.Points belongs to the chart control. Pings arrive on worker threads,
                    // so the point is added through the WPF dispatcher. Invoke blocks the calling
                    // thread until the point has been added.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (point != null)
                        {
                            // PointKey links the point back to its request. SeriesContainPoint
                            // relies on it to avoid duplicate points.
                            point.PointKey = requestNum;
                            this.Series.Points.Add(point);
                        }
                    });
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Проверяет точки сери пингов, на предмет того, есть ли там точка под номером requestNum, для того чтобы ежесекундно можно
        /// было перерисовывать график, щя иницилизации нет необходимости
        /// </summary>
        /// <param name="requestNum"></param>
        /// <returns></returns>
        private bool SeriesContainPoint(int requestNum)
        {
            try
            {
                if (Series != null)
                {

                    // A linear scan over all points. The cost grows with the number of requests
                    // plotted, and the scan runs once for every ping during InitializeSeries.
                    for (int i = 0; i < Series.Points.Count; i++)
                    {
                        if (Series.Points[i] is DataPointWithKey && ((DataPointWithKey)Series.Points[i]).PointKey == requestNum)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// Обновляет данные для отрисовки графиков
        /// приближает к края графика, соотвествующие результаты обновления вводействие пинга
        /// и перерисовывает его ежесекундно
        /// </summary>
        /// <param name="requestNum"></param>
        public void RefreshChartArea(int requestNum)
        {
            // All axis and title changes run on the UI thread, because ChartArea and Title belong
            // to the chart control.
            Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // The X axis always starts at StartTime. The maximum only grows, to the
                        // time of the newest request, so an answer arriving late for an older
                        // request never shrinks the axis.
                        AxisXScale.Minimum = StartTime.ToOADate();
                        AxisXScale.Maximum = (this.StartTime.AddSeconds(requestNum).ToOADate() > AxisXScale.Maximum) ? this.StartTime.AddSeconds(requestNum).ToOADate() : AxisXScale.Maximum;

                        // If the newest point lies to the right of the visible window, the window
                        // is scrolled so it ends at the newest point. A view the user has already
                        // scrolled to the end stays there.
                        if (AxisXScale.Maximum - AxisXScale.Size > AxisXScale.Position)
                        {
                            AxisXScale.Position = AxisXScale.Maximum - AxisXScale.Size;
                        }

                        if (ChartArea != null)
                        {
                            // The window size is read back from the chart, so a zoom the user
                            // applies on the chart is kept in AxisXScale.
                            AxisXScale.Size = ChartArea.AxisX.ScaleView.Size;
                            ChartArea.AxisX.Minimum = AxisXScale.Minimum;
                            ChartArea.AxisX.Maximum = AxisXScale.Maximum;
                            if (ChartArea.AxisX.Maximum - ChartArea.AxisX.ScaleView.Size > ChartArea.AxisX.ScaleView.Position)
                            {
                                // The chart view and AxisXScale are moved to the same position in
                                // one step, so the stored scale and the visible view stay in step.
                                ChartArea.AxisX.ScaleView.Position = (AxisXScale.Position = ChartArea.AxisX.Maximum - ChartArea.AxisX.ScaleView.Size);
                            }

                            // The Y range comes from MaxPing, which is why UpdateData must run
                            // before this method.
                            ChartArea.AxisY.Maximum = AxisYChartMax;
                            // Integer division gives two gridline steps. For example, a maximum of
                            // 75 gives an interval of 37, and 50 gives 25.
                            ChartArea.AxisY.Interval = AxisYChartMax/2;

                            if (Title != null)
                                Title.Text = LegendString;
                            
                        }
                    }
                    catch (Exception e)
                    {
                    }
                });
        }
        #endregion
    }
}
