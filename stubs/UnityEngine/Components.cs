// Stand-in for the Unity engine: the plain components the scripts touch (colliders, the trail
// renderer and its material, audio, uGUI's Text). Nothing is rendered or heard and there is no physics.

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Material : Object
    {
        public void SetColor(string name, Color color)
        {
        }
    }

    public class TrailRenderer : Component
    {
        public Material[] materials { get; set; } = { new Material() };
    }

    public class AudioClip : Object
    {
    }

    // Silent: it only holds what it was told.
    public class AudioSource : Behaviour
    {
        public bool loop { get; set; }
        public bool mute { get; set; }
        public AudioClip clip { get; set; }

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
