using UnityEngine;

/// <summary>
/// A popup layer shown on a BCScene. Overrides call base.EndLayer() when they finally close.
/// </summary>
public class BCLayer : MonoBehaviour
{
    /// <summary>
    /// The scene that shows this layer (a property, so it is not an inspector field).
    /// </summary>
    public BCScene parentScene { get; set; }

    public virtual void StartLayer()
    {
    }

    /// <summary>
    /// Unregisters the layer from its scene, which then shows the next waiting layer.
    /// </summary>
    public virtual void EndLayer()
    {
        if (parentScene != null)
        {
            parentScene.OnLayerEnd(this);
        }
    }
}
