// Stand-in for the Unity engine's web requests and textures (Unity can't be had here): WWW fetches
// in the background with Mono's WebClient (which honours http_proxy) or reads a file:/// url;
// textures keep their pixels in a System.Drawing bitmap, so PNGs are real.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        public readonly string url;
        readonly Task<byte[]> fetch;

        public WWW(string url)
        {
            this.url = url;
            fetch = url.StartsWith("file://")
                ? Task.Run(() => File.ReadAllBytes(url.Substring("file://".Length)))
                : new WebClient().DownloadDataTaskAsync(url);
        }

        public bool isDone { get { return fetch.IsCompleted; } }
        public string error { get { return isDone && fetch.Exception != null ? fetch.Exception.GetBaseException().Message : null; } }
        public byte[] bytes { get { return fetch.Result; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get { using (var stream = new MemoryStream(bytes)) return new Texture2D(new Bitmap(stream)); }
        }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        readonly Bitmap bitmap;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = true)
            : this(new Bitmap(width, height, format == TextureFormat.RGB24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb)) { }

        internal Texture2D(Bitmap bitmap)
        {
            this.bitmap = bitmap;
            width = bitmap.Width;
            height = bitmap.Height;
        }

        /// <summary>Reads from the active render target, or the screen; nothing is rendered, so both are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            using (Graphics g = Graphics.FromImage(bitmap)) g.FillRectangle(Brushes.Black, destX, destY, source.width, source.height);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Only the rect is kept; the texture and pivot are dropped, unlike Unity, whose sprite
            // keeps both.
            return new Sprite { rect = rect };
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
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
