/*
 * Defines the angry character state: it reports the property names, mood and mode that tie it to
 * anger, and reacts to a tickle by firing a day event and running a prompt.
 */
namespace Lantaro.MyChild {
    public class AngryState : CharacterState {
        public override string PropertyName {
            get { return "IsAngry"; }
        }

        public override string PercentagePropertyName
        {
            get { return "Anger"; }
        }

        public override Mood CausesMood { get { return Mood.Angry; } }

        public override CharacterMode StateID
        {
            get {
                return CharacterMode.Angry;
            }
        }

        protected override void Tickle(Partner.BodyPart bodyPart) {
            string firedEventName;
            if(GameManager.Instance.TryFindDayEvent("AngryTickled", out firedEventName))
            {
                PRIBEVAN.GameEventService.Fire(firedEventName, this);
            }
            // The prompt runs whether or not a day event named "AngryTickled" was found.
            GameManager.Instance.TryRunPrompt("AngryTickled");
        }
    }
}
