// Stand-in for the Unity engine, not the engine itself: the components, assets and physics types
// that the game's scripts use. Art, sound and animation are blank placeholders.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Component
    {
        public Color startColor { get; set; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; }
    }

    /// <summary>
    /// Plays nothing: there is no sound here.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Static,
    }

    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1;

        public void AddForce(Vector2 force)
        {
            this.force = (Vector3)this.force + force;
        }
    }

    /// <summary>
    /// A circle of radius about the object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius { get; set; } = 0.5f;
        public bool isTrigger { get; set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
