// Stands in for the Unity engine's animation (Animator, AnimatorStateInfo, AnimatorControllerParameter(Type), Animation,
// AnimationState): no animation runs; the parameters and the state played are kept as set, and the blank clips end at once.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        string m_Name;

        internal AnimatorStateInfo(string name) { m_Name = name; }

        // The clips are blank, so a state is always at its end.
        public float normalizedTime { get { return 1f; } }

        public bool IsName(string name) { return m_Name != null && m_Name == name; }
    }

    public class Animator : Behaviour
    {
        // Parameters as they were set, by name; floats set by hash, by hash.
        readonly Dictionary<string, AnimatorControllerParameter> m_Parameters = new Dictionary<string, AnimatorControllerParameter>();
        readonly Dictionary<int, float> m_FloatsById = new Dictionary<int, float>();
        // The state last played on each layer.
        readonly Dictionary<int, string> m_States = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorControllerParameter[] parameters { get { return m_Parameters.Values.ToArray(); } }

        public static int StringToHash(string name) { return name.GetHashCode(); }

        AnimatorControllerParameter Parameter(string name, AnimatorControllerParameterType type)
        {
            AnimatorControllerParameter p;
            if (!m_Parameters.TryGetValue(name, out p))
            {
                p = new AnimatorControllerParameter { name = name, type = type };
                m_Parameters[name] = p;
            }
            return p;
        }

        public void SetTrigger(string name) { Parameter(name, AnimatorControllerParameterType.Trigger).defaultBool = true; }
        public void ResetTrigger(string name) { Parameter(name, AnimatorControllerParameterType.Trigger).defaultBool = false; }
        public void SetBool(string name, bool value) { Parameter(name, AnimatorControllerParameterType.Bool).defaultBool = value; }

        public bool GetBool(string name)
        {
            AnimatorControllerParameter p;
            return m_Parameters.TryGetValue(name, out p) && p.defaultBool;
        }

        public void SetFloat(int id, float value) { m_FloatsById[id] = value; }

        // The call a state's clip makes at its end (state -> method), as the scene's clips hold it (the scene table fills
        // it); the blank clip ends at once, so the call goes up from the animator as the state plays.
        public static readonly Dictionary<string, string> ClipEnds = new Dictionary<string, string>();

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_States[layer < 0 ? 0 : layer] = stateName;
            string method;
            if (ClipEnds.TryGetValue(stateName, out method))
                for (Transform t = transform; t != null; t = t.parent)
                    t.gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }

        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Play(stateName, layer); }

        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state;
            m_States.TryGetValue(layerIndex, out state);
            return new AnimatorStateInfo(state);
        }
    }

    public sealed class AnimationState
    {
        public float time { get; set; }
    }

    // The legacy animation player: its states are made as they are asked for; no clip plays.
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play() { return false; }
        public void Stop() { }
    }
}
