// Stand-in for the Unity engine's built-in components, written from what the game's scripts and the
// start call. It is not the engine: sound, animation, particles and UI only hold their values, since
// there is no renderer and no sound device.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sphere of this radius around the object's position.</summary>
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    /// <summary>When not kinematic it falls with gravity and moves by its velocity.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip clip;

        public void Play() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Animator : Behaviour
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();

        public static int StringToHash(string name) => name.GetHashCode();
        public void SetFloat(int id, float value) => floats[id] = value;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Sprite : Object { }

    public class Halo : Behaviour { }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Plain navigation with no navmesh: the frame loop turns the velocity toward the destination at
    /// speed and acceleration, moves by it, and faces where it moves when updateRotation is set.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8, radius = 0.5f;
        public bool updateRotation = true;
        public Vector3 velocity, destination;
        internal bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
