/*
 * Picks one of four sprite asset paths by the "Season" global property and loads that sprite into
 * an Image through SimpleResourceHandler. It does this again whenever the property changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;
using PRIBEVAN;

/// <summary>
/// This class swaps the image of the current gameObject according to the current season
/// </summary>
public class SeasonResourceLoader : PRIBEVAN.ManagedBehaviour
{
    [SerializeField]
    [AssetPath.Attribute(typeof(Sprite))]
    private string _autumnResource;
    [SerializeField]
    [AssetPath.Attribute(typeof(Sprite))]
    private string _springResource;
    [SerializeField]
    [AssetPath.Attribute(typeof(Sprite))]
    private string _summerResource;
    [SerializeField]
    [AssetPath.Attribute(typeof(Sprite))]
    private string _winterResource;
    
    public Image image;
    
    /// <summary>
    /// If the property is missing, it logs and registers nothing. Otherwise it subscribes to
    /// changes and applies the current season immediately.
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

    /// <summary>
    /// Rewrites each serialized path in place with AssetPath.ConvertToResourcesPath. From then on
    /// the fields hold the converted form that ChangeImage passes to the loader.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        _summerResource = AssetPath.ConvertToResourcesPath(_summerResource);
        _autumnResource = AssetPath.ConvertToResourcesPath(_autumnResource);
        _winterResource = AssetPath.ConvertToResourcesPath(_winterResource);
        _springResource = AssetPath.ConvertToResourcesPath(_springResource);
    }

    private void PropertyChanged(GameProperty arg0)
    {
        Season newSeason = arg0.Get<Season>();

        switch (newSeason)
        {
            case Season.Summer:
                ChangeImage(_summerResource);
                break;
            case Season.Autumn:
                ChangeImage(_autumnResource);
                break;
            case Season.Winter:
                ChangeImage(_winterResource);
                break;
            case Season.Spring:
                ChangeImage(_springResource);
                break;
            // An unknown season value is logged and the image keeps its current sprite.
            default:
                Log.Error("Season has for some reason an unknown value of " + newSeason);
                break;
        }
    }

    /// <summary>
    /// Fetches the Image from this object when none is assigned. The current sprite is marked for
    /// unloading before the new resource is requested, so the outgoing sprite is flagged before it
    /// is replaced.
    /// </summary>
    public void ChangeImage(string newResource)
    {
        if(image == null)
        {
            image = this.GetComponent<Image>();
        }
        
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
        SimpleResourceHandler.LoadSpriteForImage(image, newResource);
    }

}
