// Stand-in for the Unity engine (UnityEngine): rendering, physics, animation and particle types.
// Nothing is drawn, simulated, animated or emitted: they hold the values set on them, and the
// calls answer as a working engine would (Animation.Play returns true, Physics.Raycast finds
// nothing). Written from the callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- rendering ----

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader with that name in this stub, unlike Unity, which returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        Material() { }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material((Shader)null);
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        /// <summary>
        /// The mesh passed in is left untouched in this stub, unlike Unity, which fills it with a
        /// snapshot of the renderer's current skinned pose.
        /// </summary>
        public void BakeMesh(Mesh mesh) { }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object c in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)c).enabled && ((Camera)c).tag == "MainCamera") return (Camera)c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        public float orthographicSize { get; set; } = 5;

        // Screen pixels map one to one onto the camera's plane; nothing is projected.
        public Vector3 WorldToScreenPoint(Vector3 position) { return transform.InverseTransformPoint(position) + new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.TransformPoint(position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0)); }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.forward); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
    }

    // ---- physics ----

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Both overloads ignore the ray, distance and layer mask and report no hit with an empty
        /// RaycastHit, unlike Unity, which tests the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
    }

    // ---- animation ----

    public enum WrapMode { Once = 1, Loop = 2 }
    public enum QueueMode { CompleteOthers = 0 }
    public enum AnimationCullingType { AlwaysAnimate = 0 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; set; }
        public float length { get { return clip.length; } }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1;
    }

    // Holds its clips (any clip asked for exists, of length 0) and which one plays; nothing moves.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;

        public AnimationCullingType cullingType { get; set; }

        public AnimationState this[string name]
        {
            // A name with no clip here gets a new state holding an empty clip, unlike Unity, where
            // an unknown animation name gives null.
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                    m_States[name] = state = new AnimationState { clip = new AnimationClip { name = name } };
                return state;
            }
        }

        public AnimationClip GetClip(string name) { return this[name].clip; }
        public bool Play(string animation) { m_Playing = animation; return true; }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { if (m_Playing == null) Play(animation); return this[animation]; }
        public bool IsPlaying(string name) { return m_Playing == name; }
        public void Stop() { m_Playing = null; }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        // Cubic Hermite between neighbouring keys (their tangents are flat), clamped outside them.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float t = (time - a.time) / dt;
                return a.value + (b.value - a.value) * t * t * (3 - 2 * t);
            }
            return keys[keys.Length - 1].value;
        }
    }

    // ---- particles ----

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Clear do nothing in this stub, unlike Unity, which starts emitting or removes
        /// the live particles.
        /// </summary>
        public void Play() { }
        public void Clear() { }
    }
}
