using System.Collections;
using UnityEngine;

namespace Lornelia
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour, on an object created on first use
    /// that survives scene loads.
    /// </summary>
    public class ExecutionRunner : MonoBehaviour
    {
        private static ExecutionRunner instance;

        public static Coroutine BeginCoroutine(IEnumerator routine)
        {
            if (instance == null)
            {
                GameObject runner = new GameObject(nameof(ExecutionRunner));
                DontDestroyOnLoad(runner);
                instance = runner.AddComponent<ExecutionRunner>();
            }
            return instance.StartCoroutine(routine);
        }
    }
}
