/*
 * Shifts the depth of every UIWidget in this object's subtree by one offset, chosen so the root
 * widget lands on StartDepth; with a root depth of 3 and StartDepth 10, a child at 5 becomes 12.
 * Without a root widget the offset is StartDepth itself, so each call adds it again.
 */
using UnityEngine;

public class depthSetting : MonoBehaviour {

    public int StartDepth;

    public void setDepthP(int p)
    {
        StartDepth = p;
        setDepth();
    }

    public void setDepth()
    {
        int depthOffset = StartDepth;

        UIWidget me = GetComponent<UIWidget>();
        if(me != null)
        {
            depthOffset = StartDepth - me.depth;
        }

        addDepth(transform, depthOffset );
    }
    
    void addDepth( Transform root, int amount)
    {
        UIWidget widget = root.GetComponent<UIWidget>();
        if(widget != null)
        {
            widget.depth += amount;
        }

        for(int i = 0; i < root.childCount; ++i)
        {
            addDepth(root.GetChild(i), amount);
        }

    }
}
