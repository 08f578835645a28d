/*
 * Gives an ArrangeItemsControl four null items at start, so it has an item count but no item data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ControlToolkit;

public class TestArrange : MonoBehaviour
{
    [SerializeField]
    private ArrangeItemsControl ArrangeItemsControl;

    void Start()
    {
        IList items = new System.Collections.ArrayList();
        items.Add(null);
        items.Add(null);
        items.Add(null);
        items.Add(null);

        ArrangeItemsControl.Items = items;
    }

    void Update()
    {
    }
}
