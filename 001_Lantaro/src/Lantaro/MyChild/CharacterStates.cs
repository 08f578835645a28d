/*
 * Concrete character states. Each one names the boolean property that marks it, the percentage
 * property that measures it, the mood it causes and its mode ID. Happy and Sad also set the state
 * machine's mood on entry. Sad, Shame and Trauma replace the tickle response, and Trauma also
 * refuses head ruffles.
 */
#pragma warning disable  //Style warnings
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class AnxiousState : CharacterState
    {
        public override string PropertyName => "IsAnxious";
        public override string PercentagePropertyName => "Anxiety";
        public override Mood CausesMood => Mood.MidAnxious;
        public override CharacterMode StateID => CharacterMode.Anxious;
    }

    public class HappyState : CharacterState
    {
        /// <summary>
        /// Also returned as PercentagePropertyName below.
        /// </summary>
        public const string StatePropertyName = "Happiness";

        public override string PropertyName => "IsHappy";
        public override string PercentagePropertyName => StatePropertyName;
        public override Mood CausesMood => Mood.Happy;
        public override CharacterMode StateID => CharacterMode.Happy;

        public override void Entered()
        {
            base.Entered();

            // Entering sets CharacterStateMachine.Mood directly, in addition to declaring
            // CausesMood.
            CharacterStateMachine.Mood = Mood.Happy;
        }
    }

    public class SadState : CharacterState
    {
        public const string StatePropertyName = "Sadness";

        public override string PropertyName => "IsSad";
        public override string PercentagePropertyName => StatePropertyName;
        public override Mood CausesMood => Mood.Sad;
        public override CharacterMode StateID => CharacterMode.Sad;

        public override void Entered()
        {
            base.Entered();

            CharacterStateMachine.Mood = Mood.Sad;
        }

        /// <summary>
        /// This empty override silences body clicks: no motion, Comfort, tickle event or Tickled
        /// prompt.
        /// </summary>
        protected override void Tickle(Partner.BodyPart bodyPart) {  }
    }

    public class ShameState : CharacterState
    {
        public override string PropertyName => "IsShameful";
        public override string PercentagePropertyName => "Shame";
        public override Mood CausesMood => Mood.MidShame;
        public override CharacterMode StateID => CharacterMode.Shame;

        /// <summary>
        /// Silences tickles in the same way as SadState.
        /// </summary>
        protected override void Tickle(Partner.BodyPart bodyPart) {  }
    }

    public class TraumaState : CharacterState
    {
        public override string PropertyName => "IsTraumatized";
        public override string PercentagePropertyName => "Trauma";
        public override Mood CausesMood => Mood.MidTraumatized;
        public override CharacterMode StateID => CharacterMode.Trauma;

        /// <summary>
        /// Body clicks fire a denial event in place of the tickle motion, Comfort and prompt.
        /// </summary>
        protected override void Tickle(Partner.BodyPart bodyPart)
        {
            if (bodyPart == Partner.BodyPart.Body)
                GameEventService.Fire(GlobalEventConstants.LIVE2D_TICKLINGDENIED, this);
        }

        /// <summary>
        /// Replaces the ruffle entirely, so head drags add no Comfort; OnEndDrag is not overridden,
        /// so a head drag still ends with the ruffle-hair event.
        /// </summary>
        protected override void OnStartDrag(Partner.BodyPart bodyPart)
        {
            if (bodyPart == Partner.BodyPart.Head)
                GameEventService.Fire(GlobalEventConstants.LIVE2D_RUFFLEHAIRDENIED, this);
        }
    }
}
