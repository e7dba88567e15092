// Stand-in for the Unity engine's cameras, renderers and sound, not Unity's code: no picture or
// sound is made; they keep what they are told, and visibility is the camera's frustum test.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, aspect = 16f / 9, nearClipPlane = 0.3f, farClipPlane = 1000;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public class Renderer : Component
    {
        Material[] own = { new Material() };
        public Vector3 size = Vector3.one;
        public Bounds bounds => new Bounds(transform.position, size);

        // This renderer's own materials.
        public Material[] materials { get => (Material[])own.Clone(); set => own = (Material[])value.Clone(); }

        public bool isVisible => this && gameObject.activeInHierarchy && FindObjectsOfType<Camera>().Any(c =>
            c.enabled && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(c), bounds));
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetColor(string property, Color value) => values[property] = value;
        public void SetTexture(string property, Texture value) => values[property] = value;
        public void SetFloat(string property, float value) => values[property] = value;
        public Color GetColor(string property) => (Color)values[property];
        public Texture GetTexture(string property) => values.TryGetValue(property, out object t) ? (Texture)t : null;
    }

    public class Texture : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        /// <summary>
        /// The delay is ignored and the source counts as playing at once, unlike Unity, which
        /// starts the sound only after the delay.
        /// </summary>
        public void PlayDelayed(float delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
