/*
 * Runs registered Func<bool> callbacks from Unity's Update, LateUpdate and FixedUpdate, grouped by
 * EUnityCallback in a dictionary that each subclass supplies. The static AddCallback,
 * RemoveCallback and ContainsCallback methods edit that dictionary. Each collection keeps an
 * ordered list for calling and a delegate lookup for finding wrappers. A callback that returns
 * false, or is removed, is only flagged and dropped from the lookup. The next CallList pass then
 * swaps flagged wrappers to the list's end and cuts them off, so removing a callback mid-pass does
 * not disturb the loop.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Lornelia.Execution
{
    public abstract class ExecutionOrderCallback : MonoBehaviour
    {
        /// <summary>
        /// Pairs a callback with the name used in log messages; ShouldRemove marks it for the next
        /// CallList pass to discard.
        /// </summary>
        protected class CallbackWrapper
        {
            public string Name;
            public Func<bool> Func;

            public bool ShouldRemove;
        }
        protected class CallbackCollection
        {
            public readonly List<CallbackWrapper> callbacks = new List<CallbackWrapper>();
            /// <summary>
            /// Keyed by delegate equality, so the same target and method count as one callback; it
            /// holds only live callbacks, while the list may still hold flagged ones.
            /// </summary>
            public readonly Dictionary<Func<bool>, CallbackWrapper> callbackByFunc = new Dictionary<Func<bool>, CallbackWrapper>();
        }
        /// <summary>
        /// A callback type with no entry here is skipped by the matching Unity message.
        /// </summary>
        protected abstract Dictionary<EUnityCallback, CallbackCollection> callbacks { get; }
        #region Func
        protected static void AddCallback(Dictionary<EUnityCallback, CallbackCollection> collection, EUnityCallback type, Func<bool> func)
        {
            if (!collection.ContainsKey(type))
            {
                collection.Add(type, new CallbackCollection());
            }
            CallbackCollection callbackCollection = collection[type];

            string name = func.Target != null
                ? func.Target.GetType() + "." + func.Method.Name
                : "Static method: " + func.Method.Name;
            // Re-adding after a removal works even before the next pass, because removal drops the
            // lookup entry; the old flagged wrapper is discarded later.
            if (callbackCollection.callbackByFunc.ContainsKey(func))
            {
                Debug.LogErrorFormat("[ExecutionOrderCallback] Failed to add callback '{0}' to Unity callback '{1}' because it is already added.", name, type.ToString());
                return;
            }

            CallbackWrapper wrapper = new CallbackWrapper
            {
                Func = func,
                Name = name,
            };
            callbackCollection.callbacks.Add(wrapper);
            callbackCollection.callbackByFunc.Add(func, wrapper);
        }
        protected static void RemoveCallback(Dictionary<EUnityCallback, CallbackCollection> collection, EUnityCallback type, Func<bool> callback)
        {
            if (collection.TryGetValue(type, out CallbackCollection callbackCollection))
            {
                RemoveCallback(callbackCollection, callback);
            }
        }
        private static void RemoveCallback(CallbackCollection callbackCollection, Func<bool> callback)
        {
            if (callbackCollection.callbackByFunc.TryGetValue(callback, out CallbackWrapper wrapper))
            {
                // RemoveCallback сетає флаг, а CallList далі фільтрує усі об'єкти з флагом
                wrapper.ShouldRemove = true;
                callbackCollection.callbackByFunc.Remove(callback);
            }
        }
        protected static bool ContainsCallback(Dictionary<EUnityCallback, CallbackCollection> collection, EUnityCallback type, Func<bool> callback)
        {
            return collection.TryGetValue(type, out CallbackCollection callbackCollection)
                && callbackCollection.callbackByFunc.ContainsKey(callback);
        }
        #endregion Func
        private void Update()
        {
            if (callbacks.ContainsKey(EUnityCallback.Update))
            {
                CallList(callbacks[EUnityCallback.Update]);
            }
        }
        private void LateUpdate()
        {
            if (callbacks.ContainsKey(EUnityCallback.LateUpdate))
            {
                CallList(callbacks[EUnityCallback.LateUpdate]);
            }
        }
        private void FixedUpdate()
        {
            if (callbacks.ContainsKey(EUnityCallback.FixedUpdate))
            {
                CallList(callbacks[EUnityCallback.FixedUpdate]);
            }
        }
        private void CallList(CallbackCollection callbackCollection)
        {
            List<CallbackWrapper> list = callbackCollection.callbacks;
            // originalCount marks where the final cut ends; callbacks added during the pass land
            // beyond it, are not called until the next pass, and survive the cut.
            int originalCount = callbackCollection.callbacks.Count;
            int newCount = originalCount;
            // Walks backwards so slots i+1 to newCount-1 hold already handled live wrappers, and
            // one swapped into slot i is not called twice; calls run from last added to first.
            // Example: [A,B,C] with B flagged: C is called, B swaps with C giving [A,C,B] and
            // newCount 2, A is called, then B is cut.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                CallbackWrapper callWrapper = list[i];
                // Убирание флагов и фильтация
                {
                    if (callWrapper.ShouldRemove)
                    {
                        // Тупа свапы, с перестановкой пустых флагов в конец и отрезаем в конце
                        CallbackWrapper temp = list[newCount - 1];
                        list[newCount - 1] = callWrapper;
                        list[i] = temp;

                        newCount--;
                        continue;
                    }
                }

                // Вызов функции
                {
                    Func<bool> func = callWrapper.Func;
                    try
                    {
                        // A false return unregisters the callback, which stays in the list until
                        // the next pass cuts it out.
                        if (!func())
                        {
                            RemoveCallback(callbackCollection, func);
                        }
                    }
                    catch (Exception e)
                    {
                        // A throwing callback is only logged and stays registered, so it runs
                        // again on the next call.
                        Debug.LogError("[ExecutionOrderCallback] Exception in Update call (" + callWrapper.Name + ")" + Environment.NewLine + e.ToString());
                    }
                }
            }

            // Отрезаем пустоту в конце
            if (originalCount > newCount)
            {
                list.RemoveRange(newCount, originalCount - newCount);
            }
        }
    }
}
