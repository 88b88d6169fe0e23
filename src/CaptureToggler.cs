using Infra;
using SceneManagment;
using UnityEngine;

/// <summary>
/// Switches between the capture view, where the default camera renders into a texture, and normal
/// on-screen play.
/// </summary>
public class CaptureToggler : MonoBehaviour
{
    [SerializeField] private GameObject captureView;
    [SerializeField] private CaptureController captureController;
    [SerializeField] private Camera _defaultCamera;
    [SerializeField] private Camera _captureCamera;
    [SerializeField] private RenderTexture _captureTexture;
    [SerializeField] private WindowManager windowManager;
    
    private bool _isOn;
    private IGameStateSubject _gameStateSubject;

    public void Init(IGameStateSubject gameStateSubject)
    {
        _gameStateSubject = gameStateSubject;
        _gameStateSubject.RegisterToGameEndedEvent(HandleGameOver);
    }
    
    private void Awake()
    {
        // Starts with the capture view hidden and the capture camera off.
        Toggle(false);
        windowManager.AddWindow(captureView);
    }

    private void OnEnable()
    {
        InputProxyDispatcher.RegisterToCaptureTogglePressed(HandleCaptureTogglePressed);
    }

    private void OnDisable()
    {
        InputProxyDispatcher.UnregisterToCaptureTogglePressed(HandleCaptureTogglePressed);
    }
    
    private void HandleGameOver()
    {
        Toggle(false);
    }

    void HandleCaptureTogglePressed()
    {
        Toggle(!_isOn);
    }

    private void Toggle(bool isOn)
    {
        // Opening is refused while any registered window is active; closing always goes through.
        if (isOn && windowManager.IsWindowOpen)
        {
            return;
        }
        captureView.SetActive(isOn);
        _isOn = isOn;

        // CaptureController ignores capture input while this is false, so pictures are only
        // possible with the view open.
        captureController.IsOn = isOn;

        if (isOn)
        {
            // If camera view is on — make sure both cameras are active
            _defaultCamera.enabled = true; // Keep enabled so you see the render
            _defaultCamera.targetTexture = _captureTexture; // Keep rendering into texture

            _captureCamera.enabled = true; // Keep capturing
        }
        else
        {
            // If camera view is off — only show gameplay camera

            // Turn the default camera to render to screen
            _defaultCamera.enabled = true;  
            _defaultCamera.targetTexture = null; // Now show it on screen

            _captureCamera.enabled = false; // Stop capturing
        }
    }
}
