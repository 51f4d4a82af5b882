// Stand-in for Unity (UnityEngine and its Networking, Addressables and ResourceManagement
// modules): the objects, components, maths and texture types that the plugin calls, with Unity's
// rules for Awake and for copying a hierarchy. There is no renderer, network or player loop here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies a GameObject's whole hierarchy into the scene, so that each behaviour of the copy
        /// wakes.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Copy(original.name + "(Clone)", false);
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Set on the game's assets and on prefab copies: they are not in the scene, so nothing in
        /// them wakes.
        /// </summary>
        internal bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            if (!isPrefab)
            {
                Send(component, "Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Calls the method of that name on each behaviour of this object, as Unity finds Awake and
        /// FixedUpdate by name.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                Send(component, methodName);
            }
        }

        private static void Send(Component component, string methodName)
        {
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
        }

        /// <summary>
        /// Unity's copy: the whole hierarchy with its components, each field that points into the
        /// hierarchy pointed at its copy, and assets (ScriptableObjects) shared. A copy put into the
        /// scene wakes; a prefab copy doesn't.
        /// </summary>
        internal GameObject Copy(string copyName, bool asPrefab)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(null, copies, asPrefab);
            copy.name = copyName;
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object targetCopy))
                        {
                            field.SetValue(component, targetCopy);
                        }
                    }
                }
            }
            if (!asPrefab)
            {
                foreach (GameObject gameObject in copies.Values.OfType<GameObject>())
                {
                    gameObject.SendMessage("Awake");
                }
            }
            return copy;
        }

        private GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies, bool asPrefab)
        {
            GameObject copy = new GameObject(name) { isPrefab = asPrefab };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component componentCopy = (Component)component.Clone();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.CopyTree(copy.transform, copies, asPrefab);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Unity logs the message; here it is written out as a line.
        /// </summary>
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; }
        public float y { get; }
        public float width { get; }
        public float height { get; }
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Point = 0
    }

    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private readonly int width;
        private readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Row y = 0 is the bottom row of the texture.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        /// <summary>
        /// Unity uploads the pixels to the graphics card here; there is none, and GetPixel reads
        /// what SetPixel wrote, as in Unity.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot and pixels per unit only place the sprite on screen, which no renderer does here.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}

namespace UnityEngine.Networking
{
    public class NetworkIdentity : MonoBehaviour
    {
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        /// <summary>
        /// Loads the game's asset at that address (RoR2.GameContent holds the game's content).
        /// </summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            return new AsyncOperationHandle<TObject>((TObject)(object)RoR2.GameContent.assets[(string)key]);
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        private readonly TObject result;

        internal AsyncOperationHandle(TObject result)
        {
            this.result = result;
        }

        public TObject WaitForCompletion()
        {
            return result;
        }
    }
}
