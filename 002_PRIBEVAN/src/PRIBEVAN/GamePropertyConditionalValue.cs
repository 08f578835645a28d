/*
 * Inspector-editable holder for a condition's comparison value, with one field per supported
 * property type and a Type selector saying which field counts. CreateConditional reads only the
 * field matching Type and builds a GamePropertyCondition from it. For enums, EnumType names the
 * type to resolve and StringVar holds the member name.
 */
using System;

using PRIBEVAN;
using UnityEngine;


namespace PRIBEVAN
{
    [Serializable]
    public class GamePropertyConditionalValue
    {
        /// <summary>
        /// Different types of properties. 
        /// </summary>
        [SerializeField]
        public PropertyType Type;

        [SerializeField]
        public int IntVar;

        [SerializeField]
        public float FloatVar;

        [SerializeField]
        public string StringVar;

        [SerializeField]
        public bool BoolVar;

        [SerializeField]
        [Type(SubTypeOf=typeof(Enum), Matching = "PRIBEVAN|Lantaro|!Editor")]
        public string EnumType;

        /// <summary>
        /// Example: Type Integer with IntVar 5 and op MoreThan gives a condition on name with value
        /// 5. The other fields are ignored.
        /// </summary>
        public static GamePropertyCondition CreateConditional(string name, ConditionalOperator op, GamePropertyConditionalValue value)
        {
            object conditionValue = null;
            switch (value.Type)
            {
                case PropertyType.Boolean:
                conditionValue = value.BoolVar;
                break;

                case PropertyType.Decimal:
                conditionValue = value.FloatVar;
                break;

                case PropertyType.Enum:
                try
                {
                    // An empty member name falls back to the enum type's default value rather than
                    // failing.
                    if(string.IsNullOrEmpty(value.StringVar))
                    {
                        var enumType = System.Type.GetType(value.EnumType);
                        conditionValue = TypeUtil.GetDefaultValue(enumType);
                    }
                    else
                    {
                        var enumType = System.Type.GetType(value.EnumType);
                        conditionValue = Enum.Parse(enumType, value.StringVar, true);
                    }
                }
                catch(Exception e)
                {
                    // Logged once per name. conditionValue stays null, so the condition is still
                    // created, with a null value.
                    Log.ErrorOnce(
                        "Property",
                        name+"PropertySerializedTypeError",
                        "The game property condition for '"+name+"''s serialized enum type '"+value.EnumType+"' encountered the exception: " + e);
                }
                break;

                case PropertyType.Integer:
                conditionValue = value.IntVar;
                break;

                case PropertyType.Text:
                conditionValue = value.StringVar;
                break;

                default:
                // Any other PropertyType stops creation with an exception instead of producing a
                // null-valued condition.
                throw new NotImplementedException("Property type is not implemented for conditional: " + value);
            }

            var result = new GamePropertyCondition(name, op, conditionValue);
            return result;
        }
    }
}
