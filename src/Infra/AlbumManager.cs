/*
 * Shows and hides a UI album of the screenshots held by ScreenshotManager, toggled by the album
 * input event and closed when the game ended event registered in Init fires. Opening rebuilds the
 * album: existing thumbnails are destroyed, then one RawImage button is made per screenshot, and
 * each button opens its texture in the full-screen viewer. When a WindowManager is assigned, the
 * album is added as one of its windows and will not open while a window is open.
 */
using SceneManagment;
using UnityEngine;
using UnityEngine.UI;

namespace Infra
{
    public class AlbumManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject albumObject;

        [SerializeField]
        private RectTransform albumContent;

        [SerializeField]
        private GameObject imagePrefab;
        
        [SerializeField]
        private FullScreenImage fullScreenImage;

        [SerializeField]
        private WindowManager windowManager;
        
        [SerializeField]
        private ScreenshotManager screenshotManager;

        public void Init(IGameStateSubject gameStateSubject)
        {
            gameStateSubject.RegisterToGameEndedEvent(HideAlbum);
        }
        
        private void Start()
        {
            // Without a window manager the album is filled once at start.
            if(windowManager)
            {
                windowManager.AddWindow(albumObject);
            }
            else
            {
                LoadAlbum();
            }
            
            InputProxyDispatcher.RegisterToAlbumPressed(HandleAlbumButton);
        }

        private void OnDisable()
        {
            InputProxyDispatcher.UnregisterToAlbumPressed(HandleAlbumButton);
        }

        private void HandleAlbumButton()
        {
            // Closing locks and hides the cursor again; opening frees and shows it so thumbnails
            // can be clicked.
            if (albumObject.activeSelf)
            {
                HideAlbum();
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else
            {
                if (windowManager && windowManager.IsWindowOpen)
                {
                    return;
                }
                
                LoadAlbum();
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                albumObject.SetActive(true);
            }
        }

        private void OnGameOver()
        {
            HideAlbum();
        }
        
        private void HideAlbum()
        {
            albumObject.SetActive(false);
        }

        private void LoadAlbum()
        {
            // Clearing first keeps thumbnails from piling up over repeated openings.
            UnloadAlbum();
            
            foreach (var texture in screenshotManager.Screenshots)
            {
                var instantiatedImage = Instantiate(imagePrefab, albumContent);
                instantiatedImage.GetComponent<RawImage>().texture = texture;
                // The lambda captures this iteration's texture, so each button opens its own
                // screenshot.
                instantiatedImage.GetComponent<Button>().onClick.AddListener(() =>
                {
                    fullScreenImage.OpenImage(texture);
                });
            }
        }

        private void UnloadAlbum()
        {
            for (int i = 0; i < albumContent.childCount; i++)
            {
                var imageChild = albumContent.GetChild(i);
                // Listeners are removed before Destroy, which is deferred to the end of the frame,
                // so childCount stays the same during the loop.
                imageChild.GetComponent<Button>().onClick.RemoveAllListeners();
                Destroy(imageChild.gameObject);
            }
        }
    }
}
