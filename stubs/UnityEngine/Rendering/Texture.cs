// Stand-in for UnityEngine's Texture, Texture2D and Sprite (part of the plain Unity engine stand-in, see README):
// blank placeholders with a size; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int _width, int _height)
        {
            m_Width = _width;
            m_Height = _height;
        }

        // the pixels stay blank: nothing is drawn
        public void ReadPixels(Rect _source, int _destX, int _destY)
        {
        }

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads pixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
    }
}
