// Stand-in for UnityEngine.RenderTexture (part of the plain Unity engine stand-in, see README): a blank texture
// that a camera can target; nothing is drawn into it.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int _width, int _height, int _depth)
        {
        }
    }
}
