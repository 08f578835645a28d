// Stand-in for the UnityEngine animation types (Unity engine): Animator keeps parameters and the current state by name
// (no playback), StateMachineBehaviour, legacy Animation/AnimationState/AnimationClip as data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }


    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

        public bool IsName(string name)
        {
            var h = Animator.StringToHash(name);
            return h == fullPathHash || h == shortNameHash;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, AnimatorControllerParameter> m_Parameters = new Dictionary<string, AnimatorControllerParameter>();
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        AnimatorStateInfo m_State;

        public float speed { get; set; } = 1f;

        public AnimatorControllerParameter[] parameters => new List<AnimatorControllerParameter>(m_Parameters.Values).ToArray();

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        void Set(string name, AnimatorControllerParameterType type, object value)
        {
            // An unknown name becomes a new parameter here; Unity's Animator knows only its
            // controller's parameters and warns about any other name.
            if (!m_Parameters.TryGetValue(name, out var p))
                m_Parameters[name] = p = new AnimatorControllerParameter { name = name, type = type };
            m_Values[name] = value;
        }

        T Get<T>(string name) => m_Values.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value);
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public float GetFloat(string name) => Get<float>(name);
        /// <summary>
        /// The trigger stays set because no transition ever consumes it here, unlike Unity, which
        /// resets it when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, true);

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);

        /// <summary>
        /// Any name is accepted, the layer is ignored and a short name is filed under "Base Layer";
        /// Unity plays only its controller's states, on the given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
            var fullName = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
            m_State = new AnimatorStateInfo
            {
                shortNameHash = StringToHash(shortName),
                fullPathHash = StringToHash(fullName),
                normalizedTime = Math.Max(0f, normalizedTime)
            };
        }

        public void Play(int stateNameHash) => Play(stateNameHash, -1, 0f);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, 0f);

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_State = new AnimatorStateInfo
            {
                shortNameHash = stateNameHash,
                fullPathHash = stateNameHash,
                normalizedTime = Math.Max(0f, normalizedTime)
            };
        }

        /// <summary>
        /// One state serves every layer, and length stays 0 because no clips are known.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name] => m_States.Find(s => s.name == name);
        /// <summary>
        /// No states are ever added here, so the count is 0 and the indexer gives null.
        /// </summary>
        public int GetClipCount() => m_States.Count;
        public IEnumerator GetEnumerator() => m_States.GetEnumerator();
    }
}
