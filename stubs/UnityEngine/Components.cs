// Stand-in for the engine's built-in components and assets.
// Nothing is rendered or heard: renderers, materials, sounds and animations keep the values they are
// given; cameras map points for an orthographic view; 2D colliders measure their box or circle bounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public bool isOrthoGraphic { get { return orthographic; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Scene())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Maps as an orthographic camera facing along z with no rotation, whatever orthographic is
        /// set to; Unity's camera also applies its rotation and, when set to perspective, a
        /// perspective projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x + HalfWidth) / (2 * HalfWidth) * Screen.width,
                (p.y - c.y + orthographicSize) / (2 * orthographicSize) * Screen.height, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x - HalfWidth + s.x / Screen.width * 2 * HalfWidth,
                c.y - orthographicSize + s.y / Screen.height * 2 * orthographicSize, c.z + s.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(string name = "Material") { this.name = name; }
        public void SetTexture(string property, Texture texture) { properties[property] = texture; }
        public void SetColor(string property, Color color) { properties[property] = color; }
        public void SetTextureOffset(string property, Vector2 offset) { properties[property + "_ST"] = offset; }
    }

    public class Sprite : Object
    {
        public Sprite(string name = "Sprite") { this.name = name; }
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 }

    /// <summary>Blank pixels: read from a screen that draws nothing, encoded as a real PNG.</summary>
    public class Texture2D : Texture
    {
        readonly int width, height;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in head.Skip(4).Concat(data))
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail);
        }
    }

    public enum FFTWindow { BlackmanHarris }

    /// <summary>Keeps its play and mute state; its spectrum is silence.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Starts playing at once and ignores the delay, whereas Unity's PlayDelayed starts the
        /// clip only after that many seconds.
        /// </summary>
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) { return new float[numSamples]; }
    }

    public class AnimationState
    {
        public float speed = 1;
        public float time;
        /// <summary>Clips are blank placeholders of one second.</summary>
        public float length = 1;
        internal bool playing;
    }

    /// <summary>Plays its clips' time forward or backward by their speed; a clip is made on first use.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> States { get { return states ?? (states = new Dictionary<string, AnimationState>()); } }

        /// <summary>
        /// Unity returns null for a clip the component does not have; here the lookup adds a
        /// one-second clip instead.
        /// </summary>
        public AnimationState this[string clip]
        {
            get
            {
                if (!States.TryGetValue(clip, out AnimationState s)) States[clip] = s = new AnimationState();
                return s;
            }
        }

        public bool isPlaying { get { return States.Values.Any(s => s.playing); } }
        /// <summary>
        /// Plays the first clip looked up so far, or a new unnamed one, whereas Unity's Play()
        /// plays the component's default clip.
        /// </summary>
        public bool Play() { return Play(States.Keys.FirstOrDefault() ?? ""); }

        /// <summary>
        /// An unknown clip plays as a new one-second clip and true is returned, whereas Unity logs
        /// an error and returns false; other clips also keep playing, whereas Unity's default play
        /// mode stops clips on the same layer.
        /// </summary>
        public bool Play(string clip)
        {
            AnimationState s = this[clip];
            if (s.speed >= 0 && s.time >= s.length) s.time = 0;
            if (s.speed < 0 && s.time <= 0) s.time = s.length;
            s.playing = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States.Values) { s.playing = false; s.time = 0; }
        }

        void Update()
        {
            foreach (AnimationState s in States.Values.Where(s => s.playing))
            {
                s.time = Mathf.Clamp(s.time + s.speed * Time.deltaTime, 0, s.length);
                if (s.time == (s.speed >= 0 ? s.length : 0)) s.playing = false;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour
    {
        internal Vector2 Center { get { return transform.position; } }

        /// <summary>
        /// Colliders that are neither boxes nor circles, such as PolygonCollider2D, overlap as a
        /// circle of radius 0.5 grown by scale, not by their own shape as in Unity.
        /// </summary>
        internal virtual float Radius { get { return Scaled(0.5f); } }

        /// <summary>A radius grown by the larger of the transform's x and y scales.</summary>
        protected float Scaled(float radius)
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D boxA && b is BoxCollider2D boxB)
                return boxA.Corners().Any(boxB.Contains) || boxB.Corners().Any(boxA.Contains);
            if (a is BoxCollider2D box) return box.Touches(b);
            if (b is BoxCollider2D box2) return box2.Touches(a);
            return Vector3.Distance(a.Center, b.Center) < a.Radius + b.Radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius { get { return Scaled(radius); } }
    }

    public class PolygonCollider2D : Collider2D { }

    /// <summary>A box turned by the transform's z angle.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2); } }
        Vector2 Local(Vector2 p) { return Transform.Turn((Vector3)p - (Vector3)Center, -transform.eulerAngles.z); }

        internal bool Contains(Vector2 p)
        {
            Vector2 l = Local(p), h = Half;
            return Math.Abs(l.x) <= h.x && Math.Abs(l.y) <= h.y;
        }

        internal IEnumerable<Vector2> Corners()
        {
            Vector2 h = Half;
            foreach (int sx in new[] { -1, 1 })
                foreach (int sy in new[] { -1, 1 })
                    yield return (Vector2)((Vector3)Center + Transform.Turn(new Vector3(sx * h.x, sy * h.y), transform.eulerAngles.z));
        }

        internal bool Touches(Collider2D circle)
        {
            Vector2 l = Local(circle.Center), h = Half;
            Vector2 nearest = new Vector2(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y));
            return Vector3.Distance(l, nearest) < circle.Radius;
        }
    }

    /// <summary>Keeps the fields of a web form.</summary>
    public class WWWForm
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields[fieldName] = contents; }
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
    }
}
