// Stands in for TextMesh Pro (namespace TMPro): the text components with their text, font and
// mesh info, and the input field with its events. No glyphs are laid out, so the infos are empty.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    // Not abstract here, so that a scene's TMP_Text field gets a text as the scene's TextMeshProUGUI would.
    public class TMP_Text : MaskableGraphic
    {
        string m_Text = "";
        TMP_FontAsset m_Font;
        float m_FontSize = 36f;
        bool m_RichText = true;
        TMP_TextInfo m_TextInfo = new TMP_TextInfo();

        public virtual string text
        {
            get { return m_Text; }
            set { SetText(ref m_Text, value); }
        }

        public TMP_FontAsset font { get { return m_Font; } set { m_Font = value; } }
        public float fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public bool richText { get { return m_RichText; } set { m_RichText = value; } }
        public TMP_TextInfo textInfo { get { return m_TextInfo; } }

        /// <summary>
        /// Calling it leaves textInfo untouched here, so characterCount stays 0 after it even for
        /// non-empty text; TextMesh Pro parses the current text and refills textInfo.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }

        public virtual void UpdateVertexData() { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
        public float baseLine;
        public Vector3 topLeft;
        public Vector3 topRight;
        public Vector3 bottomLeft;
    }

    public struct TMP_MeshInfo
    {
        public Vector3[] vertices;
    }

    public abstract class TMP_Asset : ScriptableObject { }

    public class TMP_FontAsset : TMP_Asset
    {
        FaceInfo_Legacy m_FontInfo = new FaceInfo_Legacy();

        /// <summary>
        /// PointSize and CapHeight are 0 here unless code sets them; a font asset in TextMesh Pro
        /// carries its font's metrics.
        /// </summary>
        public FaceInfo_Legacy fontInfo { get { return m_FontInfo; } }
    }

    [Serializable]
    public class FaceInfo_Legacy
    {
        public float PointSize;
        public float CapHeight;
    }

    public class TMP_SpriteAsset : TMP_Asset { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        string m_Text = "";
        int m_CharacterLimit;
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        SubmitEvent m_OnSubmit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SelectionEvent m_OnSelect = new SelectionEvent();
        SelectionEvent m_OnDeselect = new SelectionEvent();

        // Setting the text raises onValueChanged when it changes, as typing would.
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
                    value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value)
                    return;
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public SubmitEvent onSubmit { get { return m_OnSubmit; } set { m_OnSubmit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SelectionEvent onSelect { get { return m_OnSelect; } set { m_OnSelect = value; } }
        public SelectionEvent onDeselect { get { return m_OnDeselect; } set { m_OnDeselect = value; } }

        // No keyboard is open here, so there is nothing to close.
        public void DeactivateInputField(bool clearSelection = false) { }
    }
}
