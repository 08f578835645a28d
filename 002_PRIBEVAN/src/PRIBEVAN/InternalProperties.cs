/*
 * Separate property store whose AddInternal builds a property marked PropertyAccess.Internal and
 * routes it through Add; saving writes its GameProperty entries through SaveTo.
 */
using PRIBEVAN.Storage;
using Partner;

namespace PRIBEVAN
{
    public class InternalProperties : AbstractGameProperties<InternalProperties>
    {
        public static void AddInternal<TPropertyType>(string name, TPropertyType value)
        {
            GameProperty property = new GameProperty(name, value, PropertyAccess.Internal);
            Add(property);
        }

        public override bool SaveAllRules(RuleDatasetDefinition datasetDefinition)
        {
            return SaveTo<GameProperty>(datasetDefinition);
        }
    }
}
