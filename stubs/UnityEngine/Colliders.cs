// Stand-in for Unity's BoxCollider and BoxCollider2D (UnityEngine): only `enabled` is used (no physics here).
namespace UnityEngine
{
    public class BoxCollider : Behaviour
    {
    }

    public class BoxCollider2D : Behaviour
    {
    }
}
