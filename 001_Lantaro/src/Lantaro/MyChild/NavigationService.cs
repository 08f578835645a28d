/*
 * Finds routes between game locations and keeps track of the current route. When the game loads,
 * NavigationService builds a fixed graph of NavigationNode objects from Navigation rules. It
 * listens to the Place and Navigation/NavigateTo properties for the current start and destination.
 * On each change that resolves to a rule, it reruns a best-first search (FindPath) and fires
 * OnPathUpdated. The stored path lists the steps after the start, up to and including the
 * destination. Callers read it through HasAnyPath, NextNavigationInPath and the two CurrentPath
 * checks, and ClearPath drops both the destination and the route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using PRIBEVAN;
using UnityEngine;
using Partner;
using UnityEngine.Events;

/// <summary>
/// A graph node wrapping one Navigation rule. Parent, G and H are scratch values written by
/// FindPath during a search, and AccessibleNodes lists the directed edges out of this node.
/// </summary>
public class NavigationNode : IComparable<NavigationNode>
{
    public Lantaro.MyChild.Navigation area;
    [NonSerialized]
    public NavigationNode Parent;
    [NonSerialized]
    public List<NavigationNode> AccessibleNodes;
    public readonly string Name;
    /// <summary>
    /// G is the step cost from the search start at ten per edge, so a node two moves away gets G =
    /// 20.
    /// </summary>
    public int G;
    public int H;
    public NavigationNode(Lantaro.MyChild.Navigation tArea)
    {
        area = tArea;
        // Name is copied once here, so it keeps the rule name as it was at construction.
        Name = area.Name;
        AccessibleNodes = new List<NavigationNode>();
    }
    
    /// <summary>
    /// F is the sort key used by the search.
    /// </summary>
    public int F
    {
        get { return G + H; }
    }
    
    /// <summary>
    /// Orders nodes by ascending F, so List.Sort in FindPath puts the cheapest node at index 0.
    /// Nodes with equal F compare as 0, and List.Sort does not keep their relative order.
    /// </summary>
    public int CompareTo(NavigationNode other)
    {
        if (F < other.F)
        {
            return -1;
        }
        if (F == other.F)
        {
            return 0;
        }
        return 1;
    }
   
    /// <summary>
    /// Adds directed edges only; the reverse edge has to be added on the other node, as SetupNodes
    /// does for each link.
    /// </summary>
    public void AssignAccessibleNodes(params NavigationNode[] nodes)
    {
        AccessibleNodes.AddRange(nodes);
    }
}
namespace Lantaro.MyChild
{
	public class NavigationService : Service<NavigationService>
    {
        /// <summary>
        /// A static cache of all Navigation rules, filled in OnGameLoaded and searched by
        /// GetNavigationByNavOrSceneName and the error log.
        /// </summary>
        private static List<Navigation> _cachedNavigationRules;
		
		private bool _activelyLooking;
		/// <summary>
		/// The start comes from the Place property and the end from Navigation/NavigateTo; both
		/// must be set before a path is searched.
		/// </summary>
		private Navigation _startNavigation;
		private Navigation _endNavigation;
        private NavigationNode _startNode;
        private NavigationNode _endNode;
        private List<NavigationNode> _nodePath;
        /// <summary>
        /// All graph nodes; SetupNodes replaces this list with a new one each time it runs.
        /// </summary>
        private static List<NavigationNode> Nodes = new List<NavigationNode>();
        /// <summary>
        /// The hub rooms are kept as fields so GetHubNodes can link them to each other and to their
        /// sub-spots.
        /// </summary>
        private NavigationNode _livingroom;
        private NavigationNode _workroom;
        private NavigationNode _kitchen;
        private NavigationNode _bathroom;
        private NavigationNode _bedroom;
        /// <summary>
        /// The path steps in travel order, without the start and ending at the destination.
        /// FindPath sets this to null when it finds no route.
        /// </summary>
        private List<NavigationNode> _currentPath = new List<NavigationNode>();

        /// <summary>
        /// Fired after a start or destination change resolves to a rule, even when no new path
        /// could be built.
        /// </summary>
        public UnityEvent OnPathUpdated = new UnityEvent( );

        protected override void OnGameLoaded()
        {
            GlobalProperties.Register("Place", OnStartUpdated);
            GlobalProperties.Register("Navigation/NavigateTo", OnEndUpdated);
            // Builds the graph from fresh nodes, so no search state survives from an earlier load.
            SetupNodes();
		   
            _currentPath = new List<NavigationNode>();
            _cachedNavigationRules = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(false);
            base.OnGameLoaded();
        }

        /// <summary>
        /// Given a navigation, see if the current path contains it
        /// </summary>
        /// <param name="nav"></param>
        /// <returns></returns>
        public bool CurrentPathContainsNavigation(Navigation nav)
        {
            if ( _currentPath.IsNullOrEmpty() ) { return false; }
            // Matches by SceneName, so a rule that shares a scene with any step counts as
            // contained.
            return _currentPath.Any( node => node.area.SceneName == nav.SceneName); 
        }

        /// <summary>
        /// Given a navigation, see if the current path begins at that location
        /// </summary>
        /// <param name="nav"></param>
        /// <returns></returns>
        public bool CurrentPathBeginsAtNavigation( Navigation nav )
        {
            if ( _currentPath.IsNullOrEmpty() ) { return false; }
            // The first entry is the next step, not the node the search started from, because
            // FindPath drops the start.
            return _currentPath.First().area.SceneName == nav.SceneName;
        }

        private void OnStartUpdated(GameProperty place)
        {
            // Accepts either a scene name or a rule name. An unknown value clears the start, logs
            // the valid names and leaves the current path as it was.
            _startNavigation = GetNavigationByNavOrSceneName(place.Get<string>());
            if ( _startNavigation == null )
            {
                Log.Error( "Navigation", "Unable to parse place "+ place.Get<string>( ) +" to Navigation rule, " +
                                         "valid names are: "+string.Join(", ", PRIBEVAN.NamedUtils.GetNames( _cachedNavigationRules )) );

                return;
            }
            CreatePathFromStartToEnd( );
            OnPathUpdated.Invoke( );
        }

        private void OnEndUpdated(GameProperty destination)
        {
            // An empty destination, which ClearPath writes, is ignored, so clearing does not start
            // a search here.
            if (string.IsNullOrEmpty(destination.Get<string>()))
            {
                return;
            }
            _endNavigation = GetNavigationByNavOrSceneName(destination.Get<string>());
            if ( _endNavigation == null )
            {
                Log.Error("Navigation", "Unable to parse destination " + destination.Get<string>() + " to Navigation rule" );
                return;
            }
            CreatePathFromStartToEnd( );
            OnPathUpdated.Invoke( );
        }

        /// <summary>
        /// Get a Navigation Rule by string, assumes sceneName (or Name of rule, catching both)
        /// </summary>
        /// <param name="sceneName"></param>
        /// <returns></returns>
        public Navigation GetNavigationByNavOrSceneName( string sceneName )
        {
            // Returns the first rule in cached order whose SceneName or Name equals the text, or
            // null when none matches.
            return _cachedNavigationRules.FirstOrDefault( nav => nav.SceneName == sceneName || nav.Name == sceneName);
        }
		
		private bool CanFindStartAndEndNode()
        {
            // Both ends are looked up again on every call; if either lookup fails, the node stays
            // null and the search is skipped.
            if ( _startNavigation == null || _endNavigation == null ) { return false; }
            _startNode = GetNodeByNavigation(_startNavigation);
            _endNode = GetNodeByNavigation(_endNavigation);
            return _startNode != null && _endNode != null;
        }

        private void CreatePathFromStartToEnd( )
        {
            // If an end is missing, the old path stays in place; if FindPath fails, the path
            // becomes null.
            if (!CanFindStartAndEndNode()) { return; }
            _currentPath = FindPath(_startNode, _endNode, Nodes);
            LogCurrentPath( );
        }

        private void LogCurrentPath( )
        {
            if ( !CanFindStartAndEndNode() ) { return; }
            if ( _currentPath == null ) { return; }
        }

        private static NavigationNode GetNodeByNavigation( Navigation tArea )
        {
            // A linear search by rule name over the current node list; it returns null for a rule
            // that has no node.
            foreach (var n in Nodes)
            {
                if (n.area.Name == tArea.Name)
                {
                    return n;
                }
            }
            return null;
        }
        
        public bool HasAnyPath()
        {
            return !_currentPath.IsNullOrEmpty();
        }
        
        /// <summary>
        /// Returns the next place to travel to, or null when there is no path.
        /// </summary>
        public Navigation NextNavigationInPath()
        {
            return _currentPath.IsNullOrEmpty() ? null : _currentPath.First().area;
        }

        public void ClearPath()
        {
            GlobalProperties.Set( "Navigation/NavigateTo", string.Empty );
            _endNavigation = null;
            // The ?. guards the null path that FindPath leaves when no route exists.
            _currentPath?.Clear();
        }

        public List<NavigationNode> FindPath( NavigationNode tStart, NavigationNode tEnd, List<NavigationNode> tNodes)
	    {
	        // Returns null when the start equals the end, so already being at the destination
	        // reads as having no path.
	        if (tStart == tEnd)
	        {
	            return null;
	        }
	        // Parent doubles as the "already seen" marker below, so links left by a previous
	        // search must be cleared first.
	        foreach (NavigationNode n in tNodes)
	        {
	            n.Parent = null;
	        }
	         
	        var queue = new List<NavigationNode>();
	        var checkedNodes = new List<NavigationNode>();
	        NavigationNode current = null;
	        List<NavigationNode> final = null;
	        queue.Add(tStart); 
	         
	        // The queue is re-sorted by F each round, and the search stops when the destination
	        // reaches the front rather than when it is first found. A cheaper route found in the
	        // meantime can still replace its Parent.
	        while (queue.Count > 0) {
	            current = queue[0]; 
	            if (current == tEnd)
	            {
	                break;
	            } 
	            queue.RemoveAt(0);
	            checkedNodes.Add(current);
	            foreach (NavigationNode node in current.AccessibleNodes) { 
	                // Nodes that have already been expanded are never reopened.
	                if (checkedNodes.Contains(node))
	                {
	                    continue;
	                } 
	                // An unseen node gets its cost and parent and is queued; a seen node only
	                // takes the new parent when this route is cheaper.
	                if (node.Parent == null){
	                    node.G = current.G + 10; 
	                    node.Parent = current; 
	                    node.H *= 10; 
	                    queue.Add(node);
	                }else if (current.G + 10 < node.G ){
	                    node.Parent = current;
	                    node.G = current.G + 10;
	                }
	            }

	            queue.Sort(); 
	        } 
	        
	        // The queue ran empty without reaching the end, so the graph holds no route between
	        // the two.
	        if (current != tEnd) { 
	            Log.Error( "#Navigation# Was unable to find path from " + tStart.Name + " to " + tEnd.Name); 
	            return null; 
	        } 
	        // Walks Parent links from the end back to the start, which has no Parent because of
	        // the reset.
	        final = new List<NavigationNode>(); 
	        final.Add(current);
	        while(current.Parent != null){
	            current = current.Parent;
	            final.Add(current);
	        }

            // the last entry is the start node, which is not part of the path
	        final.RemoveAt(final.Count - 1);
	         
	        // From Kitchen to Outside the walk gives [Outside, Livingroom, Kitchen]; dropping
	        // Kitchen and reversing yields [Livingroom, Outside].
	        final.Reverse();
	         
	        return final.Count > 0 ? final : null;
	    }

        /// <summary>
        /// Builds the location graph. The five hub rooms all link to each other, and Kitchen,
        /// Bathroom and Bedroom also link to their two sub-spots. Each sub-spot links back to all
        /// five hubs. Livingroom and Outside link both ways, and Outside links to eight outdoor
        /// places that each lead only back to Outside.
        /// </summary>
        private void SetupNodes()
        {
            // DEBUG please order same as file! Makes it easier to track issues!
            Nodes = new List<NavigationNode>();
            // LIVINGROOM
            _livingroom = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Livingroom"));
           
            // WORKROOM
            _workroom = new NavigationNode( GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Workroom" ));

            // KITCHEN
            _kitchen = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Kitchen" ));
            // COUNTER
            var counterNode = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Counter"));
            // TABLE
            var tableNode = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Table"));

            // BATHROOM
            _bathroom = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Bathroom"));
            // SINK
            var sinkNode = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Sink"));
            // TUB
            var tubNode = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Tub"));

            // BEDROOM
            _bedroom = new NavigationNode( GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Bedroom" ));
            // CLOSET
            var closetNode = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Closet"));
            // BED
            var bedNode = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Bed"));

            var outside = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Outside"));
            var shop = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Shop"));
            var work = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Work"));
            var school = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("School"));
            var schoolRoad = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("SchoolRoad"));
            var schoolYard = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("SchoolYard"));
            var outside2 = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Outside2"));
            var forest = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Forest"));
            var lake = new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Lake"));
            var train= new NavigationNode(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Train"));
    
            // Each hub passes its own name as the exclusion so it never links to itself. This must
            // run after all five hub fields are assigned, because GetHubNodes reads them.
            AssignHubNodesAsAccessible(_livingroom, "Livingroom");
            _livingroom.AssignAccessibleNodes(outside);
            AssignHubNodesAsAccessible(_workroom, "Workroom");
            AssignHubNodesAsAccessible(_kitchen, "Kitchen");
            _kitchen.AssignAccessibleNodes(tableNode, counterNode);
            AssignHubNodesAsAccessible(_bathroom, "Bathroom");
            _bathroom.AssignAccessibleNodes(sinkNode, tubNode);
            AssignHubNodesAsAccessible(_bedroom, "Bedroom"); 
            _bedroom.AssignAccessibleNodes(bedNode, closetNode);
            // Sub-spots get all five hubs, so a route can leave a sub-spot straight for any room.
            AssignHubNodesAsAccessible(counterNode);
            AssignHubNodesAsAccessible(tableNode);
            AssignHubNodesAsAccessible(sinkNode);
            AssignHubNodesAsAccessible(tubNode);
            AssignHubNodesAsAccessible(closetNode);
            AssignHubNodesAsAccessible(bedNode);
            outside.AssignAccessibleNodes(_livingroom, shop, work, school, schoolRoad, schoolYard, forest, lake, train);
            work.AssignAccessibleNodes(outside);
            shop.AssignAccessibleNodes(outside);
            school.AssignAccessibleNodes(outside);
            schoolRoad.AssignAccessibleNodes(outside);
            schoolYard.AssignAccessibleNodes(outside);
            forest.AssignAccessibleNodes(outside);
            lake.AssignAccessibleNodes(outside);
            train.AssignAccessibleNodes(outside);

            // always same order!
            Nodes.AddRange(new[] { _livingroom , _workroom, _kitchen, counterNode, tableNode, _bathroom, sinkNode, tubNode, _bedroom, closetNode, bedNode,
                outside, shop, work, school, schoolRoad, schoolYard, forest, lake, train  });
        }

        private void AssignHubNodesAsAccessible( NavigationNode node, string excluding = "")
        {
            node.AccessibleNodes.AddRange(GetHubNodes(excluding)); 
        }
        
        private List<NavigationNode> GetHubNodes( string excluding = "")
        {
            var hubNodes = new List<NavigationNode>() { _workroom, _kitchen, _bathroom, _bedroom, _livingroom };
            // Filters by the rule Name, so the exclusion has to match a hub's rule name exactly.
            return hubNodes.Where(t => t.area.Name != excluding).ToList();
        }
    }
}
