// Stands in for the Unity engine's asset types (TextAsset, Sprite, Texture, Texture2D, Font, CharacterInfo, AudioClip,
// AnimationClip, RuntimeAnimatorController): blank placeholders, as no art, sound or font ships here.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text = "";

        public TextAsset() { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text { get { return m_Text; } }
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    // A blank texture of the size asked for.
    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public struct CharacterInfo
    {
        public int maxY { get; set; }
    }

    // A blank dynamic font: every glyph fills the height of the ascent.
    public class Font : Object
    {
        public bool dynamic { get { return true; } }
        public int fontSize { get { return 16; } }
        public int ascent { get { return 16; } }

        public void RequestCharactersInTexture(string characters) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            info = new CharacterInfo { maxY = ascent };
            return true;
        }
    }

    public sealed class AudioClip : Object { }

    public sealed class AnimationClip : Object { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
    }
}
