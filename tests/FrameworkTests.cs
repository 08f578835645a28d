using PRIBEVAN;
using Xunit;

/// <summary>
/// Framework jobs run through the framework's own code.
/// </summary>
public class FrameworkTests
{
    /// <summary>
    /// J42: a global property is set, added to and read through GlobalProperties, and conditions
    /// are evaluated on it. Wrong input is refused: a value of another type, and a change to a
    /// read-only property without force.
    /// </summary>
    [Fact]
    public void GlobalPropertiesSetAddReadAndEvaluate()
    {
        Assert.True(GlobalProperties.Instance.LoadAllRules());

        GlobalProperties.Set("FrameworkTest/Count", 3);
        GlobalProperties.Add("FrameworkTest/Count", 2);
        Assert.Equal(5, GlobalProperties.Get<int>("FrameworkTest/Count"));

        Assert.True(GlobalProperties.Evaluate("FrameworkTest/Count",
            new GamePropertyCondition("FrameworkTest/Count", ConditionalOperator.MoreThanOrEqual, 5)));
        Assert.False(GlobalProperties.Evaluate("FrameworkTest/Count",
            new GamePropertyCondition("FrameworkTest/Count", ConditionalOperator.LessThan, 5)));

        // A value of another type is refused and the property keeps its value.
        GlobalProperties.Add("FrameworkTest/Count", "two");
        Assert.Equal(5, GlobalProperties.Get<int>("FrameworkTest/Count"));

        // A read-only property changes only when forced.
        GlobalProperties.Set(new GameProperty("FrameworkTest/Locked", true, PropertyAccess.Read));
        GlobalProperties.Set("FrameworkTest/Locked", false, false);
        Assert.True(GlobalProperties.Get<bool>("FrameworkTest/Locked"));
        GlobalProperties.Set("FrameworkTest/Locked", false, true);
        Assert.False(GlobalProperties.Get<bool>("FrameworkTest/Locked"));
    }
}
