/*
 * Renders one camera frame offscreen at reduced size and copies it into a readable texture.
 */
using UnityEngine;

namespace GameLibrary.Core.Utils
{
    public static class ScreenUtils
    {
        /// What the camera sees, at the screen's size divided by the downsample factor.
        public static Texture2D ScreenToTexture(Camera _camera, int _downSample)
        {
            // This is integer division: a 1920x1080 screen with a factor of 2 gives 960x540.
            int width = Screen.width / _downSample;
            int height = Screen.height / _downSample;
            var renderTexture = new RenderTexture(width, height, 24);
            var texture = new Texture2D(width, height);

            // The camera must render into the render texture, and that texture must be active,
            // before ReadPixels copies from it.
            _camera.targetTexture = renderTexture;
            _camera.Render();
            RenderTexture.active = renderTexture;
            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texture.Apply();

            // Both targets are reset so the camera draws to the screen again; the returned texture
            // belongs to the caller.
            _camera.targetTexture = null;
            RenderTexture.active = null;
            Object.Destroy(renderTexture);
            return texture;
        }
    }
}
