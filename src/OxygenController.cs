/*
 * Forwards each oxygen change from the subject passed to Init to the view, using only the 0 to 1
 * fraction; OnDisable unsubscribes, so Init must have run first.
 */
using Player;
using UnityEngine;

public class OxygenController : MonoBehaviour
{
    [SerializeField] private OxygenView _oxygenView;

    private IOxygenSubject _oxygenSubject;
    
    public void Init(IOxygenSubject oxygenSubject)
    {
        _oxygenSubject = oxygenSubject;
        _oxygenSubject.RegisterToOxygenChangedEvent(OnOxygenChanged);
    }
    
    private void OnDisable()
    {
        _oxygenSubject.UnRegisterToOxygenChangedEvent(OnOxygenChanged);
    }
    
    private void OnOxygenChanged(float delta, float currentValue, float normalizedValue)
    {
        _oxygenView.UpdateOxygenLevel(normalizedValue);
    }
}
