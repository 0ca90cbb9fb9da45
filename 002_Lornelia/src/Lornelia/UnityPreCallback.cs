using System;
using System.Collections.Generic;
using Lornelia.Execution;
using UnityEngine;

namespace Lornelia
{
    /// <summary>
    /// Runs registered callbacks before every other script in each frame phase. Its object is
    /// created on the first Add and survives scene loads.
    /// </summary>
    [DefaultExecutionOrder(-32000)]
    public class UnityPreCallback : ExecutionOrderCallback
    {
        private static readonly Dictionary<EUnityCallback, CallbackCollection> collections =
            new Dictionary<EUnityCallback, CallbackCollection>(new CallbackEventComparer());
        private static UnityPreCallback instance;

        protected override Dictionary<EUnityCallback, CallbackCollection> callbacks => collections;

        public static void Add(EUnityCallback type, Func<bool> func)
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject(nameof(UnityPreCallback));
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<UnityPreCallback>();
            }
            AddCallback(collections, type, func);
        }

        public static void Remove(EUnityCallback type, Func<bool> func)
        {
            RemoveCallback(collections, type, func);
        }
    }
}
