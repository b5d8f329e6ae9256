/*
 * Observable, DataContract-serializable record holding a name, a request number, start and finish
 * times and a collection of NetworkNode entries. The two DateTime fields are not data members;
 * they are serialized as the RTS and RTF strings, and the setters of those strings parse them back
 * and raise change notifications. Name and RequestNumber notify only when the value differs, while
 * NetworkNodes notifies on every assignment. Clone gives the copy its own collection of cloned
 * nodes.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using WGDevTools.model;

namespace TalnoNor.Model.Kirplotter
{
    [DataContract]
    public class RoutData : ViewModelNotify
    {
        [DataMember(Name = "RTS", Order = 1)]
        public string StringRequestTimeStart
        {
            // The format keeps whole seconds only, so milliseconds are lost on a round trip.
            get => RequestTimeStart.ToString("dd.MM.yyyy HH:mm:ss");
            set
            {
                try
                {
                    string[] patterns = { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy H:mm:ss", "yyyy-MM-dd HH:mm:ss" };
                    // Exact formats are tried first, then the culture-dependent
                    // Convert.ToDateTime; if both fail, the exception is swallowed, no
                    // notification is raised and RequestTimeStart stays at DateTime.MinValue.
                    if (!DateTime.TryParseExact(value, patterns, null, System.Globalization.DateTimeStyles.None, out RequestTimeStart))
                    {
                        RequestTimeStart = Convert.ToDateTime(value);
                    }
                    RaisePropertyChanged(nameof(StringRequestTimeStart));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Shares Order 1 with RTS and NNs, so the serializer orders those three members among
        /// themselves alphabetically.
        /// </summary>
        [DataMember(Name = "RTF", Order = 1)]
        public string StringRequestTimeFinish
        {
            get => RequestTimeFinish.ToString("dd.MM.yyyy HH:mm:ss");
            set
            {
                try
                {
                    string[] patterns = { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy H:mm:ss", "yyyy-MM-dd HH:mm:ss" };
                    if (!DateTime.TryParseExact(value, patterns, null, System.Globalization.DateTimeStyles.None, out RequestTimeFinish))
                    {
                        RequestTimeFinish = Convert.ToDateTime(value);
                    }
                    RaisePropertyChanged(nameof(StringRequestTimeFinish));
                }
                catch (Exception) { }
            }
        }

        [DataMember(Name = "RN", Order = 2)]
        public int RequestNumber
        {
            get => requestNumber;
            set
            {
                if (value != requestNumber)
                {
                    requestNumber = value;
                    RaisePropertyChanged(nameof(RequestNumber));
                }
            }
        }

        [DataMember(Name = "N", Order = 3)]
        public string Name
        {
            get => name;
            set
            {
                if (value != name)
                {
                    name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
        private string name;
        private int requestNumber;

        /// <summary>
        /// These public fields raise no change notification when assigned directly; only the string
        /// properties do.
        /// </summary>
        public DateTime RequestTimeStart;
        public DateTime RequestTimeFinish;

        [DataMember(Name = "NNs", Order = 1)]
        public ObservableCollection<NetworkNode> NetworkNodes
        {
            get => networkNodes;
            set
            {
                networkNodes = value;
                RaisePropertyChanged(nameof(NetworkNodes));
            }
        }
        private ObservableCollection<NetworkNode> networkNodes;

        /// <summary>
        /// Values are assigned through the properties, so change events can fire during
        /// construction; the node collection is stored as given, not copied.
        /// </summary>
        public RoutData(string name, int requestNumber, DateTime dateStart, DateTime dateFinish, ObservableCollection<NetworkNode> nodes)
        {
            Name = name;
            RequestNumber = requestNumber;
            RequestTimeStart = dateStart;
            RequestTimeFinish = dateFinish;
            NetworkNodes = nodes;
        }
        public object Clone()
        {
            var clone = (RoutData)this.MemberwiseClone();
            // Replaces the collection reference that MemberwiseClone shared, so the two node lists
            // are independent; the loop throws if NetworkNodes is null.
            clone.NetworkNodes = new ObservableCollection<NetworkNode>();
            foreach (var item in this.NetworkNodes)
            {
                clone.NetworkNodes.Add((NetworkNode)item.Clone());
            }
            return clone;
        }

    }
}
