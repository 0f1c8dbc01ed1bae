// Stands in for the Unity engine's modules UnityEngine.U2D (SpriteAtlas) and UnityEngine.Video (VideoPlayer), and for the
// namespaces the scripts import without using (UnityEngine.Networking, .Assertions, .Serialization, .Analytics).
namespace UnityEngine.U2D
{
    // A blank atlas: it hands out a blank sprite under each name asked for.
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(), new Rect(), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
    }
}

namespace UnityEngine.Video
{
    // Plays nothing, so it has no frame to show.
    public sealed class VideoPlayer : Behaviour
    {
        public Texture texture { get { return null; } }
    }
}

namespace UnityEngine.Networking { internal static class NamespaceMark { } }
namespace UnityEngine.Assertions { internal static class NamespaceMark { } }
namespace UnityEngine.Serialization { internal static class NamespaceMark { } }
namespace UnityEngine.Analytics { internal static class NamespaceMark { } }
