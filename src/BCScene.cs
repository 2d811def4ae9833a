using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root component of a scene. It keeps the open layers and the layers waiting until none is open.
/// </summary>
public class BCScene : MonoBehaviour
{
    private List<BCLayer> layers = new List<BCLayer>();
    private List<BCLayer> waitLayers = new List<BCLayer>();

    /// <summary>
    /// Shows the layer at once.
    /// </summary>
    public void AddLayer(BCLayer layer)
    {
        waitLayers.Remove(layer);
        if (!layers.Contains(layer))
        {
            layers.Add(layer);
        }

        layer.parentScene = this;
        layer.StartLayer();
    }

    /// <summary>
    /// Shows the layer now if no layer is open, else when the open ones have ended.
    /// </summary>
    public void AddWaitLayer(BCLayer layer)
    {
        if (layer == null)
        {
            return;
        }

        if (GetLayerCount() == 0)
        {
            AddLayer(layer);
        }
        else if (!waitLayers.Contains(layer))
        {
            layer.parentScene = this;
            waitLayers.Add(layer);
        }
    }

    /// <summary>
    /// True if the layer is open or waiting on this scene.
    /// </summary>
    public bool ContainsLayer(BCLayer layer)
    {
        return layers.Contains(layer) || waitLayers.Contains(layer);
    }

    /// <summary>
    /// Unregisters the layer without closing it.
    /// </summary>
    public void RemoveLayer(BCLayer layer)
    {
        layers.Remove(layer);
        waitLayers.Remove(layer);
    }

    /// <summary>
    /// Number of open layers.
    /// </summary>
    public int GetLayerCount()
    {
        // Layers destroyed without EndLayer no longer count.
        layers.RemoveAll(l => l == null);
        return layers.Count;
    }

    /// <summary>
    /// Called by BCSceneManager once the scene is loaded, with the data given to Action.
    /// </summary>
    public virtual void StartWithData(Dictionary<string, object> datas)
    {
    }

    // BCLayer.EndLayer: the layer leaves, and the next waiting one shows if none is open.
    internal void OnLayerEnd(BCLayer layer)
    {
        RemoveLayer(layer);

        while (GetLayerCount() == 0 && waitLayers.Count > 0)
        {
            BCLayer next = waitLayers[0];
            waitLayers.RemoveAt(0);
            if (next != null)
            {
                AddLayer(next);
            }
        }
    }

    // Back key: ends the last opened layer. False when no layer is open.
    internal bool EndTopLayer()
    {
        if (GetLayerCount() == 0)
        {
            return false;
        }

        layers[layers.Count - 1].EndLayer();
        return true;
    }
}
