// Stand-in for the Unity engine's built-in components and assets. There is no physics and no
// drawing: colliders, rigidbodies, cameras, lights, audio, animators and renderers keep the values
// set on them. Art (textures, sprites, audio clips) is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A unit box about the object's position, scaled with it.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Bounds bounds
        {
            // Ignores any collider center, size or rotation, unlike Unity, whose bounds is the
            // world-space box around the collider's own shape.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class SphereCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        public bool inflateMesh;
        public float skinWidth;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>
    /// What the host hands to OnCollisionEnter: the other body, the speed of the hit and where it
    /// touched.
    /// </summary>
    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity)
        {
            transform = other.transform;
            this.relativeVelocity = relativeVelocity;
            // The contact point is the other object's position, unlike Unity, where it lies on the
            // touching surfaces.
            contacts = new[] { new ContactPoint { point = other.transform.position } };
        }

        public Transform transform { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }

    public enum CameraClearFlags
    {
        Skybox,
        SolidColor,
        Nothing
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode
    {
        Linear
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only sets the flag, which stays true until Stop. In Unity, isPlaying turns false
            // once a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Remembers its parameters, the state last played and its triggers.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion = true;
        public string currentState;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName) => currentState = stateName;

        public override string ToString()
        {
            List<string> all = new List<string>();
            foreach (KeyValuePair<string, object> p in parameters)
            {
                all.Add(p.Key + "=" + p.Value);
            }
            return string.Join(", ", all) + (currentState == null ? "" : " state=" + currentState);
        }
    }

    public class Animation : Behaviour
    {
        public void Play()
        {
        }
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material
    {
        readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetTexture(string name, Texture2D value) => textures[name] = value;

        public override string ToString()
        {
            List<string> all = new List<string>();
            foreach (KeyValuePair<string, Texture2D> t in textures)
            {
                all.Add(t.Key + "=" + t.Value.name);
            }
            return string.Join(", ", all);
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
