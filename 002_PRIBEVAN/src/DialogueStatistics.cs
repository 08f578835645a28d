/*
 * Records, for one dialogue run, how many visits each tracked node colour received and which
 * tracked colour led, and groups these records by chapter for saving with Json.NET.
 * PlayerChapterStatistics maps a string key to one DialogueTreeStatistics per tree.
 * GetStatsFromVisitedNodes fills a tree's fields from the single Dialogue instance's filename,
 * start node and visited nodes, so it has to be called while that run's state is still loaded. The
 * colour name lists come from two enums and are cached in static arrays after the first lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Newtonsoft.Json;


public class PlayerChapterStatistics : INamed
{
    [JsonProperty]
    public string Name { get; set; }
    [JsonProperty]
    public int DayVisited { get; set; }

    [JsonProperty]
    public Dictionary<string, DialogueTreeStatistics> DialogueTrees;

    public PlayerChapterStatistics(string name)
    {
        Name = name;
        DialogueTrees = new Dictionary<string, DialogueTreeStatistics>();
    }
}

public class DialogueTreeStatistics
{
    /// <summary>
    /// Cached colour name arrays; each getter fills its array on the first call and returns that
    /// same array afterwards.
    /// </summary>
    [JsonIgnore]
    private static string[] _allNames;
    [JsonIgnore]
    private static string[] _validNames;

    //Things we want to track
    [JsonProperty]
    public string StartNode { get; private set; }
    [JsonProperty]
    public string File { get; private set; }
    [JsonProperty]
    public Dictionary<string, int> Amounts { get; private set; }
    [JsonProperty]
    public string Result { get; private set; }
    [JsonProperty]
    public int DateVisited { get; private set; }

    public static string[] GetNames()
    {
        if (!_allNames.IsNullOrEmpty())
        {
            return _allNames;
        }
        _allNames = Enum.GetNames(typeof(PRIBEVAN.Dialogue.NodeColor));

        return _allNames;
    }

    public static string[] GetValidNames()
    {
        if (!_validNames.IsNullOrEmpty())
        {
            return _validNames;
        }
        _validNames = Enum.GetNames(typeof(PRIBEVAN.Dialogue.ValidNodeColor));

        return _validNames;
    }


    /// <summary>
    /// Gets all stats from the current visited nodes on the current run of the diaogue engine
    /// </summary>
    public void GetStatsFromVisitedNodes(int day)
    {
        File = PRIBEVAN.Dialogue.Instance.Filename;
        StartNode = PRIBEVAN.Dialogue.Instance.StartingNode;
        DateVisited = day;

        // Amounts is rebuilt on every call with a zero entry for every NodeColor name, untracked
        // ones included, so earlier results for this tree are replaced rather than added to.
        Amounts = new Dictionary<string, int>();

        //The nodes we care about tracking
        var allowed = GetValidNames();

        //All nodes from the dialogue system
        string[] noderesults = GetNames();

        foreach (string noderesult in noderesults)
        {
            Amounts.Add(noderesult, 0);
        }

        //We're only interested in visited nodes
        IEnumerable<string> visitedNames = PRIBEVAN.Dialogue.Instance.GetVisitedNodeNames();

        //Removes duplicates
        visitedNames = visitedNames.Distinct();


        // The names were made distinct above because node.Visits is already the node's total; a
        // name listed twice would otherwise have its visits counted twice.
        foreach (string visitedName in visitedNames)
        {
            PRIBEVAN.Dialogue.Node node = PRIBEVAN.Dialogue.Instance[visitedName];
            if (node.color == PRIBEVAN.Dialogue.NodeColor.None)
            {
                continue;
            }

            string colour = Enum.GetName(typeof(PRIBEVAN.Dialogue.NodeColor), node.color);

            if (!colour.EqualsAny(allowed, StringComparison.CurrentCulture))
            {
                continue;
            }

            Amounts[colour] += (int)node.Visits;

            PRIBEVAN.Log.VisualLogs.AddOrUpdate(colour, colour + "Visits: " + node.Visits);
        }

        // Picks the allowed colour with the highest count. The strict comparison keeps the earlier
        // colour in enum order on a tie, so two colours with 3 visits each give the first one.
        // When every count is zero, Result stays empty.
        int best = 0;
        string verdict = string.Empty;

        //Find the best result
        foreach (string key in Amounts.Keys.ToArray())
        {
            if (!allowed.Contains(key))
            {
                continue;
            }

            int value = Amounts[key];
            if (value > best)
            {
                best = value;
                verdict = key;
            }
        }
        Result = verdict;
    }

}
