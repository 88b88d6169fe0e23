/*
 * Captures frames from a dedicated camera into a growing in-memory list of textures, shows a white
 * flash overlay that fades out, and exposes the list read-only for the album.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Infra
{
    public class ScreenshotManager : MonoBehaviour
    {
        [SerializeField] 
        private int resolutionWidth = 1920;
        
        [SerializeField] 
        private int resolutionHeight = 1080;
        
        [SerializeField]
        private Camera screenshotCamera;
        
        [SerializeField] 
        private Camera mainCamera;
        
        [SerializeField]
        private Image flashImage;

        private readonly List<Texture2D> _screenshots = new List<Texture2D>(32);
        public IReadOnlyList<Texture2D> Screenshots => _screenshots;

        public void TakeScreenshot(float duration)
        {
            flashImage.color = Color.white;
            // The fade lasts 90% of duration, so 0.45 s for a duration of 0.5.
            flashImage.DOFade(0, duration * 0.9f);

            // ReadPixels copies from the active render texture. The camera's target is therefore
            // made active and rendered before the read, and the active texture is cleared
            // afterwards.
            RenderTexture.active = screenshotCamera.targetTexture;
            screenshotCamera.Render();
        
            // The read rectangle is resolutionWidth by resolutionHeight from the origin, 1920 by
            // 1080 by default.
            var screenshotTexture = new Texture2D(resolutionWidth, resolutionHeight, TextureFormat.RGB24, mipChain: false);
            screenshotTexture.ReadPixels(new Rect(0, 0, resolutionWidth, resolutionHeight), 0, 0);
            screenshotTexture.Apply();
        
            RenderTexture.active = null;
        
            _screenshots.Add(screenshotTexture);
            Debug.Log("Screenshot taken");
        }
    }
}
