/*
 * Describes a read-only game property paired with a comparison operator, used as a condition
 * rather than as mutable state. A condition is built in one of three ways: from an existing
 * property plus an operator given as text or enum, from a name with an optional operator and
 * value, or through Parse. Parse checks the operator text and that the name exists in
 * GlobalProperties. Set copies the value, operator and display name from another comparable
 * property and raises the change event when the value looks different. OperatorToConditionalString
 * gives the symbol that ToString prints.
 */
using System;
using System.Linq;
using System.Text;

using Newtonsoft.Json;


namespace PRIBEVAN
{
    public class GamePropertyCondition : GameProperty, IGamePropertyCondition
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GamePropertyCondition()
            : base() { }

        public GamePropertyCondition(GameProperty property, string condition)
            : base(property.Name, property.Value, property.Access, property.Type.Name)
        {
            PreProcess();
            // The parse ignores case, so "lessthan" gives LessThan. Unknown text makes Enum.Parse
            // throw, instead of returning null as Parse does.
            this.Operator = (ConditionalOperator)Enum.Parse(typeof(ConditionalOperator), condition, true);
        }

        public GamePropertyCondition(GameProperty property, ConditionalOperator condition)
            : base(property.Name, property.Value, property.Access, property.Type.Name)
        {
            PreProcess();
            this.Operator = condition;
        }

        public GamePropertyCondition(string name)
            : base(name, null, PropertyAccess.Read) { }

        public GamePropertyCondition(string name, object value)
            : base(name, value, PropertyAccess.Read) { }

        public GamePropertyCondition(string name, ConditionalOperator op, object value)
            : base(name, value, PropertyAccess.Read)
        {
            Operator = op;
        }

        /// <summary>
        /// The access argument is only checked to log an error; the base always receives Read.
        /// </summary>
        public GamePropertyCondition(string name, ConditionalOperator op, object value, PropertyAccess access)
            : base(name, value, PropertyAccess.Read)
        {
            Operator = op;
            Log.ErrorIf(
                "Property",
                access != PropertyAccess.Read,
                "Condition property access has been set to '" + PropertyAccess.Read.ToString() + "'. " +
                    "Conditions are immutable, and are not allowed to be changed at runtime");
        }

        /// <summary>
        /// Get/Set value operator.
        /// </summary>
        public ConditionalOperator Operator { get; set; }

        /// <summary>
        /// Returns null rather than throwing in two cases: the operator text is not a
        /// ConditionalOperator name, or the name is not in GlobalProperties. Only the operator
        /// failure is logged here. The value is stored as the given string.
        /// </summary>
        public static GamePropertyCondition Parse(string name, string op, string value)
        {
            ConditionalOperator conditionalOperator;
            if (!Util.TryParseEnum(op, out conditionalOperator))
            {
                Log.Error(
                    "Property",
                    "Failed to parse value operator '" + op + "' does not exist: " + op + ". " +
                        "Valid values are: " + String.Join(", ", Enum.GetNames(typeof(ConditionalOperator))));
                return null;
            }

            if (!GlobalProperties.Contains(name))
            {
                return null;
            }

            var conditonal = new GamePropertyCondition(name, conditionalOperator, value);
            return conditonal;
        }

        public override bool Set(IGameProperty other, bool force)
        {
            // A plain GameProperty passing IsComparable leaves this null; the operator is then
            // kept.
            var condition = other as GamePropertyCondition;

            // Refuses the copy when CanSet rejects it or the other property is not comparable,
            // leaving this condition unchanged.
            if (!CanSet(force, true))
            {
                return false;
            }

            if(!IsComparable(other))
            {
                return false;
            }

            // The old value is kept only to decide below whether ValueChanged must be raised.
            object oldValue = this.Value;
            this.Value = other.Value;
            if (condition != null)
            {
                this.Operator = condition.Operator;
            }
            this.NiceName = other.NiceName;

            // Compares hash codes, not values; a change to or from null raises the event, and unequal
            // values with equal hashes raise no event.
            if ((oldValue == null) != (this.Value == null) ||
                (oldValue != null && oldValue.GetHashCode() != this.Value.GetHashCode()))
            {
                RaiseValueChanged();
            }

            return true;
        }

        public static string OperatorToConditionalString(ConditionalOperator op)
        {
            switch (op)
            {
                case ConditionalOperator.Equal:
                    return "==";
                case ConditionalOperator.Unequal:
                    return "!=";
                case ConditionalOperator.LessThan:
                    return "<";
                case ConditionalOperator.LessThanOrEqual:
                    return "<=";
                case ConditionalOperator.MoreThan:
                    return ">";
                case ConditionalOperator.MoreThanOrEqual:
                    return ">=";
            }

            // Reached for values outside the six named members, for example a cast integer. The
            // empty string then shows in ToString.
            Log.Error("Property", "Not a valid ConditionalOperator: " + op);
            return string.Empty;
        }

        public override string ToString()
        {
            var result = new StringBuilder();
            result.Append("Name: "); result.Append(Name);
            result.Append(", Condition: "); result.Append(OperatorToConditionalString(Operator));
            // Appends nothing when Value is null, as with the name-only constructor.
            result.Append(", Value: "); result.Append(Value);
            return result.ToString();
        }
    }
}
