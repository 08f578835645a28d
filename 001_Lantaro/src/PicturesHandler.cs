/*
 * Pages through the pictures inventory four items at a time, loading each photo's sprite from
 * Resources into the pictures slots. It uses currentIndex as the first index of a page.
 * CheckButtons is overridden with an empty body, so the base arrow visibility logic never runs
 * here.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine.UI;
using Lantaro.MyChild;
using UnityEngine;

public class PicturesHandler : WorkRoomHandler
{
    public GameObject[] pictures;
    public Image pictureCloseUp;

    public void OnEnable()
    {
        currentGameInventory = GameRules<MyChildRules>.Get<GameInventory>("PicturesInventory");
        Initialize();
        UpdateShowing();
        CheckButtons();
        
        Debug.Log(currentGameInventory._itemCount);
    }

    public override void LeftShift()
    {
        if (currentIndex > 0)
        {
            currentIndex -= 4;


            CheckButtons();
            UpdateShowing();
        }
    }

    public override void RightShift()
    {
        // A further page exists only if an item lies past the current four. With 5 items, index 0
        // moves to 4; with 4 items, it stays.
        if (currentIndex + 4 < currentGameInventory.Items.Count)
        {
            currentIndex += 4;
            CheckButtons();
            UpdateShowing();
        }
    }

    public override void CheckButtons()
    {
    }

    public override void UpdateShowing()
    {
        ClearPictures();
        int max;
        // max is the last index on the page. With 6 items, index 0 gives 3 and index 4 gives 5; an
        // empty inventory gives -1 and nothing is drawn.
        if (currentIndex + 4 <= currentGameInventory.Items.Count - 1)
            max = currentIndex + 3;
        else
            max = currentGameInventory.Items.Count - 1;

        int j = 0;

        for (int i = currentIndex; i <= max; i++)
        {
            PhotoItem item = currentGameInventory.Items[i] as PhotoItem;
            if (item == null)
            {
                continue;
            }

            // Only photos with a resource take a slot, so the slots fill from the left without
            // gaps.
            if (!string.IsNullOrEmpty(item.GetResource()))
            {
                pictures[j].GetComponent<Image>().sprite = Resources.Load<Sprite>(item.GetResource());
                pictures[j].SetActive(true);
                j++;
            }
        }
    }

    private void ClearPictures()
    {
        foreach (var pic in pictures)
        {
            pic.SetActive(false);
        }
    }

    public void SetCloseUpImage(Image image)
    {
        pictureCloseUp.sprite = image.sprite;
    }
}
