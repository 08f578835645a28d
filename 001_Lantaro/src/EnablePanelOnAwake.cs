/*
 * Enables the assigned panel as soon as this component awakes.
 */
using PRIBEVAN;
using UnityEngine;

public class EnablePanelOnAwake : MonoBehaviour
{
    [SerializeField]
    private AbstractPanel _panel;
    private void Awake()
    {
        _panel.SetEnabled(true);
    }
}
