/*
 * Looks up the named ActivityPromptNotification in the MyChild game rules to supply a prompt
 * notification's rule.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    [global::Model.DataModel]
    public class ActivityPromptNotification : UpperPanelNotification
    {
        protected override UpperPanelNotification GetRule(string ruleName)
        {
            return GameRules<MyChildRules>.Get<ActivityPromptNotification>(ruleName, false);
        }
    }
}
