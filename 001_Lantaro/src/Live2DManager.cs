/*
 * Gives lazy access to the scene's LAppModelProxy, toggles an assigned antialiasing effect, and
 * checks the stored chosen character against one fixed name.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Live2DManager : Service<Live2DManager>
{
    [SerializeField]
    LAppModelProxy _live2DController;

    [SerializeField]
    private Antialiasing _antiAliasing;

    public LAppModelProxy Live2DController
    {
        get
        {
            if (_live2DController == null)
            {
                // An unassigned reference is found once by a scene search and then kept.
                _live2DController = FindObjectOfType<LAppModelProxy>();
            }
            return _live2DController;
        }
    }

    public void SetAntialiasingEnabled(bool enabled)
    {
        if (_antiAliasing != null)
        {
            _antiAliasing.enabled = enabled;
        }
    }

    public bool ChildIsKlaus()
    {
        // A missing property yields null, so the result is false.
        return GlobalProperties.Get<string>("ChosenCharacter", null) == "Klaus";
    }
}
