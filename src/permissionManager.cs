/*
 * Scene class based on BCScene that exposes a ScreenTouch handler.
 */
using UnityEngine;
using Tapjoy;

public class permissionManager : BCScene
{
    public void ScreenTouch()
    {
    }
}
