using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    public static class Match
    {
        /// <summary>
        /// Find all matches from the provided predicate.
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="sources"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static IEnumerable< TSource> FindAll< TSource>(this IEnumerable< TSource> sources, System.Predicate< TSource> predicate)
        {
            if (predicate == null)
                return sources;

            var matching = new List< TSource>();

            // A null sources sequence throws here; only the List overload guards against it.
            foreach(var item in sources)
            {
                if (predicate(item))
                    matching.Add(item);
            }
            
            return matching;
        }

        /// <summary>
        /// Optimized method of List<> FindAll i.e. no LINQ overhead
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="sources"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static List< TSource> FindAll< TSource>(this List< TSource> sources, System.Predicate< TSource> predicate)
        {
            if (predicate == null)
                return sources;

            var matching = new List< TSource>();

            // A null list with a non-null predicate gives a new empty list.
            if (sources == null)
                return matching;

            // The count is read once before the loop, so the predicate must not add or remove
            // items from the list.
            for( int i = 0, length = sources.Count; i < length; i++)
            {
                var source = sources[i];

                if (predicate(source))
                    matching.Add(source);
            }
            
            return matching;
        }

        /// <summary>
        /// Optimized method of List<> Find i.e. no LINQ overhead
        /// </summary>
        /// <returns></returns>
        public static TSource FindMatchOrDefault< TSource>(this List< TSource> sources, System.Predicate< TSource> predicate)
        where TSource : class
        {
            if (sources == null)
                return null;

            if (predicate == null)
                return null;

            for (var i = 0; i < sources.Count; i++)
            {
                var source = sources[i];

                if (predicate(source))
                    return source;
            }

            // Not found, return null
            return null;
        }
        
        /// <summary>
        /// Find first match from the provided predicate.
        /// </summary>
        /// <returns></returns>
        public static TSource FindMatch< TSource>(this IEnumerable< TSource> sources, System.Predicate< TSource> predicate)
        where TSource : class
        {
            if (predicate == null)
                return null;

            foreach(var item in sources)
            {
                if (predicate(item))
                    return item;
            }
            
            return null;
        }

        /// <summary>
        /// Optimized method of List<> Find i.e. no LINQ overhead
        /// </summary>
        /// <returns></returns>
        public static TSource FindMatch< TSource>(this List< TSource> sources, System.Predicate< TSource> predicate)
        where TSource : class
        {
            if (sources == null)
                return null;

            if (predicate == null)
                return null;

            for (int i = 0, length = sources.Count; i < length; ++i)
            {
                var result = sources[i];

                if (predicate(result))
                    return result;
            }

            // Not found, return null
            return null;
        }

        /// <summary>
        /// Optimized method of List<> Find i.e. no LINQ overhead
        /// </summary>
        /// <returns></returns>
        public static TSource FindMatch< TSource>(this TSource[] sources, System.Predicate< TSource> predicate)
        where TSource : class
        {
            if (sources == null)
                return null;

            if (predicate == null)
                return null;

            for (int i = 0, length = sources.Length; i < length; ++i)
            {
                var result = sources[i];

                if (predicate(result))
                    return result;
            }

            // Not found, return null
            return null;
        }
        
        /// <summary>
        /// Optimized method of List<> Find i.e. no LINQ overhead
        /// </summary>
        /// <returns></returns>
        public static TSource FindMatchOrDefault< TSource>(this TSource[] sources, System.Predicate< TSource> predicate)
        where TSource : class
        {
            if (sources == null)
                return null;

            if (predicate == null)
                return null;

            for (int i = 0, length = sources.Length; i < length; ++i)
            {
                var result = sources[i];

                if (predicate(result))
                    return result;
            }

            // Not found, return null
            return null;
        }

        /// <summary>
        /// Finds all values of a dictionary, that match the provided predicate.
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static List< TValue> FindValues< TKey, TValue>(
            this IDictionary< TKey, TValue> dict,
            System.Predicate< TValue> predicate)
        {
            var values = new List< TValue>();

            // The order of the results follows the dictionary's own value enumeration order.
            var dictValues = dict.Values;

            foreach(var item in dictValues)
            {
                if (predicate(item))
                    values.Add(item);
            }

            return values;
        }
        
        /// <summary>
        /// Determines if the provided transform has the provided component.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static bool HasComponent< TComponent>(this Transform transform)
        where TComponent : Component
        {
            return HasComponent(transform.gameObject, typeof(TComponent));
        }

        /// <summary>
        /// Determines if the provided game object has the provided component.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static bool HasComponent< TComponent>(this GameObject gameObject)
        where TComponent : Component
        {
            return HasComponent(gameObject, typeof(TComponent));
        }
        
        /// <summary>
        /// Determines if the provided transform has the provided component.
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="componentType"></param>
        /// <returns></returns>
        public static bool HasComponent(this Transform transform, System.Type componentType)
        {
            return HasComponent(transform.gameObject, componentType);
        }

        /// <summary>
        /// Determines if the provided game object has the provided component.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="componentType"></param>
        /// <returns></returns>
        public static bool HasComponent(this GameObject gameObject, System.Type componentType)
        {
            // Before load this only logs an error and goes on to query and cache anyway.
            if (Game.Instance.IsLoaded == false)
            {
                Log.Error("Game", "Game has not been loaded, its not safe to check this condition yet");
            }

            int instanceId = gameObject.GetInstanceID();

            var hasComponentCache = Game.Instance.HasComponentCache;

            // Once a type has been looked up the stored answer is returned, so a component added
            // or removed after that is not seen.
            if (hasComponentCache.ContainsKey(instanceId) == false)
                hasComponentCache.Add(instanceId, new Dictionary< Type, bool>());

            if (hasComponentCache[instanceId].ContainsKey(componentType))
                return hasComponentCache[instanceId][componentType];
            
            bool hasComp = (gameObject.GetComponent(componentType) != null);

            hasComponentCache[instanceId][componentType] = hasComp;

            return hasComp;
        }
        
        /// <summary>
        /// Determine if the provided component is of the provided generic type
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool Is< TComponent>(Component component)
        where TComponent : Component
        {
            return HasComponent< TComponent>(component.gameObject);
        }

        /// <summary>
        /// Determine if the provided transform is of the provided generic type.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool Is< TComponent>(Transform transform)
        where TComponent : Component
        {
            return HasComponent< TComponent>(transform);
        }

        /// <summary>
        /// Determine if the provided game object is of the provided generic type.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool Is< TComponent>(GameObject gameObject)
        where TComponent : Component
        {
            return HasComponent< TComponent>(gameObject);
        }
        
        /// <summary>
        /// Determine if the provided component is not of the provided generic type
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsNot< TComponent>(Component component)
        where TComponent : Component
        {
            return !HasComponent< TComponent>(component.gameObject);
        }

        /// <summary>
        /// Determine if the provided transform is not of the provided generic type.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsNot< TComponent>(Transform transform)
        where TComponent : Component
        {
            return !HasComponent< TComponent>(transform);
        }

        /// <summary>
        /// Determine if the provided game object is not of the provided generic type.
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsNot< TComponent>(GameObject gameObject)
        where TComponent : Component
        {
            return !HasComponent< TComponent>(gameObject);
        }
        
        /// <summary>
        /// Where Condition for "Find" of List based on components to match
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static System.Predicate< UnityEngine.GameObject> Where< TComponent>(System.Func< TComponent, bool> predicate)
        where TComponent : Component
        {
            return obj =>
            {
                if (obj == null)
                    return false;

                TComponent component = obj.GetComponent< TComponent>();

                if (component != null)
                {
                    return predicate(component);
                }
                else
                {
                    Log.Error("Game", "Gameobject '" + obj.name + "' does not have the component '" + typeof(TComponent) + "'", obj);
                }

                return false;
            };
        }
        
        /// <summary>
        /// conditions is true
        /// </summary>
        /// <param name="conditions"></param>
        /// <returns></returns>
        public static System.Predicate< GameObject> If(bool conditions)
        {
            return (obj) =>
            {
                if (obj == null)
                    return false;
                
                return conditions;
            };
        }

        /// <summary>
        /// True only when none of the predicates match; with no predicates it is always true.
        /// </summary>
        public static System.Predicate< T> Not< T>(params System.Predicate< T>[] predicates)
        {
            return (item) =>
            {
                foreach(var pred in predicates)
                {
                    if (pred(item))
                        return false;
                }

                return true;
            };
        }
        
        /// <summary>
        /// Short-circuits on the first failure; with no predicates it is always true.
        /// </summary>
        public static System.Predicate< T> All< T>(params System.Predicate< T>[] predicates)
        {
            return (item) =>
            {
                foreach(var pred in predicates)
                {
                    if (!pred(item))
                        return false;
                }

                return true;
            };
        }

        /// <summary>
        /// Short-circuits on the first match; with no predicates it is always false.
        /// </summary>
        public static System.Predicate< T> Or< T>(params System.Predicate< T>[] predicates)
        {
            return (item) =>
            {
                foreach(var pred in predicates)
                {
                    if (pred(item))
                        return true;
                }

                return false;
            };
        }
        
        /// <summary>
        /// Quickly finds the closest entry from the provided enumerable with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        public static TSource FindClosest< TSource>(this Transform origin, IEnumerable< TSource> sources)
        where TSource : Transform
        {
            return FindClosestInternal(sources, origin);
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided enumerable with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        public static TSource FindClosest< TSource>(this IEnumerable< TSource> sources, Transform origin)
        where TSource : Transform
        {
            return FindClosestInternal(sources, origin);
        }
        
        /// <summary>
        /// Quickly finds the closest entry from the provided enumerable with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        static TSource FindClosestInternal< TSource>(IEnumerable< TSource> sources, Transform origin)
        where TSource : Transform
        {
            if (sources == null)
                return null;

            if (origin == null)
                return null;
            
            TSource closest = null;
            float minDist = float.MaxValue;

            // A null entry inside the sequence throws when its transform is read.
            foreach(TSource source in sources)
            {
                // Calculate and compare for closest
                float newDist = origin.position.DistanceSquared(source.transform.position);

                if (newDist < minDist)
                {
                    minDist = newDist;
                    closest = source;
                }
            }

            return closest;
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        public static bool TryFindClosest(Transform origin, IEnumerable< RaycastHit> hits, out RaycastHit hit)
        {
            return TryFindClosestInternal(hits, origin, out hit);
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        public static bool TryFindClosest(this IEnumerable< RaycastHit> hits, Transform origin, out RaycastHit hit)
        {
            return TryFindClosestInternal(hits, origin, out hit);
        }
        
        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        private static bool TryFindClosestInternal(this IEnumerable< RaycastHit> hits, Transform origin, out RaycastHit hit)
        {
            hit = new RaycastHit();
            bool success = false;
        
            float minDist = float.MaxValue;

            foreach(RaycastHit currHit in hits)
            {
                // Calculate and compare for closest
                float newDist = origin.position.DistanceSquared(currHit.point);

                if (newDist < minDist)
                {
                    minDist = newDist;
                    success = true;
                    hit = currHit;
                }
            }

            return success;
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        public static bool TryFindClosestMatch(this IEnumerable< RaycastHit> hits, Transform origin, out RaycastHit hit, Predicate<UnityEngine.GameObject> predicate)
        {
            return TryFindClosestMatchInternal(hits, origin, out hit, predicate);
        }
        
        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        public static bool TryFindClosestMatch(Transform origin, IEnumerable< RaycastHit> hits, out RaycastHit hit, Predicate< UnityEngine.GameObject> predicate)
        {
            return TryFindClosestMatchInternal(hits, origin, out hit, predicate);
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided origin.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="sources"></param>
        private static bool TryFindClosestMatchInternal(this IEnumerable< RaycastHit> hits, Transform origin, out RaycastHit hit, Predicate< UnityEngine.GameObject> predicate)
        {
            hit = new RaycastHit();

            if (predicate == null)
                return false;

            bool success = false;

            float minDist = float.MaxValue;

            foreach(RaycastHit currHit in hits)
            {
                // Calculate and compare for closest
                float newDist = origin.position.DistanceSquared(currHit.point);

                if (newDist < minDist)
                {
                    // A hit whose collider has no transform would throw here.
                    if (predicate(currHit.transform.gameObject))
                    {
                        minDist = newDist;
                        success = true;
                        hit = currHit;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided transform and conditions.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="sources"></param>
        /// <param name="conditions"></param>
        public static UnityEngine.GameObject FindClosestMatch< TSource>(this Transform trans, IEnumerable< TSource> sources, Predicate< UnityEngine.GameObject> predicate)
        where TSource : Transform
        {
            return FindClosestMatchInternal(trans, sources, predicate);
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided transform and conditions.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="sources"></param>
        /// <param name="conditions"></param>
        public static UnityEngine.GameObject FindClosestMatch< TSource>(this IEnumerable< TSource> sources, Transform trans, Predicate< UnityEngine.GameObject> predicate)
        where TSource : Transform
        {
            return FindClosestMatchInternal(trans, sources, predicate);
        }

        /// <summary>
        /// Quickly finds the closest entry from the provided array with the provided transform and conditions.
        /// Returns the found match or null if no match found.
        /// IMPORTANT: This is based off square magnitude.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="sources"></param>
        /// <param name="conditions"></param>
        static UnityEngine.GameObject FindClosestMatchInternal< TSource>(this Transform trans, IEnumerable< TSource> sources, Predicate< UnityEngine.GameObject> predicate)
        where TSource: Transform
        {
            if (sources == null)
                return null;

            if (predicate == null)
                return null;
            
            if (trans == null)
                return null;

            Transform currentTrans = trans.transform;

            TSource matched = null;
            float minDist = float.MaxValue;

            foreach(TSource target in sources)
            {
                float newDist = currentTrans.position.DistanceSquared(target.transform.position);

                if (newDist < minDist)
                { 
                    if (predicate(target.gameObject))
                    {
                        minDist = newDist;
                        matched = target;
                    }
                }
            }

            UnityEngine.GameObject closestMatch = matched != null ? matched.gameObject : null;

            return closestMatch;
        }
    }
}
