/*
 * Holds a named report made of three observable collections: network nodes, a route list and
 * new-node route entries. Each setter replaces a whole collection and raises a change
 * notification; edits inside a collection are reported by the collection itself. The DataMember
 * orders fix the serialized sequence as Name, AllNodes, RouteList, NewNodes.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
namespace TalnoNor.Model.Kirplotter
{
    using WGDevTools.model;

    [DataContract]
    public class KirplotterReport:ViewModelNotify
    {
        private string name;
        private ObservableCollection<NetworkNode> allNodes;
        private ObservableCollection<RoutData> routeList;
        private ObservableCollection<RoutData> newNodes;

        [DataMember(Name = "AllNodes", Order = 2)]
        public ObservableCollection<NetworkNode> AllNodes { get { return allNodes; } set { allNodes = value; RaisePropertyChanged("AllNodes"); } }
        [DataMember(Name = "RouteList", Order = 3)]
        public ObservableCollection<RoutData> RouteList { get { return routeList; } set { routeList = value; RaisePropertyChanged("RouteList"); } }
        [DataMember(Name = "NewNodes", Order = 4)]
        public ObservableCollection<RoutData> NewNodes { get { return newNodes; } set { newNodes = value; RaisePropertyChanged("NewNodes"); } }
        [DataMember(Name = "Name", Order = 1)]
        public string Name { get { return name; } set { name = value; RaisePropertyChanged("Name"); } }
    }
}
