/*
 * Exposes a current Value plus subscribing and unsubscribing callbacks that receive T.
 */
using System;

namespace mellelia.React
{
    public interface IReadOnlyObservableValue<out T>
    {
        T Value { get; }
        void Subscribe(Action<T> callback, bool notifyImmediately = false);
        void Unsubscribe(Action<T> callback);
    }
}
