// Stand-in for NGUI's NGUITools: the helper functions the game calls.
using UnityEngine;

public static class NGUITools
{
    // Detaches every child at once and destroys it, as NGUI does while playing.
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
