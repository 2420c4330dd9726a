/*
 * Holds a value and calls the subscribed callbacks whenever SetValue changes it. Changes are
 * judged by object.Equals, so setting an equal value notifies no one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace mellelia.React
{
    public class ObservableValue<T> : IReadOnlyObservableValue<T>
    {
        public T Value { get => _value; private set => SetValue(value); }
        public ObservableValue(T initialValue = default)
        {
            _value = initialValue;
        }
        public void SetValue(T newValue)
        {
            if (!Equals(_value, newValue))
            {
                _value = newValue;
                NotifySubscribers();
            }
        }

        public void Subscribe(Action<T> callback, bool notifyImmediately = false)
        {
            if (callback == null) return;

            // A callback already in the list is ignored, including its immediate notification, so
            // one delegate is never called twice for a single change.
            if (!_subscribers.Contains(callback))
            {
                _subscribers.Add(callback);

                if (notifyImmediately)
                {
                    callback(_value);
                }
            }
        }

        public void Unsubscribe(Action<T> callback)
        {
            _subscribers.Remove(callback);
        }

        private T _value;
        private readonly List<Action<T>> _subscribers = new List<Action<T>>();
        private void NotifySubscribers()
        {
            // Iterating over a copy lets a callback subscribe or unsubscribe during notification.
            // An exception in one callback is logged, so the remaining callbacks still run.
            foreach (var subscriber in _subscribers.ToArray())
            {
                try
                {
                    subscriber(_value);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}
