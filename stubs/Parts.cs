// A plain stand-in for Unity, not Unity itself: the parts that the scripts put on objects, with boxes for physics.
using System.Collections.Generic;

namespace UnityEngine
{
    // Named flags and the state last played; no animation is run
    public partial class Animator : Behaviour
    {
        Dictionary<string, bool> flags = new Dictionary<string, bool>();
        string state;

        public void SetBool(string name, bool value)
        {
            flags[name] = value;
        }

        // A trigger stays set until something sets it false
        public void SetTrigger(string name)
        {
            flags[name] = true;
        }

        public void Play(string stateName)
        {
            state = stateName;
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.flags = new Dictionary<string, bool>(flags);
            return copy;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal List<Collider2D> touching = new List<Collider2D>();
        internal List<Collider2D> inside = new List<Collider2D>();
    }

    // An axis-aligned box centred on its object
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Overlaps(Vector3 center, Vector2 otherSize)
        {
            Vector3 mine = transform.position;
            return System.Math.Abs(mine.x - center.x) < (size.x + otherSize.x) / 2 && System.Math.Abs(mine.y - center.y) < (size.y + otherSize.y) / 2;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        // An active collider on a layer in the mask whose box overlaps, else null
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            return Scene.Active<Collider2D>().Find(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, size));
        }
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    // Keeps its limits; the swing itself is the engine's physics and is not rebuilt
    public class HingeJoint2D : Component
    {
        public JointAngleLimits2D limits;
    }
}

namespace UnityEngine.UI
{
    public partial class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Tilemaps
{
    // Cells one unit wide from the tilemap's position
    public partial class Tilemap : Component
    {
        readonly HashSet<Vector3Int> tiles = new HashSet<Vector3Int>();

        // The smallest box of cells that holds every tile, max ends exclusive
        public BoundsInt cellBounds
        {
            get
            {
                BoundsInt bounds = new BoundsInt { xMin = int.MaxValue, yMin = int.MaxValue, zMin = int.MaxValue, xMax = int.MinValue, yMax = int.MinValue };
                foreach (Vector3Int tile in tiles)
                {
                    bounds.xMin = System.Math.Min(bounds.xMin, tile.x);
                    bounds.yMin = System.Math.Min(bounds.yMin, tile.y);
                    bounds.zMin = System.Math.Min(bounds.zMin, tile.z);
                    bounds.xMax = System.Math.Max(bounds.xMax, tile.x + 1);
                    bounds.yMax = System.Math.Max(bounds.yMax, tile.y + 1);
                }
                return bounds;
            }
        }

        public bool HasTile(Vector3Int position)
        {
            return tiles.Contains(position);
        }

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + cellPosition.x, origin.y + cellPosition.y, origin.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        static int pending = -1;

        // The scene loads when the frame ends
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        // Every object not kept goes, and the host's builder for that index makes the new scene
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            loadedScene = pending;
            pending = -1;
            foreach (GameObject obj in Scene.objects.ToArray())
            {
                if (obj.transform.parent == null && !obj.kept)
                {
                    Object.Destroy(obj);
                }
            }
            builders[loadedScene]();
        }
    }
}

// system.cs names this namespace, though it uses nothing from it
namespace UnityEngine.Animations
{
    internal class Unused
    {
    }
}
