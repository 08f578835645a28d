using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN
{
    /// <summary>
    /// Extension methods for queries on <see cref="IEnumerable{T}"/>.
    /// </summary>
    public static class GameEventExtensions
    {
        /// <summary>
        /// Finds whether the event is in the given category.
        /// </summary>
        public static IEnumerable<TGameEvent> TakeEventsOfCategory<TGameEvent>(IEnumerable<TGameEvent> gameEvents, string category) where TGameEvent : IGameEvent
        {
            // Lazy: the filter runs only when the result is enumerated, so later changes to
            // gameEvents are reflected.
            return gameEvents.Where(gameEvent => gameEvent.IsInCategory(category));
        }

        /// <summary>
        /// Finds whether the event is in the given category.
        /// </summary>
        public static List<TGameEvent> TakeEventsOfCategory<TGameEvent>(this List<TGameEvent> gameEvents, string category) where TGameEvent : IGameEvent
        {
            // Called on a List, this overload is chosen and filters in place. It walks backwards
            // so RemoveAt does not shift elements not yet visited, and it returns the same list.
            for (int i = gameEvents.Count - 1; i >= 0; i--)
            {
                // If the given Category is not found, remove the card
                if (!gameEvents[i].IsInCategory(category))
                {
                    gameEvents.RemoveAt(i);
                }
            }

            return gameEvents;
        }

        /// <summary>
        /// Finds all of the events of the given type.
        /// </summary>
        public static IEnumerable<TGameEvent> TakeEventsOfSpecificType<TGameEvent>(IEnumerable<TGameEvent> gameEvents, Type type) where TGameEvent : IGameEvent
        {
            // Unlike the List overload, this builds a new list at once and leaves the input
            // untouched.
            var o = new List<TGameEvent>();
            foreach (var gameEvent in gameEvents)
            {
                if (gameEvent.IsSpecificType(type))
                {
                    o.Add(gameEvent);
                }
            }

            return o;
        }

        /// <summary>
        /// Finds all of the events of the given type.
        /// </summary>
        public static List<TGameEvent> TakeEventsOfSpecificType<TGameEvent>(this List<TGameEvent> gameEvents, Type type) where TGameEvent : IGameEvent
        {
            // Mutates in place and returns the argument, not a copy. Iterating backwards keeps the
            // remaining indices valid after each RemoveAt.
            for (int i = gameEvents.Count - 1; i >= 0; i--)
            {
                // If the given type is not matched, remove the card
                if (!gameEvents[i].IsSpecificType(type))
                {
                    gameEvents.RemoveAt(i);
                }
            }

            return gameEvents;
        }

        /// <summary>
        /// Removes all events from the list specified by their Category
        /// </summary>
        /// <returns>The list minus the events removed</returns>
        public static List<TGameEvent> PruneEventsOfCategory<TGameEvent>(this List<TGameEvent> gameEvents, string category) where TGameEvent : IGameEvent
        {
            // Inverse of TakeEventsOfCategory. Example: [A in x, B in y] pruned by x leaves [B].
            for (int i = gameEvents.Count - 1; i >= 0; i--)
            {
                // If the given Category is found, remove the card
                if (gameEvents[i].IsInCategory(category))
                {
                    gameEvents.RemoveAt(i);
                }
            }

            return gameEvents;
        }

        /// <summary>
        /// Removes all events of the given type
        /// </summary>
        public static List<TGameEvent> PruneEventsOfSpecificType<TGameEvent>(this List<TGameEvent> gameEvents, Type type) where TGameEvent : IGameEvent
        {
            // Inverse of TakeEventsOfSpecificType; mutates and returns the same list.
            for (int i = gameEvents.Count - 1; i >= 0; i--)
            {
                // If the given type is matched, remove the card
                if (gameEvents[i].IsSpecificType(type))
                {
                    gameEvents.RemoveAt(i);
                }
            }

            return gameEvents;
        }
    }
}
