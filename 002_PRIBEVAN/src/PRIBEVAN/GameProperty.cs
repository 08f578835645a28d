using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Model;
using UnityEngine;

using Newtonsoft.Json;

#pragma warning disable 0618

namespace PRIBEVAN
{
	/// <summary>
	/// Database campaign progress data. Stores N elements as keypairs and can be queried as such.
	/// This data will be saved and loaded.
	/// </summary>
	[DataModel(0, DataModelMode.Save, null, new Type[] { })]
	public class GameProperty : IGameProperty, IEqualityComparer<GameProperty>, Storage.IStorage, Storage.INicelyNamed, Storage.INamed, Storage.IProcess
	{
		/// <inheritdoc />
		[JsonProperty(Required = Required.Always, Order = -4)]
		public string Name { get; set; }

		/// <inheritdoc />
		[JsonProperty(Order = 0, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		public PropertyAccess Access { get; protected set; }

		/// <inheritdoc />
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, Order = -2)]
		public object Value { get; protected set; }

		/// <inheritdoc />
		[JsonIgnore]
		public Type Type
		{
			get => _type;
			protected set
			{
				Log.ErrorIf("Property", value == null, "'" + Name + "' Type was invalid");
				_type = value;
				string typeAlias;
				if (TypeAlias.TryGetAlias(value, out typeAlias))
					TypeAliasName = typeAlias;
				else
					Log.Error("Property", Name + " did not find alias for type: " + value);
			}
		}

		/// <inheritdoc />
		[JsonProperty]
		public string NiceName { get; set; }

		/// <summary>
		/// The Type name of the serialized data
		/// </summary>
		[JsonProperty("Type", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
		protected string TypeAliasName { get; set; }
		
		/// <summary>
		/// The raised event that will notify of property value changes
		/// </summary>
		[Serializable]
		public class PropertyChangedEvent : UnityEngine.Events.UnityEvent<GameProperty> {}
		
		/// <summary>
		/// The event raised when the property is changed to some value
		/// </summary>
		[NonSerialized]
		[JsonIgnore]
		protected PropertyChangedEvent _onValueChanged;

		[JsonIgnore] private System.Type _type;
		[JsonIgnore] private System.Collections.Generic.List<Predicate<GameProperty>> _monitors;

		// A deserialised instance skips the field initialiser, so the list is created lazily here.
		private List<WeakReference> LinkedReferences => _linkedRefs ?? (_linkedRefs = new List<WeakReference>());

		[JsonIgnore] [NonSerialized] private List<WeakReference> _linkedRefs = new List<WeakReference>();

		/// <summary>
		/// This explicit constructor is used only for serialization. Please do not use.
		/// </summary>
		protected GameProperty()
		{
			
		}

		/// <summary>
		/// Create a new game property instance. There are some restraints on the property types permitted 
		/// through out Game Dialogue.
		/// </summary>
		/// <param name="name">The unique name of this property, used for querying</param>
		public GameProperty(string name)
		{
			Initialise(name, null);
		}

		/// <summary>
		/// Create a new game property instance. There are some restraints on the property types permitted 
		/// through out Game Dialogue.
		/// </summary>
		/// <param name="name">The unique name of this property, used for querying</param>
		/// <param name="value">The value of this property</param>
		public GameProperty(string name, object value)
		{
			Initialise(name, value);
		}

		/// <summary>
		/// Create a new game property instance. There are some restraints on the property types permitted 
		/// through out Game Dialogue.
		/// </summary>
		/// <param name="name">The unique name of this property, used for querying</param>
		/// <param name="value">The value of this property</param>
		/// <param name="access">How this property can be accessed after creation</param>
		public GameProperty(string name, object value, PropertyAccess access)
		{
			Access = access;
			Initialise(name, value);
		}
		
		/// <summary>
		/// Create a new game property instance. There are some restraints on the property types permitted 
		/// through out Game Dialogue.
		/// </summary>
		/// <param name="name">The unique name of this property, used for querying</param>
		/// <param name="value">The value of this property</param>
		/// <param name="propertyType">
		/// Matching the alias defined in <see cref="TypeAlias"/>. Use when you want to specify the property to
		/// be a different type from the inferred or defined value type.
		/// </param>
		public GameProperty(string name, object value, string propertyType)
		{
			Initialise(name, value, propertyType);
		}
		
		/// <summary>
		/// Create a new game property instance. There are some restraints on the property types permitted 
		/// through out Game Dialogue.
		/// </summary>
		/// <param name="name">The unique name of this property, used for querying</param>
		/// <param name="value">The value of this property</param>
		/// <param name="access">How this property can be accessed after creation</param>
		/// <param name="propertyType">
		/// Matching the alias defined in <see cref="TypeAlias"/>. Use when you want to specify the property to
		/// be a different type from the inferred or defined value type.
		/// </param>
		public GameProperty(string name, object value, PropertyAccess access,  string propertyType)
		{
			Access = access;
			Initialise(name, value, propertyType);
		}
		
		/// <inheritdoc />
		public void AddMonitor(Predicate<GameProperty> monitor)
		{
			// Monitors are created lazily and never deduplicated, so adding one twice runs it
			// twice.
			if(_monitors == null) _monitors = new List<Predicate<GameProperty>>();
			_monitors.Add(monitor);
		}

		/// <inheritdoc />
		public bool IsSet()
		{
			// This compares against Type.Missing, an object, so only the null check can fail in
			// practice.
			return Type != null && Type != Type.Missing;
		}

		/// <inheritdoc />
		public bool IsSet(bool willError)
		{
			var ok = IsSet();
			Log.ErrorIf("Property", !ok && willError, 
				Name + " did not have a value, the property was not setup/processed");
			return ok;
		}
		
		/// <inheritdoc />
		public bool ParseValueToPresetType(string value)
		{
			if (!IsSet(true))
			{
				Log.Error("Property", "Type was not already preset");
				return false;
			}

			Type type;
			object boxedValue;
			if(!TryParseValue(value, out type, out boxedValue))
				return false;
			
			if (type != Type)
			{
				Log.Error("Property", Name + " of type " + Type + " did not match the type of the parsed value: "
				          + type + " value was: " + boxedValue);
				return false;
			}
			return true;
		}
		
		/// <inheritdoc />
		public bool Link(WeakReference linkReference)
		{
			if (linkReference == null)
			{
				Log.Error("Property", "Can't link the reference to the property value of '" + Name +
				                      "', since the weak reference was null");
				return false;
			}
			
			// Links that track resurrection are only logged and are still accepted.
			Log.ErrorIf("Property", linkReference.TrackResurrection, "Weak references should be forgotten and cleared from memory after they're finalised!");
			
			//Force override the value in the weak reference directly. Warning when resurrected...
			linkReference.Target = Value;
			
			//Add to listening list
			LinkedReferences.Add(linkReference);
			
			return true;
		}

		/// <inheritdoc />
		public void Register(UnityEngine.Events.UnityAction<GameProperty> propertyObserver)
		{
			//Removed, ensure the action doesn't exist in our subject (Observer boilerplate)
			_onValueChanged.RemoveListener(propertyObserver);
			//Add, register our observer with this subject
			_onValueChanged.AddListener(propertyObserver);
		}

		/// <inheritdoc />
		public void Deregister(UnityEngine.Events.UnityAction<GameProperty> propertyObserver)
		{
			_onValueChanged.RemoveListener(propertyObserver);
		}

		/// <inheritdoc />
		public void DeregisterAll() 
		{
			_onValueChanged.RemoveAllListeners();
		}

		/// <summary>
		/// Attempts to parse a plain text value to its type.
		/// </summary>
		/// <param name="value">The string to parse</param>
		/// <param name="type">The resulting type</param>
		/// <param name="boxedValue">The boxed, cast value</param>
		/// <returns>
		/// Whether or not the value was successfully parsed or not
		/// </returns>
		public static bool TryParseValue(string value, out Type type, out object boxedValue)
		{
			int i;
			double f;
			float num;
			bool b;
			// The order of checks decides the inferred type. Bool comes first, then int, then
			// double, so "5" becomes int 5 and "5.5" becomes float 5.5. Numbers are read in the
			// invariant culture, as in Evaluate(string, string).
			if (bool.TryParse(value, out b))
			{
				type = typeof(bool);
				boxedValue = b;
			}
			else if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				type = typeof(int);
				boxedValue = i;
			}
			else if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out f))
			{
				// A double that parses is stored as float, so very large or very precise numbers
				// lose range and precision. For example, "1e40" becomes infinity.
				type = typeof(float);
				boxedValue = (float) f;
			}
			else if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num))
			{
				type = typeof(float);
				boxedValue = num;
			}
			else
			{
				type = typeof(string);
				// This branch, which makes a null input an empty string, can be reached only
				// because every TryParse above rejects null.
				if (value == null)
				{
					boxedValue = string.Empty;
				}
				else if (value.EndsWith("%"))
				{
					value = value.Substring(0, value.Length - 1);
					type = typeof(float);
					if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num))
					{
						boxedValue = num * 0.01f;
					}
					else
					{
						Log.Error("Property", "Failed to parse percentage value");
						boxedValue = 0f;
						return false;
					}
				}
				else
				{
					boxedValue = value;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Validate the values passed to this property
		/// </summary>
		/// <remarks>Property Serialization is very strict due to data-model sync, so this simply attempts to nudge close matches into this data-model</remarks>
		/// <param name="value">The input to be ensured to be valid type</param>
		/// <param name="outValue">The sanitised output value</param>
		/// <param name="outType">The expected type to valid type of this property</param>
		/// <returns>Whether or not the value was validated and sanitised</returns>
		protected bool ValidateValue(object value, out object outValue, out Type outType)
		{
			//Handle strict value validation (for serialization matching model)
			if (value == null)
			{
				outValue = string.Empty;
				outType = typeof(string);
				return true;
			}
			var inputType = value.GetType();
			
			// Json.NET reads whole numbers as long and decimals as double. These are narrowed to
			// int and float so they match the types the evaluators cast to. Convert.ToInt32 throws
			// for a long outside the int range.
			if (inputType == typeof(long))
			{
				outType = typeof(int);
				var l = (long) value;
				outValue = Convert.ToInt32(l);
			}
			else if(inputType == typeof(int))
			{
				outValue = value;
				outType = typeof(int);
			}
			else if (inputType == typeof(double))
			{
				outType = typeof(float);
				var d = (double)value;
				outValue = (float) d;				
			}
			else if (inputType == typeof(float))
			{
				outValue = value;
				outType = typeof(float);
			}
			else if (inputType == typeof(bool))
			{
				outValue = value;
				outType = typeof(bool);
			}
			else if (inputType.IsEnum)
			{
				outValue = value;
				outType = inputType;
			}
			else if (inputType == typeof(string))
			{
				Type parsedType;
				object boxedValue;
				if (TryParseValue((string) value, out parsedType, out boxedValue))
				{
					outType = parsedType;
					outValue = boxedValue;
				}
				else
				{
					Log.Error("Property", Name + " failed to parse non-null string value, unexpected");
					outType = typeof(string);
					outValue = boxedValue;
					return false;
				}
			}
			else
			{
				Log.Error("Unhandled property type: " + inputType);
				outType = inputType;
				outValue = value;
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Setup any dependencies needed by this data model
		/// </summary>
		/// <param name="name">The key value/name of this property</param>
		/// <param name="value">The value of this property. String is recommended for Yaml data pipeline</param>
		/// <param name="propertyType">The resolved type of this property. If null, will use the <see cref="Type"/> of the <see cref="value"/></param>
		/// <param name="niceName">The optional name that can be prettier than the key name</param>
		protected virtual void Initialise(string name, object value, string propertyType = null, string niceName = null)
		{
			//Validate/sanitise inputs
			object outValue;
			System.Type outType;
			if (!ValidateValue(value, out outValue, out outType))
			{
				Log.Error("Property", name + " failed to initialise property since the value was not validated. See earlier log");
				return;
			}

			//We have a type alias, which means we cant define the type by our value type
			if (!string.IsNullOrEmpty(propertyType))
			{
				System.Type type;
				if (!TypeAlias.TryGetType(propertyType, out type))
				{
					Log.Warn("Property", name + " could not find the type alias: " + propertyType + ". Using the inferred type instead");
					type = outType;
				}
				// An enum alias with a string value is parsed by name. If that parse fails, the
				// error is only logged and setup goes ahead with whatever value the parser
				// produced.
				if (type != null && type.IsEnum && outType == typeof(string))
				{
					string str = value.ToString();
					object newValue;
					if (!Util.TryParseEnum(str, type, out newValue))
					{
						Log.Error("Property", name + " failed to parse its value to the enum type. Defaulting to first value " + type);
					}
					// Setup returns early here, so the alias mismatch check below does not run for
					// enums.
					outValue = newValue;
					SetupInternal(name, outValue, type, niceName);
					return;
				}
				
				// A mismatch is only logged; the alias type still wins, so Value may hold a
				// different runtime type from Type.
				Log.ErrorIf("Property", type != outType, name + " value and the alias types were different: " + outType.Name + " vs " + type.Name);

				outType = type;
			}

			//Setup all properties through the set interface to better organise initial property
			//state and its interface.
			SetupInternal(name, outValue, outType, niceName);
		}

		/// <inheritdoc />
		public bool Equals(GameProperty x, GameProperty y)
		{
			return x.Equals((IGameProperty)y);
		}

		/// <inheritdoc />
		public int GetHashCode(GameProperty obj)
		{
			return obj.GetHashCode();
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// This throws when Value or Type is null. After setup Value is never null, because a
			// null input becomes an empty string.
			return Name.GetHashCode() ^ Value.GetHashCode() ^ Type.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		public bool Equals(IGameProperty other)
		{
			if (!IsComparable(other))
				return false;

			// Compares the boxed values by value, so two separately boxed equal ints are equal.
			return Equals(Value, other.Value);
		}

		
		/// <summary>
		/// Because Json Deserialisation is typed very loosely, we opt to convert typed data after 
		/// deserialisation (or rather post parsing is better).
		/// </summary>
		protected void OverrideDeserialisedValue()
		{
			//Cast the deserialised values to the safer and typed counterparts, instead of stock C# brainfuck typing
			if (Value != null)
			{
				if (Value.GetType() == typeof(double))
				{
					Value = Convert.ToSingle(Value);
				}
				else if (Value.GetType() == typeof(long))
				{
					Value = Convert.ToInt32(Value);
				}
			}
		}
		
		/// <inheritdoc />
		public virtual void PreProcess()
		{
			// Deserialised long and double values are narrowed first so that Initialise validates
			// int and float values.
			OverrideDeserialisedValue();
			
			//Initialise prettier name
			if (string.IsNullOrEmpty(NiceName))
				NiceName = Name;
			
			Initialise(Name, Value, TypeAliasName);
		}
		
		/// <inheritdoc />
		public virtual void Process()
		{
			OverrideDeserialisedValue();

			Initialise(Name, Value, TypeAliasName);
		}

		/// <inheritdoc />
		public virtual void PostProcess()
		{
		}
		
		/// <inheritdoc />
		public override string ToString()
		{
			return string.Format("Name: {0}, Value: {1}, Type {2}", Name, (object) Value, (object) Type);
		}

		/// <summary>
		/// Evaluates the current property value to pass the condition operator
		/// </summary>
		/// <param name="condition"></param>
		/// <returns></returns>
		public bool Evaluate(IGamePropertyCondition condition)
		{
			//Handle errors
			if (condition == null)
			{
				Log.Error("Property", string.Format("Unable to evaluate null object condition with property {0}", Name));
				return false;
			}
			if(Name != condition.Name)
			{
				Log.Error("Property", "Condition was for a different property '" + Name + "' target was: '" + condition.Name);
				return false;
			}
			if (Type != condition.Type)
			{
				// An empty condition value compares against the enum's default value. Other names
				// are parsed ignoring case.
				if (Type.IsEnum && condition.Type == typeof (string))
				{
					try
					{
						object value;
						if (string.IsNullOrEmpty((string) condition.Value))
							value = TypeUtil.GetDefaultValue(Type);
						else
							value = Enum.Parse(Type, (string) condition.Value, true);

						return EvaluateEnum(condition.Operator, (int) value);
					}
					catch (Exception)
					{
						Log.Error("Property", "Error parsing value: '" + condition.Value + "' to enum of type " + Type);
						return false;
					}
				}
				
				Log.Error("Property", "Property '" + Name + "'s type: " + Type + " did not match the condition type: " +
				                      condition + "'");
				return false;
			}
			// A mismatch is logged but evaluation still goes on; the cast below then throws and is
			// caught, returning false.
			Log.ErrorIf("Property", condition.Value.GetType() != Value.GetType(), 
				ToString() + "'s value not of the same type '" + Value.GetType() + "' as the condition: " + condition +
				" value type: '" + condition.Value.GetType() + "'");

			try
			{
				//Straight cast to specific type and match evaluate with expected type
				if (Type == typeof(float))
					return Evaluate(condition.Operator, (float)condition.Value);
				if (Type == typeof(int))
					return Evaluate(condition.Operator, (int)condition.Value);
				if (Type == typeof(string))
					return Evaluate(condition.Operator, (string)condition.Value);
				if (Type == typeof(bool))
					return Evaluate(condition.Operator, (bool)condition.Value);
				if (Type.IsEnum)
					return Evaluate(condition.Operator, condition.Value);

				Log.Error("Property", "Type unsupported: " + Type);
				return false;
			}
			catch (Exception e)
			{
				Log.Error("Property", "Error applying condition: '" + condition + ": " + e);
				return false;
			}
		}

		/// <summary>
		/// Convert a boxed value to the generic typed cast if it is possible
		/// </summary>
		/// <typeparam name="T">The type to cast to</typeparam>
		/// <param name="input">The boxed value to cast</param>
		/// <param name="cast">The output cast value</param>
		/// <returns>Whether or not the cast was successful</returns>
		public bool TryConvertType<T>(object input, out T cast)
		{
			try
			{
				// Convert.ChangeType needs IConvertible, so enums and mismatched types fall to the
				// catch and return the default value.
				cast = (T) System.Convert.ChangeType(input, typeof (T));
				return true;
			}
			catch (Exception e)
			{
				Log.Error("Property", "Failed to convert property " + Name + " to type: " + typeof (T) + ". " + e);
				cast = default(T);
				return false;
			}
		}
		
		/// <summary>
		/// Convert a boxed value to the generic typed cast if it is possible
		/// </summary>
		/// <typeparam name="T">The type to cast to</typeparam>
		/// <param name="input">The boxed value to cast</param>
		/// <returns>The output cast value</returns>
		public T ConvertType<T>(object input)
		{
			try
			{
				return (T) System.Convert.ChangeType(input, typeof (T));
			}
			catch (Exception e)
			{
				Log.Error("Property", "Failed to convert property " + Name + " to type: " + typeof (T) + ". " + e);
				return default(T);
			}
		}
		
		/// <summary>
		/// Evaluates the current value to the condition to compare against the boxed (string) value
		/// </summary>
		/// <param name="condition">The conditional operator as plain text</param>
		/// <param name="other">The boxed value to compare against</param>
		public bool Evaluate(string condition, string other)
		{
			//Handle errors
			try
			{
				//Straight cast to specific type and match evaluate with expected type
				if (Type == typeof(int))
				{
					// Int and float parse with the invariant culture, so "1.5" works whatever the
					// system locale is.
					var value = int.Parse(other, CultureInfo.InvariantCulture);
					return Evaluate(condition, value);
				}
				if (Type == typeof(float))
				{
					var value = float.Parse(other, CultureInfo.InvariantCulture);
					return Evaluate(condition, value);
				}
				if (Type == typeof(string))
				{
					return Evaluate<string>(condition, other);
				}
				if (Type == typeof(bool))
				{
					var value = bool.Parse(other);
					return Evaluate(condition, value);
				}

				if (Type.IsEnum)
				{
					return EvaluateEnum(condition, other);
				}
				
				Log.Error("Property", "Type unsupported: " + Type);
				return false;
			}
			catch
			{
				Log.Error("Property", "Error parsing value: '" + other + "'");
				return false;
			}
		}

		/// <summary>
		/// Evaluates the current value to the condition to compare against the boxed (string) value
		/// </summary>
		/// <param name="condition">The conditional operator as plain text</param>
		/// <param name="other">The boxed value to compare against</param>
		public bool Evaluate<T>(string condition, T other)
		{
			// Operators that are not two characters long are trimmed, so " <" becomes "<". A
			// two-character value with spaces stays as it is and falls to the invalid case.
			if (condition.Length != 2)
				condition = condition.Trim();

			if (Type != typeof(T))
			{
				if(!Type.IsEnum)
				{
					Log.Error("Property", "Property is not type: " + typeof(T));
					return false;
				}

			}

			//Enum
			if (Type.IsEnum)
			{
				try
				{
					var value = Enum.Parse(Type, other.ToString(), true);
					
					var parsedValueType = value.GetType();

					if (parsedValueType.IsEnum)
						return EvaluateEnum(condition, (int) value);
				}
				catch (Exception)
				{
					Log.Error("Property", "Error parsing value: '" + other + "' to enum of type " + Type);
					return false;
				}
			}
			else
			{
				//Cast to type and compare
				if (Type == typeof (bool))
				{
					return EvaluateBool(condition, (bool) (object) other);
				}
				if(Type == typeof (int))
				{
					return EvaluateInt(condition, (int) (object) other);
				}
				if(Type == typeof(float))
				{
					return EvaluateFloat(condition, (float) (object) other);
				}
				if(Type == typeof(string))
				{
					return EvaluateString(condition, (string) (object) other);
				}

				Log.Error("Property", "Type is not supported: " + typeof(T));
			}
			return false;
		}

		/// <summary>
		/// Evaluates the current value to the condition to compare against the boxed (string) value
		/// </summary>
		/// <param name="op">The conditional operator as an enum</param>
		/// <param name="other">The boxed value to compare against</param>
		public bool Evaluate<T>(ConditionalOperator op, T other)
		{
			if (Type != typeof(T))
			{
				if(!Type.IsEnum)
				{
					Log.Error("Property", "Property is not type: " + typeof(T));
					return false;
				}

			}

			//Enum
			if (Type.IsEnum)
			{
				try
				{
					var value = Enum.Parse(Type, other.ToString(), true);
					
					var parsedValueType = value.GetType();

					if (parsedValueType.IsEnum)
						return EvaluateEnum(op, (int) value);
				}
				catch (Exception)
				{
					Log.Error("Property", "Error parsing value: '" + other + "' to enum of type " + Type);
					return false;
				}
			}
			else
			{
				//Cast to type and compare
				if (Type == typeof (bool))
				{
					return EvaluateBool(op, (bool) (object) other);
				}
				if(Type == typeof (int))
				{
					return EvaluateInt(op, (int) (object) other);
				}
				if(Type == typeof(float))
				{
					return EvaluateFloat(op, (float) (object) other);
				}
				if(Type == typeof(string))
				{
					return EvaluateString(op, (string) (object) other);
				}

				Log.Error("Property", "Type is not supported: " + typeof(T));
			}
			return false;
		}

		private bool EvaluateBool(string condition, bool other)
		{
			switch (condition)
			{
				case "==":
					return (bool) Value == other;
				case "!=":
					return (bool) Value != other;
				default:
					Log.Error("Property", "Not a valid condition: " + condition);
					return false;
			}
		}

		private bool EvaluateBool(ConditionalOperator op, bool other)
		{
			switch (op)
			{
				case ConditionalOperator.Equal:
					return (bool) Value == other;
				case ConditionalOperator.Unequal:
					return (bool) Value != other;
				default:
					Log.Error("Property", "Not a valid condition: " + op);
					return false;
			}
		}

		private bool EvaluateString(string condition, string other)
		{
            switch (condition)
            {
                case "==":
                    return (string)Value == other;
                case "!=":
                    return (string)Value != other;
                case "<":
                    // For text, the ordering operators compare lengths, not alphabetical order.
                    // For example, "abc" > "zz" is true.
                    return ((string)Value).Length < other.Length;
                case "<=":
                    return ((string)Value).Length <= other.Length;
                case ">":
                    return ((string)Value).Length > other.Length;
                case ">=":
                    return ((string)Value).Length >= other.Length;
                default:
                    Log.Error("Property", "Not a valid condition: " + condition);
                    return false;
            }
        }

		private bool EvaluateString(ConditionalOperator op, string other)
		{
            switch (op)
            {
                case ConditionalOperator.Equal:
                    return (string)Value == other;
                case ConditionalOperator.Unequal:
                    return (string)Value != other;
                case ConditionalOperator.LessThan:
                    return ((string)Value).Length < other.Length;
                case ConditionalOperator.LessThanOrEqual:
                    return ((string)Value).Length <= other.Length;
                case ConditionalOperator.MoreThan:
                    return ((string)Value).Length > other.Length;
                case ConditionalOperator.MoreThanOrEqual:
                    return ((string)Value).Length >= other.Length;
                default:
                    Log.Error("Property", "Not a valid condition: " + op);
                    return false;
            }
        }

        private bool EvaluateInt(string condition, int other)
        {
	        switch (condition)
	        {
		        case "==":
                        return (int)Value == other;
		        case "!=":
                        return (int)Value != other;
		        case "<":
                        return (int)Value < other;
		        case "<=":
                        return (int)Value <= other;
		        case ">":
                        return (int)Value > other;
		        case ">=":
                        return (int)Value >= other;
		        default:
			        Log.Error("Property", "Not a valid condition: " + condition);
			        return false;
	        }
        }

        private bool EvaluateInt(ConditionalOperator op, int other)
        {
	        switch (op)
	        {
		        case ConditionalOperator.Equal:
                        return (int)Value == other;
		        case ConditionalOperator.Unequal:
                        return (int)Value != other;
		        case ConditionalOperator.LessThan:
                        return (int)Value < other;
		        case ConditionalOperator.LessThanOrEqual:
                        return (int)Value <= other;
		        case ConditionalOperator.MoreThan:
                        return (int)Value > other;
		        case ConditionalOperator.MoreThanOrEqual:
                        return (int)Value >= other;
		        default:
			        Log.Error("Property", "Not a valid condition: " + op);
			        return false;
	        }
        }

        private bool EvaluateEnum(string condition, int other)
        {
	        switch (condition)
	        {
		        case "==":
			        return (int)Value == other;
		        case "!=":
			        return (int)Value != other;
		        default:
			        Log.Error("Property", "Not a valid condition: " + condition);
			        return false;
	        }
        }

        private bool EvaluateEnum(string condition, string value)
        {
	        try
	        {
		        var other = Enum.Parse(Type, value, true);
		        return EvaluateEnum(condition, (int)other);
	        }
	        catch (Exception)
	        {
		        Log.Error("Property", "Error parsing value: '" + value + "' to enum of type " + Type);
		        return false;
	        }
        }

        private bool EvaluateEnum(ConditionalOperator op, int other)
        {
	        switch (op)
	        {
		        case ConditionalOperator.Equal:
			        return (int)Value == other;
		        case ConditionalOperator.Unequal:
			        return (int)Value != other;
		        default:
			        Log.Error("Property", "Not a valid condition: " + op);
			        return false;
	        }
        }

        private bool EvaluateFloat(string condition, float other)
        {
	        switch (condition)
	        {
		        case "==":
                        // Float equality uses float.Epsilon, the smallest positive float, so this
                        // is close to an exact compare. When the difference equals Epsilon
                        // exactly, neither == nor != is true.
                        return Math.Abs((float) Value - other) < float.Epsilon;
		        case "!=":
                        return Math.Abs((float) Value - other) > float.Epsilon;
		        case "<":
                        return (float) Value < other;
		        case "<=":
                        return (float) Value <= other;
		        case ">":
                        return (float) Value > other;
		        case ">=":
                        return (float) Value >= other;
		        default:
			        Log.Error("Property", "Not a valid condition: " + condition);
			        return false;
	        }
        }

        private bool EvaluateFloat(ConditionalOperator op, float other)
        {
	        switch (op)
	        {
		        case ConditionalOperator.Equal:
                        return Math.Abs((float) Value - other) < float.Epsilon;
		        case ConditionalOperator.Unequal:
                        return Math.Abs((float) Value - other) > float.Epsilon;
		        case ConditionalOperator.LessThan:
                        return (float) Value < other;
		        case ConditionalOperator.LessThanOrEqual:
                        return (float) Value <= other;
		        case ConditionalOperator.MoreThan:
                        return (float) Value > other;
		        case ConditionalOperator.MoreThanOrEqual:
                        return (float) Value >= other;
		        default:
			        Log.Error("Property", "Not a valid condition: " + op);
			        return false;
	        }
        }

        /// <summary>
        /// Add a value explicitly to this property
        /// </summary>
        /// <seealso cref="Set{T}(T)"/>
        /// <param name="other">The value to add to the running property</param>
        public bool Add(IGameProperty other)
		{
			if (!IsComparable(other))
				return false;
			return AddInternal(other.Value, other.Type, false);
		}

		/// <inheritdoc />
		public virtual bool HasValue<T>(T value)
		{
			// This compares hash codes rather than values, so values that differ but hash alike
			// also match.
			return Get<T>().GetHashCode() == value.GetHashCode();
		}
        
		/// <summary>
		/// Checks if the current running property is LOGICALLY the same type - this will not test inheritance or typepreservation, but will rather do 
		/// a check to see if they are structurally the same
		/// </summary>
		/// <param name="other">The key value pair to compare to</param>
		public virtual bool IsComparable(IGameProperty other)
		{
			if (!IsSet())
			{
				Log.Error("Property", "This game property has not been set, cannot compare with that object");
				return false;
			}

			if (!other.IsSet())
			{
				Log.Error("Property", "The other game property has not been set, cannot compare with this object");
				return false;
			}

			if (Type != other.Type)
			{
				Log.Error("Property", "Type-mismatch - these two properties have different value types: "  + Type + " vs " + other.Type);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Add a value explicitly to this property
		/// </summary>
		/// <seealso cref="Set{T}(T)"/>
		/// <param name="value">The value to add to the running property</param>
		public bool Add<T>(T value)
		{
			return Add(value, false);
		}

		/// <summary>
		/// Add a value explicitly to this property
		/// </summary>
		/// <seealso cref="Set{T}(T)"/>
		/// <param name="value">The value to add to the running property</param>
		/// <param name="force">If true will override read-only restrictions</param>
		public bool Add<T>(T value, bool force)
		{
			// The runtime type of the boxed value is used, not T, so a null value throws here.
			var valueType = value.GetType();
			return AddInternal(value, valueType, force);
		}

		/// <summary>
		/// Guards and logs errors on whether or not the value being set is compatible with the property
		/// </summary>
		/// <param name="value">The value to set</param>
		/// <param name="valueType">Expect the value type to be the expected type of this property</param>
		/// <returns></returns>
		private bool CanSetValue(object value, System.Type valueType)
		{
			if (!IsSet())
			{
				Log.Error("Property", "Could not update property, since is was not setup."
				                      + ToString());
				return false;
			}

			if (valueType != Type)
			{
				Log.Error("Property", "Type mismatched, tried to set property with a value of : '" +
				                      valueType + "' but the property was: " + ToString());
				return false;
			}
			
			// Type alone cannot prove a match, because an alias can give Type a different runtime
			// type from Value. The boxed runtime types are checked as well.
			if (value.GetType() != Value.GetType())
			{
				Log.Error("Property", "Something slipthrough... " + Name + "'s incoming values (" +
				                      value + ") type: " + value.GetType() + " is not EQUAL to type: " + Value.GetType());
				return false;
			}

			return true;
		}

		private bool AddInternal(object value, System.Type valueType, bool force)
		{
			var currentValue = Value;
			
			// The read-only check runs before the type checks, so a read-only property rejects
			// even a mismatched value with the read-only error.
			if (!CanSet(force, true))
				return false;

			if (!CanSetValue(value, valueType))
				return false;

			
			//Equivalent of a setter
			if (valueType == typeof(int))
			{
				currentValue = (int) Value + (int) value;
			}
			else if (valueType == typeof(float))
			{
				// Float sums are clamped to the 0..1 range, so floats here behave as fractions.
				// For example, 0.8 + 0.5 gives 1, not 1.3. Bools and enums fall through unchanged,
				// so adding to them only re-sends the current value.
				currentValue = UnityEngine.Mathf.Clamp((float) Value + (float) value, 0f, 1f);
			}
			else if (valueType == typeof(string))
			{
				currentValue = (string) Value + (string) value;
			}

			return UpdateInternal(currentValue, valueType);
		}

		/// <summary>
		/// Toggle a value if this property contains a boolean
		/// </summary>
		public bool Toggle()
		{
			return Toggle(false);
		}

		/// <summary>
		/// Toggle a value if this property contains a boolean
		/// </summary>
		/// <param name="force">True to override read-only restrictions</param>
		public bool Toggle(bool force)
		{
			if (!IsSet())
			{
				Log.Warn("Property", "Game property was not setup");
				return false;
			}

			// A read-only property can change only when force is true.
			if (Access == PropertyAccess.Read && !force)
			{
				Log.Error("Property",
					"Property '" + Name +
					"' could not be set because it was read-only");
				return false;
			}

			// A non-bool property is left unchanged, yet it still raises the change event and
			// returns true.
			if (Type == typeof(bool))
			{
				Value = !(bool) Value;
			}

			RaiseValueChanged();
			return true;
		}

		/// <summary>
		/// Sets the current property without changing it's type
		/// </summary>
		/// <seealso cref="Get()"/>
		/// <param name="other">The key value pair to load and set to the current property</param>
		public bool Set(IGameProperty other)
		{
			return Set(other, false);
		}

		/// <summary>
		/// Sets the current property without changing it's type
		/// </summary>
		/// <seealso cref="Get()"/>
		/// <param name="other">The key value pair to load and set to the current property</param>
		/// <param name="force">If true will override read-only restrictions</param>
		public virtual bool Set(IGameProperty other, bool force)
		{
			if(!CanSet(force, true))
				return false;
			
			if (!IsComparable(other))
				return false;
			
			var oldValue = Value;
			Value = other.Value;
			NiceName = other.NiceName;

			// Listeners fire only when the hash code changes. Copying over an equal value, or only
			// a new NiceName, stays silent.
			if (oldValue.GetHashCode() != Value.GetHashCode())
				RaiseValueChanged();
			return true;
		}

		/// <summary>
		/// Sets the current property without changing it's type
		/// </summary>
		/// <seealso cref="Get()"/>
		/// <param name="value">The value to set</param>
		public virtual bool Set<T>(T value)
		{
			return Set(value, false);
		}

		/// <summary>
		/// Guards if this property is read-only. This property can still be set by the actual developer and forcibly
		/// </summary>
		/// <param name="force">If true, will always be settable as this will be ignored and forcibly allow setting this property</param>
		/// <param name="willError">If true, will emit an error in the console if this property cannot be set</param>
		/// <returns></returns>
		protected bool CanSet(bool force, bool willError = false)
		{
			// Only PropertyAccess.Read blocks writes; every other access level allows them.
			var cantSetProperty = Access == PropertyAccess.Read && !force;
			Log.ErrorIf("Property", willError && cantSetProperty,
				"Property '" + Name + "' could not be set because it was read-only");

			return !cantSetProperty;
		}
		
		/// <summary>
		/// Sets the current property without changing it's type
		/// </summary>
		/// <seealso cref="Get()"/>
		/// <param name="value">The value to set</param>
		/// <param name="force">If true, will force set this property. Bypassing restrictions for reading/modification</param>
		public virtual bool Set<T>(T value, bool force)
		{
			if(!CanSet(force, true))
				return false;

			var type = value.GetType();

			//Force convert the doubles that may have resulted from deserialisation... 
			if (type == typeof(double))
			{
				// Re-enters with the same force, so a forced set of a double also passes read-only.
				return Set((float)(double)(object)value, force);
			}

			if (type.IsPrimitive || type == typeof(string))
			{
				//User intuition
				if (Type.IsEnum)
				{
					object v;
					try
					{
						v = Enum.Parse(Type, value.ToString(), true);
					}
					catch (Exception)
					{
						Log.Error("Property", "Error parsing value: '" + value + "' to enum of type " + Type);
						return false;
					}
					var parsedValueType = v.GetType();

					if (parsedValueType.IsEnum)
						return UpdateInternal(v, parsedValueType);
				}

				return UpdateInternal(value, type);
			}

			if (type.IsEnum)
			{
				return UpdateInternal(value, type);
			}

			// Any other struct reaches UpdateInternal, where a Type mismatch rejects it.
			if (type.IsValueType)
			{
				return UpdateInternal(value, type);
			}
			
			Log.Error("Property", "Cannot serialise nullable class/references types as GameProperties, got type: '" + type + "'");
			return false;
		}
        
		
		/// <summary>
		/// This interface will validate that the generic type can be converted into and/or from a serialised string
		/// </summary>
		/// <typeparam name="T">The generic type</typeparam>
		/// <returns>True if this property is permitted</returns>
		public static bool IsValidPropertyType<T>()
		{
			Type type = typeof (T);
			
			//#limitation
			//This handles issue with save data serialisation type issues where SQLite tries to detect the right type based on its DB schema, 
			//but C# only supports non-nullable types (int, float, bool, enum). As the aliasing will check if the value wont convert into a float without 
			//explicitly specifying this property's type as float.
			if (type == typeof(double))
				return false;
			
			return type.IsValueType || type == typeof(string);
		}


		/// <summary>
		/// This instance will return a value type that defaults to the incoming type argument (e.g. int = 0, float = 0.0f)
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static GameProperty GetDefaultValue<T>()
		{
			if (!IsValidPropertyType<T>())
			{
				Log.Error("Property", "Cannot serialise nullable class/references types as GameProperties, got type: '" + typeof(T) + "'");
				return null;
			}
			var typeName = TypeUtil.GetUnqualifiedTypeName(typeof(T));
			// The name is built from the type, so GetDefaultValue<int>() produces a property whose
			// name starts with "Default" and whose value is 0.
			var defaultValue = new GameProperty("Default" + StringExtensions.Capitalize(typeName), default(T));
			return defaultValue;
		}
		
		/// <summary>
		/// Explicitly gets the value of this property
		/// </summary>
		/// <seealso cref="Get{T}(out T)"/>
		/// <seealso cref="Set{T}(T)"/>
		/// <typeparam name="T">The expected type of this property</typeparam>
		public virtual T Get<T>()
		{
			T t;
			Get(out t);
			return t;
		}

		/// <summary>
		/// Tries to get the value out of this property to cast to the specified type
		/// </summary>
		/// <seealso cref="Get{T}(out T)"/>
		/// <seealso cref="Set{T}(T)"/>
		/// <typeparam name="T">The expected type of this property</typeparam>
		/// <param name="value">The output value of this property</param>
		/// <exception cref="InvalidCastException">
		/// Thrown when this property cannot be parsed to the expected type <see cref="T"/>
		/// or this property cannot be parsed from the resulting object
		/// </exception>
		public virtual bool Get<T>(out T value)
		{
			//Get the type
			var type = typeof (T);
			
			//Null handle properties that are not setup yet
			if (!IsSet())
			{
				Log.Warn("Property", "Failed to get property value, since it was not set yet");
				value = default(T);
				// An unset property returns true with the default value, so callers cannot tell it
				// apart from a real default.
				return true;
			}
			
			if (type == Type)
			{
				//Serialisation library maintains the type!
				value = (T) Convert.ChangeType(Value, type);
				return true;
			}
			
			//Only other possible cast is to handle enums expecting a type to string serialisation
			if (type.IsEnum && Type == typeof(string))
			{
				//Try match the enum type name with the enum alias
				var finalParseValue = StringExtensions.RemoveWhitespace((string)Value);
				// The enum name is matched ignoring case, after whitespace is removed. For
				// example, "Not Started" matches NotStarted.
				if (Enum.GetNames(type).Contains(finalParseValue, StringComparer.OrdinalIgnoreCase))
				{
					value = (T) Enum.Parse(type, finalParseValue, true);
					return true;
				}

				Log.Error("Property",
					"" + Name + "'s value '" + Value + "' is not a type of enum '" + type + "'. Valid types are: " + String.Join(", " , Enum.GetNames(type)));
				value = default (T);
				return false;
			}

			//Out of options, message appropriately
			Log.Error("Property", "Failed to get property '" + Name + "', since output type '" + type + "' was not assignable " +
			                                  "from the property: " + ToString());
			value = default(T);
			return false;
		}
		
		/// <summary>
		/// Internal guards to check the type or value (Equals) is equal to the target value being loaded
		/// </summary>
		/// <param name="name">The name of this property</param>
		/// <param name="value">The value of this property</param>
		/// <param name="type">The type of this property</param>
		/// <param name="niceName">The optional pretty name of this property. Will use name if nothing is provided.</param>
		protected bool SetupInternal(string name, object value, System.Type type, string niceName = null)
		{
			// The event is recreated on every setup, so listeners registered before Process or
			// PreProcess runs are dropped.
			_onValueChanged = new PropertyChangedEvent();
			if (string.IsNullOrEmpty(name))
			{
				Log.Error("Property", "First time creation of property failed, since the name was specified as null");
				return false;
			}
			Name = name;
			Value = value;
			Type = type;
			if (string.IsNullOrEmpty(niceName))
				niceName = name;
			
			NiceName = niceName;
			return true;
		}
		

		private bool UpdateInternal(object value, Type type)
		{
			if (!IsSet())
			{
				Log.Error("Property", "Could not update property, since is was not setup."
				                      + ToString());
				return false;
			}

			if (type != Type)
			{
				Log.Error("Property", "Type mismatched, tried to set property with a value of : '" +
				                      type + "' but the property was: " + ToString());
				return false;
			}
			
			if (value.GetType() != Value.GetType())
			{
				Log.Error("Property", "Something slipthrough... " + Name + "'s incoming values (" +
				                      value + ") type: " + value.GetType() + " is not EQUAL to type: " + Value.GetType());
				return false;
			}

			// Equal hash codes count as "no change", so nothing is written, no event is raised and
			// true is still returned. Two different values that share a hash code are therefore
			// treated as equal.
			if (value.GetHashCode() == Value.GetHashCode())
				return true;
			
			Value = value;
			
			RaiseValueChanged();

			Log.InfoRelease(Log.LogVerbosity.INFO,
				"Property", "Setting property " +
				Name + " to value \"" + Value + "\"");
			return true;
		}

		public void PulseListeners()
		{
			RaiseValueChanged();
		}

		protected void RaiseValueChanged()
		{
			//Propagate to all weak references
			var refs = LinkedReferences;
			var count = refs.Count;
			for (var i = 0; i < count; i++)
			{
				var reference = refs[i];
				// A reference whose target is null is skipped, and it is never removed from the
				// list.
				if (reference.Target != null)
				{
					reference.Target = Value;
				}
			}

			//Run any predicate instances
			if (_monitors == null) _monitors = new List<Predicate<GameProperty>>();

			// A monitor's return value is ignored; it is called only for its side effects.
			foreach (var monitor in _monitors)
			{
				if (monitor == null)
				{
					Log.Error("Predicate property has changed for '" + Name + " at Time: " + DialogueService.Instance.GetDebugPosition());
				}
				else
				{
					monitor(this);
				}
			}
			
			// Listeners run last, after the linked references and the monitors already see the new
			// Value.
			_onValueChanged.Invoke(this);
		}
	}
}
