// Stand-in for the game engine (UnityEngine), not the engine: parts that only keep what they were
// told (cameras, sound, animation, renderers, particles, colliders), so that a run can show it.
// NavMeshAgent walks straight to its destination.

using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;
        public static Camera main { get { GameObject g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(); return g == null ? null : g.GetComponent<Camera>(); } }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>The clip last played.</summary>
        public AudioClip played;
        public void Play() { if (enabled) played = clip; }
        public void PlayOneShot(AudioClip one) { if (enabled) played = one; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public string playing;
        public void Play(string state) { playing = state; }
    }

    public class Animation : Behaviour
    {
        public string playing;
        public void Play(string state) { playing = state; }
    }

    public class Renderer : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    /// <summary>A sphere trigger: it reaches another collider within the sum of their radii.</summary>
    public class Collider : Component
    {
        public float radius = 1;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        bool going;
        Vector3 destination;

        public void SetDestination(Vector3 target)
        {
            destination = target;
            going = true;
        }

        void Update()
        {
            if (going) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}
