// Stand-in for Unity's assets and scene components (Texture2D, Sprite, Material, Renderer, Light,
// BoxCollider, Canvas), its Android bridge, scene loading and VR tracking. Art is a blank
// placeholder: nothing is drawn; the Android and VR calls print what was asked. Not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps assets and scene components as plain fields; Android, scene-loading and VR calls only
    /// log, and GetStatic returns the type's default.
    /// </summary>
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are ignored; Unity cuts the sprite from that region of the texture.
            return new Sprite { name = texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class BoxCollider : Component
    {
        public Vector3 size;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string field)
        {
            Debug.Log("Android: " + className + "." + field);
            return default(T);
        }

        public void CallStatic(string method, params object[] args)
        {
            Debug.Log("Android: " + className + "." + method + "(" + args.Length + " arguments)");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Debug.Log("SceneManager: LoadScene " + sceneName); }
    }
}

namespace UnityEngine.VR
{
    public static class InputTracking
    {
        public static void Recenter() { Debug.Log("InputTracking: Recenter"); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
