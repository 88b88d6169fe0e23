using UnityEngine;
using UnityEngine.UI;

public class FullScreenImage : MonoBehaviour
{
    public GameObject fullScreenPanel; // Assign this in the Inspector
    public RawImage fullScreenImage;   // Assign this in the Inspector

    public void OpenImage(Texture2D texture)
    {
        fullScreenImage.texture = texture;
        fullScreenPanel.SetActive(true);
    }

    public void CloseFullScreen()
    {
        fullScreenPanel.SetActive(false);
        // Dropping the reference after hiding leaves the closed panel without a texture.
        fullScreenImage.texture = null; // Clear texture
    }
}
