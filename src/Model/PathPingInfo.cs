/*
 * Holds bindable state for one server entry: a display name, an address, a selection flag, a
 * running flag, and collections of nodes and route entries. Each setter stores its value and
 * raises a change notification under its own name. Name returns the address, not the display name,
 * so setting ServerIp also raises Name. Servers keeps whatever collection the constructor
 * receives. ArenaServerInfo carries a single string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalnoNor.Model.Kirplotter;
using WGDevTools.model;

namespace TalnoNor.Model
{
    public class PathPingInfo : ViewModelNotify
    {
        /// <summary>
        /// The collection fields start as null until a caller assigns them.
        /// </summary>
        bool isSelected;
        string serverName;
        string serverIp;
        ObservableCollection<NetworkNode> networkNodes;
        ObservableCollection<NetworkNode> allNodes;
        ObservableCollection<RoutData> routeList;
        ObservableCollection<RoutData> newNodes;
        /// <summary>
        /// Name returns serverIp, not serverName. It has no setter and depends on the ServerIp
        /// setter to announce its changes.
        /// </summary>
        public string Name
        {
            get { return serverIp; }
        }

        public ICollection<PathPingInfo> Servers { get; set; }

        /// <summary>
        /// Values are set through the properties, so notifications fire during construction, before
        /// any outside handler can be attached. The servers collection is stored by reference, not
        /// copied.
        /// </summary>
        public PathPingInfo(string name, string ip, ICollection<PathPingInfo> servers)
        {
            ServerName = name;
            ServerIp = ip;
            Servers = servers;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public string ServerName
        {
            get { return serverName; }
            set
            {
                serverName = value;
                RaisePropertyChanged("ServerName");
            }
        }

        public string ServerIp
        {
            get { return serverIp; }
            set
            {
                serverIp = value;
                RaisePropertyChanged("ServerIp");
                // Name reads serverIp, so it must be raised here or views bound to Name would show
                // a stale address.
                RaisePropertyChanged("Name");
            }
        }

        public ObservableCollection<NetworkNode> NetworkNodes
        {
            get { return networkNodes; }
            set
            {
                networkNodes = value;
                RaisePropertyChanged("NetworkNodes");
            }
        }

        public ObservableCollection<NetworkNode> AllNodes
        {
            get { return allNodes; }
            set
            {
                allNodes = value;
                RaisePropertyChanged("AllNodes");
            }
        }

        public ObservableCollection<RoutData> RouteList
        {
            get { return routeList; }
            set
            {
                routeList = value;
                RaisePropertyChanged("RouteList");
            }
        }

        public ObservableCollection<RoutData> NewNodes
        {
            get { return newNodes; }
            set
            {
                newNodes = value;
                RaisePropertyChanged("NewNodes");
            }
        }

        bool kirplotterDiagnosticIsRunning;
        public bool KirplotterDiagnosticIsRunning
        {
            get { return kirplotterDiagnosticIsRunning; }
            set
            {
                kirplotterDiagnosticIsRunning = value;
                RaisePropertyChanged("KirplotterDiagnosticIsRunning");
            }
        }
    }

    public class ArenaServerInfo
    {
        public string config_domain { get; set; }
    }
}
