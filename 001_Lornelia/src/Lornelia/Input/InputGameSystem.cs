/*
 * Drives registered input controllers once per Unity Update through UnityPreCallback, from
 * Initialize until Dispose. Initialize also snapshots every InputAction loaded at that moment so
 * Dispose can reset them, leaving no button held down after shutdown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lornelia.Input {
    public class InputGameSystem : IGameSystem {
        List<IInputController> inputControllers;
        InputAction[] allInputActions;

        public bool IsInitialized { get; private set; }

        public void Initialize() {
            inputControllers = new List<IInputController>();
            
            UnityPreCallback.Add(EUnityCallback.Update, OnUpdate);
            
            allInputActions = Resources.FindObjectsOfTypeAll<InputAction>();

            IsInitialized = true;
        }

        public void Dispose() {
            foreach(var inputController in inputControllers) {
                inputController.Dispose();
            }
            inputControllers = null;

            foreach(var inputAction in allInputActions) {
                inputAction.Reset();
            }
            
            UnityPreCallback.Remove(EUnityCallback.Update, OnUpdate);
        }

        bool OnUpdate() {
            foreach(var inputController in inputControllers) {
                inputController.Update();
            }

            return true;
        }

        /// <summary>
        /// Needs Initialize to have run, since the list exists only between Initialize and Dispose;
        /// the controller is initialized right after being added.
        /// </summary>
        public void AddInputController(IInputController inputController) {
            inputControllers.Add(inputController);
            inputController.Initialize();
        }
    }
}
