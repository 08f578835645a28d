/*
 * Opens, in the nearest parent MenuManager, the menu named after the assigned Menu's GameObject;
 * Reset picks the Menu on this object.
 */
using PRIBEVAN.Commands;
using UnityEngine;

public class ChangeMenu : MonoBehaviour, IRun
{
    [SerializeField]
    private Menu _menu;

    private void Reset()
    {
        _menu = GetComponent<Menu>();
    }

    public void Run()
    {
        var param = _menu.name;
        GetComponentInParent<MenuManager>().OpenMenu(param);
    }
}
