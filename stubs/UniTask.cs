/*
 * Stand-in for UniTask (Cysharp.Threading.Tasks): an awaitable that async methods return, with
 * waits that the stand-in engine's frames resume (Engine.Step): Yield on the next frame, Delay once
 * the summed deltaTime reaches its span, WaitWhile on the first frame its predicate is false. A
 * cancelled token ends a wait on the next frame with OperationCanceledException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Promise promise;

        internal UniTask(Promise promise)
        {
            this.promise = promise;
        }

        public Awaiter GetAwaiter() => new(promise);

        public static UniTask Delay(TimeSpan delay, CancellationToken cancellationToken = default)
        {
            double elapsed = 0;
            // The small margin keeps float frame times that add up to the span from falling short.
            return Wait(() => (elapsed += Time.deltaTime) >= delay.TotalSeconds - 1e-6, cancellationToken);
        }

        /// <summary>
        /// The timing argument is ignored, and the wait ends on the next Engine.Step frame, whereas
        /// UniTask resumes at the player loop timing passed in.
        /// </summary>
        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken) => Wait(() => true, cancellationToken);

        /// <summary>
        /// Timing is ignored here too, where UniTask polls the predicate at the given player loop
        /// timing.
        /// </summary>
        public static UniTask WaitWhile(Func<bool> predicate, PlayerLoopTiming timing, CancellationToken cancellationToken) =>
            Wait(() => !predicate(), cancellationToken);

        /// <summary>Checks done once a frame; an exception it throws ends the task with it.</summary>
        internal static UniTask Wait(Func<bool> done, CancellationToken token)
        {
            Promise promise = new();
            Engine.Waits.Add(() =>
            {
                Exception error = null;
                try
                {
                    token.ThrowIfCancellationRequested();
                    if (!done()) { return false; }
                }
                catch (Exception e)
                {
                    error = e;
                }

                promise.Complete(error);
                return true;
            });
            return new UniTask(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly Promise promise;

            internal Awaiter(Promise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.IsDone;

            public void GetResult()
            {
                if (promise?.Error != null) { ExceptionDispatchInfo.Throw(promise.Error); }
            }

            public void OnCompleted(Action continuation) => promise.OnCompleted(continuation);
            public void UnsafeOnCompleted(Action continuation) => promise.OnCompleted(continuation);
        }
    }

    internal sealed class Promise
    {
        private Action continuation;

        public bool IsDone { get; private set; }
        public Exception Error { get; private set; }

        public void Complete(Exception error)
        {
            Error = error;
            IsDone = true;
            Action next = continuation;
            continuation = null;
            next?.Invoke();
        }

        public void OnCompleted(Action next)
        {
            if (IsDone) { next(); }
            else { continuation += next; }
        }
    }

    public struct UniTaskMethodBuilder
    {
        private Promise promise;
        private Action moveNext;

        public static UniTaskMethodBuilder Create() => new() { promise = new Promise() };

        public UniTask Task => new(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => promise.Complete(null);
        public void SetException(Exception exception) => promise.Complete(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (moveNext == null)
            {
                // Set before the copy, so the boxed state machine's builder holds it too.
                StateMachineBox<TStateMachine> box = new();
                moveNext = box.MoveNext;
                box.stateMachine = stateMachine;
            }

            awaiter.OnCompleted(moveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            AwaitOnCompleted(ref awaiter, ref stateMachine);

        private sealed class StateMachineBox<TStateMachine> where TStateMachine : IAsyncStateMachine
        {
            public TStateMachine stateMachine;
            public void MoveNext() => stateMachine.MoveNext();
        }
    }

    public static class UniTaskExtensions
    {
        /// <summary>Runs the task unawaited; a cancellation is dropped, any other error is thrown where it ends.</summary>
        public static void Forget(this UniTask task)
        {
            UniTask.Awaiter awaiter = task.GetAwaiter();
            Action check = () =>
            {
                // A failure other than cancellation is rethrown here, into the frame or call that
                // ended the task; UniTask's Forget instead passes it to its unobserved-exception
                // handler, which logs it by default.
                try { awaiter.GetResult(); }
                catch (OperationCanceledException) { }
            };
            if (awaiter.IsCompleted) { check(); }
            else { awaiter.OnCompleted(check); }
        }

        public static CancellationToken GetCancellationTokenOnDestroy(this MonoBehaviour behaviour) => behaviour.destroyCancellation.Token;

        public static UniTask WithCancellation<T>(this AsyncOperationHandle<T> handle, CancellationToken token) =>
            UniTask.Wait(() => handle.IsDone && (handle.Error == null ? true : throw handle.Error), token);
    }
}
