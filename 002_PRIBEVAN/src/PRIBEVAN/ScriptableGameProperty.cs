/*
 * Provides a boolean game property whose value is computed from conditions on other global
 * properties, combined by per-condition logic operators. Create and JSON loading fill the
 * condition and operator lists, and PostProcess then registers OnChanged with each named property
 * and can subscribe to a game event. A property tied to an event is set true or false only when
 * that event fires, and its change handler only forces it to false. In every case InvokeChange
 * writes the result both to the global property table and to this object.
 */
using System;
using System.Collections.Generic;
using Model;
using UnityEngine.Events;
using Newtonsoft.Json;

namespace PRIBEVAN {
   [DataModel( 0, DataModelMode.Save, null )]
   public class ScriptableGameProperty : GameProperty {

      public ScriptableGameProperty() {
      }

      [JsonIgnore]
      public bool IsTriggeredOnEvent {
         get {
            // True whenever an event name to listen for is set, which switches the property to
            // event-driven updates.
            return !string.IsNullOrEmpty(_triggeredOnEventFired);
         }
      }
      /// <summary>
      /// Serialised as "Fires"; holds the event name passed to Create.
      /// </summary>
      [JsonProperty("Fires")]
      string _firesEvent {
         get; set;
      }

      [JsonProperty("OnEventFired")]
      string _triggeredOnEventFired {
         get; set;
      }

      [JsonProperty("Conditions")]
      List<GamePropertyCondition> _conditions {
         get; set;
      }

      [JsonProperty("Operators")]
      List<LogicGateOperator> _operators {
         get; set;
      }

      public static ScriptableGameProperty Create( 
            string name, 
            string firesEvent, 
            string triggeredOnEvent, 
            List<GamePropertyCondition> conditions, 
            List<LogicGateOperator> operators) {
         var scriptableProperty = new ScriptableGameProperty();
         scriptableProperty.Name = name;
         // Starts as a writable bool set to true until the first evaluation.
         scriptableProperty.Value = (object)true;
         scriptableProperty.Type = typeof(bool);
         scriptableProperty.Access = PropertyAccess.Write;
         scriptableProperty._firesEvent = firesEvent;
         scriptableProperty._triggeredOnEventFired = triggeredOnEvent;
         scriptableProperty._conditions = conditions;
         scriptableProperty._operators = operators;
         // Missing operators are not fatal: ConditionsPass treats any condition without an
         // operator as And.
         Log.ErrorIf("Property", operators.Count < conditions.Count, 
            "Not enough operators '" + operators.Count + "' for conditions '" + conditions.Count + "' in property '" + name + "'");

         scriptableProperty.PreProcess();
         foreach (var condition in scriptableProperty._conditions) {
            condition.PreProcess();
         }
         return scriptableProperty;
      }

      public override void PreProcess() {
         base.PreProcess();

         if( _conditions != null )
            foreach( var condition in _conditions ) {
               condition.PreProcess();
            }
      }

      public override void Process() {
         base.Process();

         if( _conditions != null )
            foreach( var condition in _conditions ) {
               condition.Process();
            }
      }

      /// <summary>
      /// Has to run after the global properties exist. Conditions naming an unknown property are
      /// logged and skipped, so they never trigger a re-evaluation.
      /// </summary>
      public override void PostProcess() {
         base.PostProcess();

         if( _conditions != null )
            foreach( var condition in _conditions ) {
               if( !GlobalProperties.Has( condition.Name ) ) {
                  Log.Error("Property", "Scriptable property's '" + Name + "' condition does not exist by the name: '" + condition.Name + "'" );
                  continue;
               }
               GlobalProperties.Instance[condition.Name].Register( OnChanged );
            }

         if( !string.IsNullOrEmpty( _triggeredOnEventFired ) ) {
            GameEventService.AddListener( _triggeredOnEventFired, EventFired );
         }
      }

      private void EventFired( string eventName ) {
         // Compares with EqualsInvariant; any other event name is logged and ignored.
         if( !eventName.EqualsInvariant( _triggeredOnEventFired ) ) {
            Log.Error("Property", "Event does not match, huh");
            return;
         }

         if( ConditionsPass() ) {
            InvokeChange( true );
         } else {
            InvokeChange( false );
         }
      }

      private void OnChanged( GameProperty property ) {
         // An event-driven property is set true only by its event; here it can only drop to false,
         // so that its stored value stays accurate between events.
         if( IsTriggeredOnEvent ) {
            // Never set from this method if its an event
            //      Unless the thing isnt valid anymore, here that way other times
            //         it talks the value it'll be accurate
            if ( !ConditionsPass() ) {
               InvokeChange( false );
            }
         }
         else if( ConditionsPass() ) {
            InvokeChange( true );
         } else {
            InvokeChange( false );
         }
      }

      public void InvokeChange( bool value ) {
         // Updates the global table first and then this instance's own value.
         GlobalProperties.Set( Name, value );
         this.Set( value );
      }

      /// <summary>
      /// Evaluated left to right with short-circuits: a passing Or yields true, a failing And
      /// yields false, a passing Not yields false; otherwise the last condition's result stands.
      /// A condition with no operator counts as And.
      /// </summary>
      private bool ConditionsPass() {
         if( _conditions == null )
            return true;

         bool pass = true;
         // Example: A passes with And, so there is no early exit and pass becomes true; B fails
         // with Or, so again there is no early exit and pass becomes false, which is the result.
         // Conditions naming an unknown property are skipped, and an empty list gives true.
         for( int i = 0; i < _conditions.Count; i++ ) {
            var condition = _conditions[i];
            var oper = _operators != null && i < _operators.Count ? _operators[i] : LogicGateOperator.And;
            if( !GlobalProperties.Has( condition.Name ) ) {
               Log.Error("Property", "Game Property '" + Name + "' condition does not exist in game properties: " + condition.Name );
               continue;
            }
            var compare = GlobalProperties.Instance[condition.Name];
            bool passes = compare.Evaluate( condition );
            
            if ( passes && oper == LogicGateOperator.Or )
               return true;
            if ( !passes && oper == LogicGateOperator.And )
               return false;
            if ( passes && oper == LogicGateOperator.Not )
               return false;
            // For a Not, a condition that fails makes pass true; a passing Not has already
            // returned false above.
            pass = oper == LogicGateOperator.Not ? !passes : passes;
         }
         return pass;
      }

      public override bool Set( IGameProperty other, bool force ) {
         var scriptProperty = other as ScriptableGameProperty;
         if( !CanSet( force ) )
            return false;

         if( !IsComparable( other ) )
            return false;

         // Copies the value, conditions, operators and NiceName from the other property, and
         // raises the change event only when the value's hash code differs, for example from true
         // to false.
         var formerValue = Value;
         Value = other.Value;
         _conditions = scriptProperty._conditions;
         _operators = scriptProperty._operators;
         NiceName = scriptProperty.NiceName;
         if( formerValue.GetHashCode() != Value.GetHashCode() )
            RaiseValueChanged();
         return true;
      }
   }
}
