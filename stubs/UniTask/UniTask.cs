// Stand-in for UniTask (Cysharp.Threading.Tasks), written from this project's calls: an awaitable
// async return type over Task, Forget, WaitForSeconds counted in game time, and Task.AsUniTask.
// Continuations come back on the frame through the engine's SynchronizationContext.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        internal readonly Task task;

        public UniTask(Task task)
        {
            this.task = task;
        }

        public TaskAwaiter GetAwaiter() => (task ?? Task.CompletedTask).GetAwaiter();

        /// <summary>Game time, checked once a frame; the token cancels the wait.</summary>
        public static async UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false, CancellationToken cancellationToken = default)
        {
            // The ignoreTimeScale argument is ignored in this stub, so the wait always counts
            // scaled Time.time; UniTask, given true, counts unscaled time instead, so a paused or
            // slowed time scale would still run the wait at full speed.
            float end = Time.time + duration;
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (Time.time >= end) return;
                await Task.Yield();
            }
        }
    }

    public static class UniTaskExtensions
    {
        /// <summary>Runs the task unobserved; an exception other than cancellation is printed.</summary>
        public static async void Forget(this UniTask task)
        {
            try
            {
                await task;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static UniTask AsUniTask(this Task task) => new UniTask(task);
    }
}

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder inner;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { inner = AsyncTaskMethodBuilder.Create() };

        public UniTask Task => new UniTask(inner.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => inner.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => inner.SetStateMachine(stateMachine);

        public void SetResult() => inner.SetResult();

        public void SetException(Exception exception) => inner.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => inner.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
