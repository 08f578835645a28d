/*
 * Loads a sprite by resource path through SimpleResourceHandler into an Image and shows it. On
 * unload it hides the Image and passes the old sprite back for unloading.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ImageResourceLoader : MonoBehaviour
    {
        public Image image;
        public string resource;

        [ContextMenu("Load")]
        public void LoadImage()
        {
            Sprite sprite = SimpleResourceHandler.LoadAsset<Sprite>(resource, gameObject);
            image.sprite = sprite;
            image.enabled = true;
        }

        [ContextMenu("Unload")]
        public void UnloadImage()
        {
            Sprite oldSprite = image.sprite;
            image.sprite = null;
            image.enabled = false;
            SimpleResourceHandler.MarkAssetForUnload(oldSprite, gameObject);
        }
    }
}
