/*
 * Shows oxygen as a rotation of this object about z, tweened linearly over one second with
 * DOTween. UpdateOxygen replays the inspector's testNumber.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OxygenView : MonoBehaviour
{
    [SerializeField] private Slider _oxygenSlider;
    [SerializeField] private GameObject oxygenDial;

    [SerializeField] private float maxOxygen;
    [SerializeField] private float minOxygen;
    
    [SerializeField, Range(0f, 1f)] private float testNumber;
        
    public void UpdateOxygenLevel(float normalizedOxygenLevel)
    {
        // With minOxygen 0 and maxOxygen 180, a level of 0.5 gives 90 degrees.
        float eulerangle = Mathf.Lerp(minOxygen, maxOxygen, normalizedOxygenLevel);
        transform.DORotate(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, eulerangle), 1.0f).SetEase(Ease.Linear);
    }

    public void UpdateOxygen()
    {
        UpdateOxygenLevel(testNumber);
    }
}
