/*
 * Upper-panel notification whose GetRule looks up a MemoryNotification rule by name in GameRules.
 */
using PRIBEVAN;
using Model;
using Lantaro.MyChild;

namespace Lantaro.MyChild.Model {
    [DataModel]
    public class MemoryNotification : UpperPanelNotification
    {
        protected override UpperPanelNotification GetRule(string ruleName)
        {
            return GameRules.Get<MemoryNotification>(ruleName, false);
        }
    }
}
