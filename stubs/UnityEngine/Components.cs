/*
 * Stand-in for the engine's built-in components and assets, kept as plain state: physics bodies,
 * colliders and joints (no simulation; Engine.Contact reports a contact as the physics engine
 * would), renderers, animator, audio (PlayOneShot logs the clip), camera, canvas and the assets,
 * with the text assets of Resources read from a Resources folder beside the program.
 */
using System;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Reports a contact between two objects: OnTriggerEnter2D to both where a collider is a trigger, else OnCollisionEnter2D.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return;
            if (ca.isTrigger || cb.isTrigger)
            {
                a.SendMessage("OnTriggerEnter2D", cb, SendMessageOptions.DontRequireReceiver);
                b.SendMessage("OnTriggerEnter2D", ca, SendMessageOptions.DontRequireReceiver);
                return;
            }
            a.SendMessage("OnCollisionEnter2D", new Collision2D(b), SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnCollisionEnter2D", new Collision2D(a), SendMessageOptions.DontRequireReceiver);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class BoxCollider : Component { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) => mainTexture = source.mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] bool instanced;

        /// <summary>This renderer's own material, copied from the shared one the first time it is read.</summary>
        public Material material
        {
            get
            {
                if (!instanced) m_Material = m_Material == null ? new Material() : new Material(m_Material);
                instanced = true;
                return m_Material;
            }
            set { m_Material = value; instanced = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>The name of the state last played.</summary>
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Debug.Log("[sound] " + clip.name);
        }
        public void Stop() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class TextMesh : Component
    {
        public string text;
        public float characterSize = 1f;
        public TextAnchor anchor;
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    /// <summary>The assets bundled with the game: a text asset is a file of that name, any extension, in the Resources folder.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] files = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder, path + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset(System.IO.File.ReadAllText(files[0])) as T;
        }
    }
}
