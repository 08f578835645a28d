using PRIBEVAN.Commands;
using PRIBEVAN;

// This class provides functionality for the cleaning of the tub activity
public class CleanTubActivity : CommandBehaviour
{
    public override void Run()
    {
        // Face and body use the same increment property, so both always rise by the same amount,
        // 0.06 each when the property is unset.
        GlobalProperties.Add("CleanlinessFace", GlobalProperties.Get("CleaningInTubIncrement", 0.06f));
        GlobalProperties.Add("CleanlinessBody", GlobalProperties.Get("CleaningInTubIncrement", 0.06f));

        // Runs on every wash, after both cleanliness values have been raised.
        CheckAchievement.Instance.WashTubAchievement();
    }

    public override string Name { get; set; }
}
