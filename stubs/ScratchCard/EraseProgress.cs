// Stand-in for EraseProgress (Scratch Card asset): the share of the card's mask already scratched off.
using UnityEngine;

public class EraseProgress : MonoBehaviour
{
    float _progress;

    /// <summary>Erased share of the surface, 0 to 1.</summary>
    public float GetProgress()
    {
        return _progress;
    }

    public void ResetProgress()
    {
        _progress = 0f;
    }

    /// <summary>
    /// The real component counts the erased pixels of the mask texture, which nothing renders
    /// here; the host or a test sets the share scratched off instead.
    /// </summary>
    public void SetProgress(float progress)
    {
        _progress = Mathf.Clamp01(progress);
    }
}
