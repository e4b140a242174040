// Stand-in for Unity's textures, sprites, materials and resources, written from this project's calls.
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>y counts from the bottom row.</summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>
        /// In GetPixel above, coordinates out of range read a neighbouring row or throw, while
        /// Unity clamps or repeats them according to the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>Decodes PNG or JPEG and takes the image's own size.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            // This always returns true, while Unity's LoadImage returns false for data it cannot
            // decode.
            return true;
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                }
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        static byte ToByte(float v) => (byte)System.Math.Round(System.Math.Clamp(v, 0f, 1f) * 255);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite always stands for the whole texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Component { }

    public static class RectTransformUtility
    {
        /// <summary>The screen point less the rect's world position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera, rotation and scale are ignored and the call always reports success,
            // where Unity returns false for a point that misses the rectangle's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        /// <summary>A prefab the host registered, or a picture under Assets/Resources named without its extension.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                if (!loaded.TryGetValue(path, out GameObject prefab))
                {
                    if (!Player.prefabs.TryGetValue(path, out var build)) return null;
                    prefab = build();
                    Player.roots.Remove(prefab.transform);
                    prefab.prefabBuilder = build;
                    loaded[path] = prefab;
                }
                return prefab as T;
            }
            foreach (string ext in new[] { ".png", ".jpg", ".jpeg" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                var texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                return texture as T;
            }
            return null;
        }
    }
}
