/*
 * Base for room views that step through a GameInventory by currentIndex, with the left and right
 * arrows shown only where a move is possible. Subclasses set currentGameInventory before
 * Initialize and draw items in UpdateShowing, which does nothing here.
 */
using System;
using PRIBEVAN;
using UnityEngine;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

public interface IWorkRoom
{
    void LeftShift();
    void RightShift();
    void CheckButtons();
    void UpdateShowing();
}

public abstract class WorkRoomHandler : MonoBehaviour, IWorkRoom
{
    public GameInventory currentGameInventory;

    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject closeButton;

    //Animated
    public Transform letter;
    public Transform animationTarget;

    [HideInInspector]
    public int currentIndex;

    public virtual void LeftShift()
    {
        if (currentIndex > 0)
        {
           
            currentIndex--;

            CheckButtons();
        }
    }

    public virtual void RightShift()
    {
        if (currentIndex < currentGameInventory.Items.Count - 1)
        {
            // Only the index and the arrows change; subclasses redraw.
            currentIndex++;
            CheckButtons();
        }
    }

    protected virtual void Initialize()
    {
        currentIndex = 0;
        CheckButtons();
    }

    public virtual void CheckButtons()
    {
        // One item or none hides both arrows. Otherwise, with 3 items, index 0 shows only the
        // right arrow and index 2 shows only the left.
        if (currentGameInventory.Items.Count <= 1)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            return;
        }

        leftButton.SetActive(currentIndex != 0);
        rightButton.SetActive(currentIndex != currentGameInventory.Items.Count - 1);
    }

    public virtual void UpdateShowing()
    {
        
    }
}
