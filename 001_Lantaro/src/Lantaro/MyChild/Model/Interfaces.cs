using System;
using System.Collections.Generic;

using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    [TypeAlias("ChildState")]
    public enum InteractionState { Normal, Sleeping }

    /// <summary>
    /// Members take values by position, so inserting one shifts every later number in anything
    /// stored as an integer.
    /// </summary>
    public enum ItemType { Unspecified, Bag, Bath, Crafting, Clothing, Decoration, Food, FoodIngredient, Play, Bill, Document, Photo, Drawing, FindableDrawing, Hairstyle, Wearable, PickUpItem,
        /// <summary>
        /// Another name for Unspecified, used where no type is meant.
        /// </summary>
        None = Unspecified }

    public interface ITimeEvent : IObserveableGameEvent<ITimeEvent>
    {
        TimeOfDayPeriod MajorPeriod { get; }
        int MinorPeriod { get; }
    }

    public interface IToggleableCommand : ICommand, ICancelable, IRun
    {
        void Toggle();
    }

    public interface ITrait : IStorage, IProgress, Partner.ILabelled
    {
        [JsonProperty]
        bool IsApplied { get; }
        /// <summary>
        /// Not written to save data. It is derived state, unlike IsApplied above, which is saved.
        /// </summary>
        [JsonIgnore]
        bool IsActive { get; }

        /// <summary>
        /// Duration in HOURS of in game time trait lasts. 
        /// Zero or negative is trait lasts forever or until someone cancels it.
        /// </summary>
        [JsonProperty]
        float Duration { get; }

        [JsonProperty]
        bool IsPersistent { get; }

        /// <summary>
        /// Not written to save data, so it is never read back from a save.
        /// </summary>
        [JsonIgnore]
        bool HasExpired { get; }

        /// <summary>
        /// Hours of in game time the trait has been active.
        /// </summary>
        [JsonProperty("Elapsed")]
        float TimeActive { get; }

        [JsonProperty]
        List<TraitInfluencer> Influences { get; }

        [JsonProperty]
        List<CharacterMode> DisabledIn { get; }

        /// <summary>
        /// Start and finish macros are left out of the save.
        /// </summary>
        [JsonIgnore]
        IEnumerable<string> OnStartMacros { get; }

        [JsonIgnore]
        IEnumerable<string> OnFinishMacros { get; }

        void Progress();

        void Enable();
        void Disable();

        void Start(bool isRestart = false);
        void Stop();

        bool HasInfluence(CharacterMode mode);

        bool FindInfluence(CharacterMode mode, out TraitInfluencer influence);

        float GetTimeRemaining();
        string GetTimeRemainingString();
    }


    /// <summary>
    /// ImageAndText is its own bit (4), so Text | Image gives 3, which is not ImageAndText. Unknown
    /// is 0, so HasFlag(Unknown) is true for every value.
    /// </summary>
    [Flags]
    public enum MailType
    {
        Unknown = 0,
        Text = 1,
        Image = 2,
        ImageAndText = 4
    }
}
