/*
 * Keeps a static registry of input action assets keyed by asset name, filled as each asset is
 * enabled and emptied as it is disabled. The first asset enabled under a name wins; a later one
 * with the same name logs an error but is still initialized.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lornelia.Input {
    public abstract class InputAction : ScriptableObject {
        static Dictionary<string, InputAction> allInputActions = new Dictionary<string, InputAction>();

        protected abstract void Initialize();
        public abstract void Reset();

        protected virtual void OnEnable() {
            if(!allInputActions.ContainsKey(name)) {
                allInputActions.Add(name, this);
            } else {
                Debug.LogError($"Duplicate input action {name}");
            }
            Initialize();
        }

        /// <summary>
        /// Only the registered action removes its name, so disabling a duplicate keeps the first.
        /// </summary>
        protected virtual void OnDisable() {
            if(Get<InputAction>(name) == this) {
                allInputActions.Remove(name);
            }
        }

        public static T Get<T>(string name) where T : InputAction {
            // Returns null when the name is unknown or when the registered action is not a T.
            return allInputActions.TryGetValue(name, out InputAction inputAction) ? inputAction as T : null;
        }
    }
}
