/*
 * Panel that exposes its button and question grid, and can deactivate every FeedbackQuestion under
 * the grid.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackPanel : AbstractPanel
{
    [SerializeField]
    private Button _button;

    [SerializeField]
    private Transform _gridObject;

    public Button Button { get { return _button; } }
    public Transform GridObject { get { return _gridObject; } }

    public void DisableChildren()
	{
        // Passing true also collects questions that are already inactive.
        FeedbackQuestion[] children = GridObject.GetComponentsInChildren<FeedbackQuestion>(true);
        for (int i = children.Length - 1; i >= 0; i--)
		{
            GameObject target = children[i].gameObject;
            target.SetActive(false);
        }
	}
}
