// Stands in for the Unity engine: sprites, text assets, renderers, the camera, 2D colliders and
// the UI's Image and Text. Nothing is drawn; the host shows what they hold.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera of the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// A screen point is the same world point here.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// A box of size centred on its object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal bool OverlapPoint(Vector2 point)
        {
            Vector3 centre = transform.position;
            return System.Math.Abs(point.x - centre.x) <= size.x / 2 && System.Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first enabled collider of an active object that holds the point, or null.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider2D>())
                .FirstOrDefault(c => c != null && c.enabled && c.OverlapPoint(point));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }
}
