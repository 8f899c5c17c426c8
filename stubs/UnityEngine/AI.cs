// Stand-in for the Unity engine's navigation (UnityEngine.AI): the walkable surface is the active terrain.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        static Vector3 Surface(Terrain t, Vector3 p)
        {
            Vector3 o = t.GetPosition(), s = t.terrainData.size;
            p.x = Mathf.Clamp(p.x, o.x, o.x + s.x);
            p.z = Mathf.Clamp(p.z, o.z, o.z + s.z);
            p.y = o.y + t.SampleHeight(p);
            return p;
        }

        static bool On(Terrain t, Vector3 p) => (Surface(t, p) - p).sqrMagnitude <= 4;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            var t = Terrain.activeTerrain;
            if (t == null)
                return false;
            var p = Surface(t, sourcePosition);
            float d = Vector3.Distance(p, sourcePosition);
            if (d > maxDistance)
                return false;
            hit = new NavMeshHit { position = p };
            return true;
        }

        /// <summary>
        /// No route is searched and areaMask is ignored: both ends within 2 units of the terrain
        /// surface make the path complete. Unity searches the baked NavMesh.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            var t = Terrain.activeTerrain;
            path.status = NavMeshPathStatus.PathInvalid;
            if (t == null || !On(t, sourcePosition))
                return false;
            path.status = On(t, targetPosition) ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
            return true;
        }
    }
}
