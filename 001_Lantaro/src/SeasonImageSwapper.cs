/*
 * Shows one of four serialized sprites on an Image according to the "Season" global property, and
 * updates it whenever that property changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;
using PRIBEVAN;

/// <summary>
/// This class swaps the image of the current gameObject according to the current season
/// </summary>
public class SeasonImageSwapper : PRIBEVAN.ManagedBehaviour
{
    [SerializeField]
    private Sprite _autumnSprite;
    [SerializeField]
    private Sprite _springSprite;
    [SerializeField]
    private Sprite _summerSprite;
    [SerializeField]
    private Sprite _winterSprite;

    public Image image;
    
    /// <summary>
    /// If the property is missing, it logs an error and registers nothing. Otherwise the handler
    /// subscribes to changes and runs at once with the current value, so the image is correct from
    /// the start.
    /// </summary>
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        if (!GlobalProperties.Contains("Season"))
        {
            Log.Error("Panel", "ConditionalPanel " + gameObject.name + " has invalid property Season");
            return;
        }

        GlobalProperties.Register("Season", PropertyChanged);
        PropertyChanged(GlobalProperties.Instance["Season"]);        
    }

    private void PropertyChanged(GameProperty arg0)
    {
        Season newSeason = arg0.Get<Season>();

        // An unknown season is logged and the sprite is left unchanged.
        switch (newSeason)
        {
            case Season.Summer:
                ChangeImage(_summerSprite);
                break;
            case Season.Autumn:
                ChangeImage(_autumnSprite);
                break;
            case Season.Winter:
                ChangeImage(_winterSprite);
                break;
            case Season.Spring:
                ChangeImage(_springSprite);
                break;
            default:
                Log.Error("Season has for some reason an unknown value of " + newSeason);
                break;
        }
    }

    /// <summary>
    /// When no Image is assigned, the one on this object is fetched on first use.
    /// </summary>
    public void ChangeImage(Sprite newImage)
    {
        if(image == null)
        {
            image = this.GetComponent<Image>();
        }
        image.sprite = newImage;
    }

}
