using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using PRIBEVAN;
using UnityEngine;
public class TmpDebugTests
{
    readonly ITestOutputHelper _out;
    public TmpDebugTests(ITestOutputHelper o) { _out = o; }
    [Fact]
    public void TmpDialogue()
    {
        var host = ChildTests.NewGame("Klaus"); int m0 = host.Log.Count; host.Line("click DrawActivityButton"); foreach (var l in host.Log.Skip(m0)) _out.WriteLine("D  " + l);
        var upper = Game.Find<Lantaro.MyChild.UpperPanel>("UpperPanel");
        for (int i = 0; i < 10; i++)
        {
            _out.WriteLine("upper active=" + upper.HasActivateNotification + " next=" + (upper.NextNotification == null ? "-" : upper.NextNotification.ContentRuleName) + " rt=" + Time.realtimeSinceStartup + " t=" + Time.time);
            _out.WriteLine(host.Line("listmandatory"));
            int n = host.Log.Count; host.Line(GameObject.Find("Answer0") != null ? "click Answer0" : "click DialoguePanel"); foreach (var l in host.Log.Skip(n)) if (!l.Contains("PROPERTY") && !l.Contains("Live2D")) _out.WriteLine("   " + l);
        }
    }
}
