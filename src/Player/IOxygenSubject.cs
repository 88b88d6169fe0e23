/*
 * Lets handlers follow oxygen changes. Each call gives the change, the current value and a
 * normalized value.
 */
namespace Player
{
    public interface IOxygenSubject
    {
        public delegate void OxygenChangedEvent(float delta, float currentValue, float normalizedValue);

        void RegisterToOxygenChangedEvent(OxygenChangedEvent handler);
        void UnRegisterToOxygenChangedEvent(OxygenChangedEvent handler);
    }
}
