// Stand-in for the Unity engine: the plain components the scripts touch (colliders, the trail
// renderer and its material, audio, uGUI's Text). Nothing is rendered or heard and there is no physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color)
        {
            colors[name] = color;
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
