// Stand-in for UnityEngine.CanvasGroup and UnityEngine.ICanvasRaycastFilter (Unity UI): group alpha, interactable and raycast blocking.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float m_Alpha = 1f;
        bool m_Interactable = true;
        bool m_BlocksRaycasts = true;
        bool m_IgnoreParentGroups;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        /// <summary>Selectables below the group re-check their state when this changes.</summary>
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                NotifyGroupChanged();
            }
        }

        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }

        public bool ignoreParentGroups
        {
            get => m_IgnoreParentGroups;
            set
            {
                if (m_IgnoreParentGroups == value) return;
                m_IgnoreParentGroups = value;
                NotifyGroupChanged();
            }
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;

        internal override void OnEnabledChanged()
        {
            base.OnEnabledChanged();
            NotifyGroupChanged();
        }

        void NotifyGroupChanged()
        {
            if (gameObject == null) return;
            foreach (var s in gameObject.GetComponentsInChildren<UI.Selectable>(true)) s.OnCanvasGroupChanged();
        }
    }
}
