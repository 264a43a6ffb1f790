/*
 * Subscribes handlers to events so that the handler does not keep the subscriber alive: it holds
 * the subscriber only through a WeakReference and passes it to the action each time the event is
 * raised. When the event fires after the subscriber has been collected, the handler detaches
 * itself through the supplied remove callback. Two overloads adapt generic and plain EventHandler
 * events to the core method, and the click helpers build on them.
 */
using System;
using Android.Widget;

namespace PhototasticAndroid.Extensions
{
    public static class WeakEventManager
    {
        public static void SetAnyHandler<T, TDelegate, TArgs>(this T subscriber, Func<EventHandler<TArgs>, TDelegate> converter, Action<TDelegate> add, Action<TDelegate> remove, Action<T, TArgs> action) where T : class where TDelegate : class where TArgs : EventArgs
        {
            var subsWeakRef = new WeakReference(subscriber);
            // Declared before the local function so SafeHandler captures this variable and removes
            // the same delegate instance that add received.
            TDelegate handler = default(TDelegate);
            handler = converter(SafeHandler);
            add(handler);

            void SafeHandler(object s, TArgs e)
            {
                // A collected subscriber's handler stays attached until the event fires again,
                // because the check runs only inside the callback.
                var subsStrongRef = subsWeakRef.Target as T;

                if (subsStrongRef != null)
                    action(subsStrongRef, e);
                else
                {
                    remove(handler);
                    handler = null;
                }
            }
        }

        public static void SetAnyHandler<T, TArgs>(this T subscriber, Action<EventHandler<TArgs>> add, Action<EventHandler<TArgs>> remove, Action<T, TArgs> action) where T : class where TArgs : EventArgs
        {
            SetAnyHandler(subscriber, h => h, add, remove, action);
        }

        public static void SetAnyHandler<T>(this T subscriber, Action<EventHandler> add, Action<EventHandler> remove, Action<T, EventArgs> action) where T : class
        {
            // A plain EventHandler cannot be converted directly, so a wrapping lambda forwards to
            // the generic handler.
            SetAnyHandler(subscriber, h => (o, e) => h(o, e), add, remove, action);
        }

        public static void SetAnimatedClickHandler(this Button b, Action a)
        {
            // The button is the subscriber, and the action runs directly on each Click.
            SetAnyHandler(b, e => b.Click += e, e => b.Click -= e, (_, e) =>
            {
                a?.Invoke();
            });
        }

        public static void SetAnimatedClickHandler(this LinearLayout b, Action a)
        {
            SetAnyHandler(b, e => b.Click += e, e => b.Click -= e, (_, e) =>
            {
                a?.Invoke();
            });
        }
    }
}
