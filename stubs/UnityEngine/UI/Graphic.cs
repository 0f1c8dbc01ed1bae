// Stands in for UnityEngine.UI's graphics (uGUI): Graphic, Text, Image, RawImage and the mesh types
// that a mesh effect sees. Nothing is drawn; the values are kept for the code that reads them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        Canvas m_Canvas;
        UnityAction m_OnDirtyVertsCallback;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        // The nearest canvas above; a scene always holds one over its graphics, so the stand-in
        // puts one on the top object when there is none.
        public Canvas canvas
        {
            get
            {
                if (m_Canvas == null)
                {
                    m_Canvas = GetComponentInParent<Canvas>();
                    if (m_Canvas == null)
                        m_Canvas = transform.root.gameObject.AddComponent<Canvas>();
                }
                return m_Canvas;
            }
        }

        // The fades act on the canvas renderer, which draws nothing here.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }

        public void RegisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertsCallback += action;
        }

        public void UnregisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertsCallback -= action;
        }

        // The mesh would be rebuilt; the callbacks run at once, as in Unity.
        protected void SetVerticesDirty()
        {
            if (isActiveAndEnabled && m_OnDirtyVertsCallback != null)
                m_OnDirtyVertsCallback();
        }

        // A text component's text: null counts as empty, and only a change marks the mesh dirty.
        protected void SetText(ref string text, string value)
        {
            value = value ?? "";
            if (text == value)
                return;
            text = value;
            SetVerticesDirty();
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        Font m_Font;
        int m_FontSize = 14;
        bool m_RichText = true;
        TextGenerator m_TextCache;

        public virtual string text
        {
            get { return m_Text; }
            set { SetText(ref m_Text, value); }
        }

        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        // No font metrics here: each character counts half the font size wide and each line one
        // font size high.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in m_Text.Split('\n'))
                    widest = Mathf.Max(widest, line.Length * m_FontSize * 0.5f);
                return widest;
            }
        }

        public virtual float preferredHeight
        {
            get { return m_Text.Split('\n').Length * m_FontSize; }
        }
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetVerticesDirty(); } }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
        }

        // Sprites are blank placeholders with no size of their own to take.
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetVerticesDirty(); } }
    }

    // Text is not laid out here, so a generator holds no lines.
    public sealed class TextGenerator
    {
        public void GetLines(List<UILineInfo> lines)
        {
            lines.Clear();
        }
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public float topY;
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper : System.IDisposable
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void Clear()
        {
            m_Vertices.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            m_Vertices.AddRange(verts);
        }

        public void Dispose() { }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected override void OnEnable() { }
        protected override void OnDisable() { }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
