/*
 * Holds all game systems in one list. Awake gathers the IGameSystem components on its object, then
 * creates one instance of each concrete non-MonoBehaviour IGameSystem class in its assembly. Start
 * initializes them in list order, each after the systems its Dependencies attribute names.
 * OnDestroy disposes them in reverse completion order, and GetSystem searches the same list
 * through the static instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Lornelia
{
    /// <summary>
    /// Owns the game systems: the IGameSystem components on its object and one instance of every
    /// other IGameSystem class. Systems are initialized after their dependencies and disposed in
    /// reverse.
    /// </summary>
    public class Game : MonoBehaviour
    {
        private static Game instance;

        private readonly List<IGameSystem> systems = new List<IGameSystem>();
        private readonly List<IGameSystem> initialized = new List<IGameSystem>();

        /// <summary>
        /// The owned system of type T, or default when there is none.
        /// </summary>
        public static T GetSystem<T>()
        {
            // Before Awake or after destroy there is no instance, so the result is default, which
            // is null for reference types.
            if (instance != null)
            {
                foreach (IGameSystem system in instance.systems)
                {
                    // The first match wins, and the type test also matches base types and
                    // interfaces. Components come before created classes in the list.
                    if (system is T result)
                    {
                        return result;
                    }
                }
            }
            return default;
        }

        private void Awake()
        {
            instance = this;
            systems.AddRange(GetComponents<IGameSystem>());
            foreach (Type type in typeof(Game).Assembly.GetTypes())
            {
                // MonoBehaviours must be added as components, not constructed, so they are left
                // out. Every class kept needs a public parameterless constructor for Activator.
                if (type.IsClass && !type.IsAbstract && typeof(IGameSystem).IsAssignableFrom(type)
                    && !typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    systems.Add((IGameSystem)Activator.CreateInstance(type));
                }
            }
        }

        private void Start()
        {
            foreach (IGameSystem system in systems)
            {
                Initialize(system);
            }
        }

        private void Initialize(IGameSystem system)
        {
            // A system may already have run as another's dependency, so each system gets one
            // Initialize call.
            if (initialized.Contains(system))
            {
                return;
            }
            DependenciesAttribute dependencies = system.GetType().GetCustomAttribute<DependenciesAttribute>();
            if (dependencies != null)
            {
                foreach (Type type in dependencies.Types)
                {
                    // A named dependency with no matching system is skipped rather than treated as
                    // an error.
                    IGameSystem dependency = systems.Find(type.IsInstanceOfType);
                    if (dependency != null)
                    {
                        Initialize(dependency);
                    }
                }
            }
            system.Initialize();
            // Added only after its own Initialize, so the list keeps completion order. If A
            // depends on B, B lands first, and OnDestroy disposes A and then B.
            initialized.Add(system);
        }

        private void OnDestroy()
        {
            for (int i = initialized.Count - 1; i >= 0; i--)
            {
                initialized[i].Dispose();
            }
            initialized.Clear();
            // Another Game may have replaced the static instance, so it is cleared only if it is
            // still this one.
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
