// Stands in for the engine: UnityEngine.Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        internal bool isOn; // OnEnable ran and OnDisable has not yet

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                MonoBehaviour m = this as MonoBehaviour;
                if (m == null || !awoken || go == null || !go.activeInHierarchy) return;
                if (value) EngineLoop.Wake(m); else EngineLoop.Sleep(m);
            }
        }
        public bool isActiveAndEnabled { get { return enabled_ && go != null && go.activeInHierarchy; } }
    }
}
