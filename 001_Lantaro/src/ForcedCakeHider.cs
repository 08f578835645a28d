/*
 * Both handlers deactivate this GameObject; the GameProperty argument of the first is ignored.
 */
using PRIBEVAN;
using UnityEngine;

public class ForcedCakeHider : ManagedBehaviour
{
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    private void OnHideCakeProperty(GameProperty arg0)
    {
        gameObject.SetActive(false);
    }

    private void OnHideCake()
    {
        gameObject.SetActive(false);
    }

}
