// Stand-in for EraseProgress (Scratch Card asset): the share of the card's mask already scratched off, read from
// the mask its camera renders to (the area the eraser's quads covered).
using UnityEngine;

public class EraseProgress : MonoBehaviour
{
    /// <summary>Erased share of the surface, 0 to 1.</summary>
    public float GetProgress()
    {
        var camera = GetComponent<Camera>();
        return camera != null && camera.targetTexture != null ? camera.targetTexture.CoveredShare : 0f;
    }

    /// <summary>The mask starts again cleared.</summary>
    public void ResetProgress()
    {
        var camera = GetComponent<Camera>();
        if (camera != null && camera.targetTexture != null) camera.targetTexture.Clear();
    }
}
