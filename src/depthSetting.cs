using UnityEngine;

/// <summary>
/// Shifts the NGUI depth of this object and all its descendants so that this object's own widget
/// ends at StartDepth.
/// </summary>
public class depthSetting : MonoBehaviour {

    public int StartDepth;

    public void setDepthP(int p)
    {
        StartDepth = p;
        setDepth();
    }

    public void setDepth()
    {
        // With no UIWidget on this object, StartDepth is used as a plain offset.
        int testDepth = StartDepth;

        UIWidget me = GetComponent<UIWidget>();
        if(me != null)
        {
            // Example: StartDepth 10 with own depth 4 gives an offset of 6, so every widget in the
            // subtree moves up by 6 and relative order is kept.
            testDepth = StartDepth - me.depth;
        }

        addDepth(transform, testDepth );
    }
    
    /// <summary>
    /// Recursive walk that adds the same amount to every UIWidget in the subtree.
    /// </summary>
    void addDepth( Transform root, int mount)
    {
        UIWidget bf = root.GetComponent<UIWidget>();
        if(bf != null)
        {
            bf.depth += mount;
        }

        for(int i = 0; i < root.childCount; ++i)
        {
            addDepth(root.GetChild(i), mount);
        }

    }
}
