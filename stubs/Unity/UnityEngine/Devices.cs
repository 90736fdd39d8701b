// Stand-ins for Unity's renderer, audio and Android bridge (UnityEngine: Camera, RenderTexture, Texture2D, Sprite,
// SpriteRenderer, AudioSource, AudioClip, AndroidJavaClass, AndroidJavaObject), written here from the game's callers.
// Plain: the camera renders its background colour, audio keeps its volume and plays nothing, Android calls are logged.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        public RenderTexture targetTexture { get; set; }

        // The camera tagged MainCamera.
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>
        /// No objects are drawn, and with no targetTexture nothing happens at all, where Unity
        /// would render to the screen.
        /// </summary>
        public void Render()
        {
            if (targetTexture != null)
            {
                Array.Fill(targetTexture._pixels, backgroundColor);
            }
        }
    }

    public class RenderTexture : Object
    {
        internal readonly Color[] _pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public static RenderTexture active { get; set; }
        public int width { get; }
        public int height { get; }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;

        /// <summary>
        /// format and mipChain are ignored: pixels are kept as Color values and no mipmaps exist.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        // Reads the active render texture into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Unity reads from the screen when RenderTexture.active is null; here a null active
            // texture throws a NullReferenceException.
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    _pixels[(destY + y) * width + destX + x] = from._pixels[((int)source.y + y) * from.width + (int)source.x + x];
                }
            }
        }

        // A real PNG: 8-bit RGB, rows bottom-up in Unity become top-down in the file.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = _pixels[y * width + x];
                        zlib.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b) });
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static byte Byte(float value) => (byte)Math.Round(Mathf.Clamp01(value) * 255f);

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeAndData = type.Select(ch => (byte)ch).Concat(data).ToArray();
            stream.Write(BigEndian(data.Length));
            stream.Write(typeAndData);
            stream.Write(BigEndian((int)Crc32(typeAndData)));
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept: unlike Unity, no sample data of the given length, channels or
        /// frequency is allocated.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public void Play() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class AndroidJavaObject
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Debug.Log("Android: new " + className + Arguments(args));
        }

        // A Java class, or a call's result: nothing the game creates, so nothing is logged.
        protected AndroidJavaObject(string className)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args) => Debug.Log("Android: " + _className + "." + methodName + Arguments(args));

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(_className + "." + methodName + "()");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(_className + "." + methodName + "()");
        }

        public T GetStatic<T>(string fieldName) => Result<T>(_className + "." + fieldName);

        public override string ToString() => _className;

        /// <summary>
        /// These are made-up results, not Unity's Java calls: a string result is the called name,
        /// such as "cls.method()", a Java object result wraps that name, and any other type gets
        /// its default.
        /// </summary>
        private static T Result<T>(string name)
        {
            object result = typeof(T) == typeof(string) ? name : typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? new AndroidJavaObject(name) : default(T);
            return (T)result;
        }

        private static string Arguments(object[] args) => "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null")) + ")";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
