/*
 * Moves a fish through swappable states that share a base holding the fish and its current
 * direction. The wandering state runs an async loop that builds a 3 to 5 point Catmull-Rom path
 * from the fish's position. It tweens the fish along the path, turns it toward each next point,
 * and sometimes reverses its direction. Each frame, that state also checks the player's distance
 * and hands over to the flee state. The flee state tweens the fish straight away from the player
 * and repeats while the player stays within the threshold, then asks the fish to return to its
 * default state. Each Exit cancels a token or sets a flag that the state's async code checks.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DefaultNamespace
{
    /// <summary>
    /// The values are -1 and +1, so casting to int gives the sign of the x step in GetNextTarget.
    /// </summary>
    public enum MoveDirection
    {
        Left = -1,
        Right = +1
    }

    public abstract class FishState
    {
        protected BaseFish fish;
        public MoveDirection CurrentMoveDirection;
        private FishMovementSettings settings;

        public abstract void Enter();
        public abstract void OnUpdate();
        public abstract void Exit();

        public FishState(BaseFish fish)
        {
            this.fish = fish;
            settings = fish.movementSettings;
        }
    }
    public class DefaultFishMovementState : FishState
    {
        private CancellationTokenSource cts;
        private float progress;
        private FishDefaultMovementSettings settings;
        private Player player;

        private Tween activeTween;
        private Tween rotateTween;
        public DefaultFishMovementState(BaseFish fish) : base(fish)
        {
            settings = fish.movementSettings as FishDefaultMovementSettings;
            player = fish.player;
        }
        
        public override void Enter()
        {
            cts = new CancellationTokenSource();
            // Random.Range with ints excludes the upper bound, so this gives 0 or 1, an even
            // chance of either direction.
            CurrentMoveDirection = Random.Range(0,2) == 1 ? MoveDirection.Left : MoveDirection.Right;
            FishAround(cts.Token).Forget();
        }

        public override void OnUpdate()
        {
            if(settings.doesRunAway)
            {
                // When there is no player, the distance counts as 100, so no flight starts unless
                // the threshold is at least 100.
                float distanceFromPlayer = (player?.transform.position - fish.transform.position)?.magnitude ?? 100f;
                if (distanceFromPlayer <= settings.RunAwayThreshold)
                {
                    fish.SetState(new FishRunningAwayState(fish, player));
                }
            }
        }

        /// <summary>
        /// Killing the tween ends the pending await in FishAround, and cancelling the token makes
        /// the while check fail, so the loop stops.
        /// </summary>
        public override void Exit()
        {
            activeTween?.Kill();
            cts?.Cancel();
            cts?.Dispose();
            progress = 0f;
        }
        
        private async UniTask FishAround(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                // The upper bound is excluded, so a path has 3 to 5 points, and the first point is
                // the fish's current position.
                Vector3[] waypoints = GetWaypoints(fish.transform.position, Random.Range(3,6));
                // The time between waypoints times the segment count: 4 waypoints at 5 seconds
                // each give 15 seconds.
                float duration = Random.Range(settings.minPathDuration, settings.maxPathDuration) * (waypoints.Length - 1);
                
                // DOTween passes the index of the waypoint just reached. With 4 waypoints,
                // reaching index 3 leaves no next point, so the guard returns.
                activeTween = fish.transform.DOPath(waypoints, duration, PathType.CatmullRom).SetEase(Ease.InOutSine).OnWaypointChange((value) =>
                {
                    if (value + 1 >= waypoints.Length)
                        return;
                    Vector3 nextWaypoint = waypoints[value + 1];
                    RotateToTarget(nextWaypoint);
                });

                await activeTween.Play().AsyncWaitForCompletion();
                activeTween = null;
                
                // The int range gives 1 to 99. With flipFrequency 50, values 1 through 50 flip,
                // which is 50 of 99 outcomes; at 99 or above the fish always flips.
                if (Random.Range(1, 100) <= settings.flipFrequency)
                {
                    FlipDirection();
                }
            }
        }
        
        /// <summary>
        /// Each point is built from the one before it, so the x offsets add up along the path.
        /// </summary>
        private Vector3[] GetWaypoints(Vector3 currentPosition, int waypointCount)
        {
            Vector3[] waypoints = new Vector3[waypointCount];
            waypoints[0] = currentPosition;
            for (int i = 1; i < waypointCount; i++)
            {
                waypoints[i] = GetNextTarget(waypoints[i-1]);
            }
            return waypoints;
        }
        
        private Vector3 GetNextTarget(Vector3 from)
        {
            // This picks an angle between -π/2 and π/2, which keeps each sine within its rising
            // half-wave.
            progress = Random.Range(Mathf.PI / 2, -Mathf.PI / 2);
            float sine1 = Mathf.Sin(progress * settings.sineWaveMultiplier1);
            float sine2 = Mathf.Sin(progress * settings.sineWaveMultiplier2) * settings.sineWaveAmplitude;
            
            float lerp = Random.Range(0f, 1f);
            // Height is measured from the fish's y when the path is built, not from the previous
            // waypoint. With the defaults, sine1 lies in [-1, 1], sine2 scales by 2, and the lerp
            // picks a value between them.
            float height = Mathf.Lerp(sine1, sine2, lerp) + fish.transform.position.y;
            // With Left and speed 5, each waypoint is 5 units further in -x. The y is then
            // replaced, and z stays the same.
            var target = from + new Vector3((int)CurrentMoveDirection * settings.speed, 0f, 0f);
            target.y = height;
            
            return target;
        }

        private void FlipDirection()
        {
            CurrentMoveDirection = CurrentMoveDirection == MoveDirection.Right ? MoveDirection.Left : MoveDirection.Right;
        }

        private void RotateToTarget(Vector3 target)
        {
            rotateTween?.Kill();
            
            var lookRotation = Quaternion.LookRotation(target - fish.transform.position);
            // Killing the previous rotation keeps two tweens from fighting. The final rotation
            // faces the target and then adds 90° about Y, reached over one second.
            rotateTween = fish.transform.DORotateQuaternion(lookRotation * Quaternion.Euler(0f, 90, 0f), 1f).SetEase(Ease.InOutSine);
        }
    }

    public class FishRunningAwayState : FishState
    {
        private Player player;
        private FishDefaultMovementSettings Settings;
        private bool hasExited;

        public FishRunningAwayState(BaseFish fish, Player player) : base(fish)
        {
            this.player = player;
            Settings = fish.movementSettings as FishDefaultMovementSettings;
        }

        /// <summary>
        /// Keeps fleeing while the player stays within the threshold, then hands back to wandering;
        /// stops once the state has exited, as when the fish is destroyed.
        /// </summary>
        public override async void Enter()
        {
            // The first flee always runs, even if the player has already moved out of range.
            await RunAway();
            if (hasExited) return;
            float distance = (player.transform.position - fish.transform.position).magnitude;
            while (distance <= Settings.RunAwayThreshold)
            {
                await RunAway();
                if (hasExited) return;
                distance = (player.transform.position - fish.transform.position).magnitude;
            }
            
            fish.SwitchToDefaultState();
        }

        public override void OnUpdate()
        {
        }

        private UniTask RunAway()
        {
            // OutExpo starts fast and eases into the target over RunAwayTimeSecs.
            return fish.transform.DOMove(GetRunAwayTarget(), Settings.RunAwayTimeSecs).SetEase(Ease.OutExpo)
                .AsyncWaitForCompletion().AsUniTask();
        }
        
        public override void Exit()
        {
            // Enter checks this flag after each await, so an exited state does not start another
            // flee or switch the fish's state.
            hasExited = true;
        }

        /// <summary>
        /// The target is the fish's position pushed along the unit vector from the player, scaled
        /// by RunAwayDistance. With the player at the origin, the fish at (3,4,0) and a distance of
        /// 10, the target is (9,12,0). If the fish and player share a position, the normalized
        /// vector is zero and the target is the fish's own position.
        /// </summary>
        private Vector3 GetRunAwayTarget()
        {
            var playerPos = player.transform.position;
            var directionFromPlayerToFish = fish.transform.position - playerPos;
            var direction = directionFromPlayerToFish.normalized * Settings.RunAwayDistance;
            return fish.transform.position + direction;
        }
    }
}
