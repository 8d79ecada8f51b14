// Stand-in for the Unity engine, which can't be had here: colliders, the character controller, and an animator, sound, camera,
// canvas and renderer with no output of their own.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, int> triggers = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetTrigger(string name) => triggers[name] = Time.frameCount;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;

        // A trigger holds for the frame in which it was set, as if the state machine took it then.
        public bool GetBool(string name) => triggers.TryGetValue(name, out int frame) && frame + 1 >= Time.frameCount;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float start;

        public bool isPlaying => playing && (loop || time < clip.length);
        public float time => Time.time - start;

        public void Play()
        {
            playing = true;
            start = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    public class Canvas : Behaviour
    {
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material[] materials;

        public Material sharedMaterial
        {
            get => materials[0];
            set => materials[0] = value;
        }
    }

    // A box of its size centred on its object's position.
    public class Collider : Component
    {
        /// <summary>
        /// Here size lives on Collider itself; in Unity the base Collider has no size and
        /// BoxCollider holds it.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider other, Vector3 at)
        {
            Vector3 d = at - other.transform.position, reach = (size + other.size) * 0.5f;
            return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // Moves, then meets each solid collider that it newly overlaps: from above it stands on it, else it goes no further sideways.
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            isGrounded = false;
            foreach (var other in Engine.Colliders())
            {
                if (other == this || other.isTrigger || Overlaps(other, from) || !Overlaps(other, to))
                {
                    continue;
                }
                float top = other.transform.position.y + other.size.y / 2;
                if (from.y - size.y / 2 >= top - 0.001f)
                {
                    to.y = top + size.y / 2;
                    isGrounded = true;
                }
                else
                {
                    to.x = from.x;
                    to.z = from.z;
                }
                Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = other.gameObject });
            }
            transform.position = to;
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }

    public class Collision
    {
    }
}
