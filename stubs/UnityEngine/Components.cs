// Stand-in for the Unity engine's built-in components (engine not available here): they hold the
// state the game sets and the host shows; there is no renderer, audio or physics solver.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        private bool emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Blank placeholder art: a unit cube scaled and placed by its transform.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds => Bounds.OfBox(transform, Vector3.zero, Vector3.one);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => Bounds.OfBox(transform, center, size);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore)
            {
                EngineLoop.Ignored.Add((a, b));
            }
            else
            {
                EngineLoop.Ignored.Remove((a, b));
                EngineLoop.Ignored.Remove((b, a));
            }
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<T>(EngineLoop.Objects));
    }
}
