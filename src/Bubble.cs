/*
 * Moves a spawned bubble upward once Float is called, and destroys it after _desapwnInSeconds of
 * floating; until then FixedUpdate returns at once, so its age only counts while it floats.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    [SerializeField] private float _moveSpeed = 1f;
    [SerializeField] private int _desapwnInSeconds = 3;

    private float _age = 0;

    private bool _isFloating;

    private void FixedUpdate()
    {
        if (!_isFloating)
        {
            return;
        }
        
        transform.position += Vector3.up * (_moveSpeed * Time.fixedDeltaTime);
        
        _age += Time.deltaTime;
        if (_age >= _desapwnInSeconds)
        {
            Destroy(gameObject);
        }
    }

    public void Float()
    {
        _isFloating = true;
    }
}
