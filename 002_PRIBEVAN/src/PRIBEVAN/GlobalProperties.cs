/*
 * Concrete global property store; saving with a given dataset writes its GameProperty entries
 * through SaveTo.
 */
using PRIBEVAN.Storage;
using Partner;

namespace PRIBEVAN
{
    public class GlobalProperties : AbstractGameProperties<GlobalProperties>
    {
        public override bool SaveAllRules(RuleDatasetDefinition datasetDefinition)
        {
            return SaveTo<GameProperty>(datasetDefinition);
        }
    }
}
