// Stand-in for the Unity engine: the built-in components, and a plain 2D overlap check in place of
// physics. Their settings are public fields, so Instantiate copies them.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled);

        // Pixel (0, 0) is the bottom left of the view and (Screen.width, Screen.height) the top right.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                centre.y + (position.y / Screen.height * 2 - 1) * orthographicSize, centre.z + position.z);
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Color color = Color.white;
        public Bounds bounds => new Bounds { size = size };
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2? target;
        public void MovePosition(Vector2 position) => target = position;
    }

    // An axis-aligned box of its size at its transform.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Mathf.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Mathf.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2));
            else ignoredLayers.Remove(LayerPair(layer1, layer2));
        }

        static (int, int) LayerPair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

        // Moves the bodies, then tells each pair with a body on one side at least that starts to
        // overlap: OnTriggerEnter2D when either is a trigger, else OnCollisionEnter2D.
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody2D>()))
            {
                Vector3 position = body.transform.position;
                Vector2 moved = body.target ?? new Vector2(position.x, position.y) + body.velocity * Time.fixedDeltaTime;
                body.transform.position = new Vector3(moved.x, moved.y, position.z);
                body.target = null;
            }

            Collider2D[] colliders = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
            bool[] hasBody = colliders.Select(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!hasBody[i] && !hasBody[j] || ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            }
            touching = now;

            foreach ((Collider2D a, Collider2D b) in entered)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
                Tell(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
            }
        }

        static void Tell(Collider2D collider, string message, object argument)
        {
            foreach (MonoBehaviour script in collider.GetComponents<MonoBehaviour>())
            {
                if (script.isActiveAndEnabled) script.Send(message, argument);
            }
        }
    }

    public class ParticleSystem : Component
    {
        // How long it stays alive after it is made, in seconds.
        public float duration = 1;
        public Color startColor = Color.white;
        readonly float madeAt = Time.time;

        public MainModule main => new MainModule(this);

        public bool IsAlive() => Time.time - madeAt < duration;

        public struct MainModule
        {
            readonly ParticleSystem system;
            public MainModule(ParticleSystem system) => this.system = system;

            public Color startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic { }
}
