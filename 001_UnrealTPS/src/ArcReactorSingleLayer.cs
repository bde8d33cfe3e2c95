/*
 * Serializable wrapper that stores one layer index and exposes it as a single-bit layer mask.
 */
using UnityEngine;

[System.Serializable]
public class ArcReactorSingleLayer
{
    [SerializeField]
    private int m_LayerIndex;

    public int LayerIndex
    {
        get
        {
            return m_LayerIndex;
        }
    }

    public void Set(int _layerIndex)
    {
        // Only 1 to 31 are accepted; any other value leaves the index unchanged.
        if (_layerIndex > 0 && _layerIndex < 32)
            m_LayerIndex = _layerIndex;
    }

    public int Mask
    {
        get
        {
            return 1 << m_LayerIndex;
        }
    }
}
