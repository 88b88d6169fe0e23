/*
 * Concrete fish whose default state is a DefaultFishMovementState bound to itself.
 */
namespace DefaultNamespace
{
    public class BaseFish : Fish
    {
        protected override FishState DefaultFishMovementState()
        {
            return new DefaultFishMovementState(this);
        }
    }
}
