/*
 * Drives a fish through one swappable FishState. Start enters the subclass's default state, each
 * Update first turns the fish to face the state's move direction and then ticks the state, and
 * OnDestroy exits whatever state is current. SetState is the one place where states change, so
 * each state gets Exit before its successor gets Enter.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public abstract class Fish : MonoBehaviour
    {
        private FishState currentState;
        
        public FishMovementSettings movementSettings;
        public Player player;

        protected abstract FishState DefaultFishMovementState();

        void Start()
        {
            SwitchToDefaultState();
        }
        
        public void init(Player player)
        {
            this.player = player;
        }

        public void SwitchToDefaultState()
        {
            SetState(DefaultFishMovementState());
        }

        void Update()
        {
            FlipSpriteToDirection();
            currentState.OnUpdate();
        }

        void OnDestroy()
        {
            currentState.Exit();
        }

        private void FlipSpriteToDirection()
        {
            // Right maps to a yaw of 180 degrees and any other direction to 0; the existing pitch
            // and roll are kept.
            float yRotation = currentState.CurrentMoveDirection == MoveDirection.Right ? 180 : 0;

            Quaternion rotation = transform.rotation;
            rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, yRotation, rotation.eulerAngles.z);
            transform.rotation = rotation;
        }
        
        public void SetState(FishState newState)
        {
            // The null check covers the first call from Start, when no state exists yet.
            currentState?.Exit();
            currentState = newState;
            currentState.Enter();
        }
    }
}
