// Stand-in for UniTask (Cysharp.Threading.Tasks): UniTask and UniTask<T> on top of Task, usable as
// async return types; continuations run where the awaiting code runs (the engine's frame loop).
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        internal readonly Task m_Task;

        public UniTask(Task task) { m_Task = task; }

        /// <summary>
        /// Awaiting goes through TaskAwaiter, which posts the continuation to the current
        /// SynchronizationContext, so here it resumes when the engine drains its context in the
        /// frame; UniTask's own awaiter ignores the SynchronizationContext and resumes where the
        /// awaited work completes.
        /// </summary>
        public TaskAwaiter GetAwaiter() => (m_Task ?? Task.CompletedTask).GetAwaiter();
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly Task<T> m_Task;

        public UniTask(Task<T> task) { m_Task = task; }

        /// <summary>
        /// A default UniTask&lt;T&gt; has no task, so awaiting it throws NullReferenceException in
        /// this stub, unlike UniTask, where a default UniTask&lt;T&gt; counts as already completed
        /// with the default value.
        /// </summary>
        public TaskAwaiter<T> GetAwaiter() => m_Task.GetAwaiter();
    }

    public class UniTaskCompletionSource
    {
        private readonly TaskCompletionSource<bool> m_Source = new TaskCompletionSource<bool>();

        public UniTask Task => new UniTask(m_Source.Task);

        public bool TrySetResult() => m_Source.TrySetResult(true);
    }

    public static class UniTaskExtensions
    {
        /// <summary>
        /// An exception of the forgotten task is logged, not lost.
        /// </summary>
        public static async void Forget(this UniTask task)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Awaiting a handle waits for it to complete, whatever its status.
        /// </summary>
        public static TaskAwaiter GetAwaiter(this AsyncOperationHandle handle) => handle.Task.GetAwaiter();
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder m_Builder;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { m_Builder = AsyncTaskMethodBuilder.Create() };

        public UniTask Task => new UniTask(m_Builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => m_Builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => m_Builder.SetStateMachine(stateMachine);
        public void SetResult() => m_Builder.SetResult();
        public void SetException(Exception exception) => m_Builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        private AsyncTaskMethodBuilder<T> m_Builder;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { m_Builder = AsyncTaskMethodBuilder<T>.Create() };

        public UniTask<T> Task => new UniTask<T>(m_Builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
            => m_Builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => m_Builder.SetStateMachine(stateMachine);
        public void SetResult(T result) => m_Builder.SetResult(result);
        public void SetException(Exception exception) => m_Builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
