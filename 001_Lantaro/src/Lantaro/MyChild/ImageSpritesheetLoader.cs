/*
 * Shows one sprite from an ImageSpritesheetReference asset in an Image, chosen by imageIndex.
 * LoadImage loads the asset from Resources, assigns the sprite and then unloads the asset again.
 * TryReplaceReferenceAutomatically turns a directly assigned sprite into its index, so after that
 * the sprite is only pulled in by LoadImage.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class ImageSpritesheetLoader : MonoBehaviour
    {
        public Image image;
        public int imageIndex;
        public string resource;

        [ContextMenu("GetImageIndexAndRemoveImageSprite")]
        public void TryReplaceReferenceAutomatically()
        {
            if (image == null || image.sprite == null || string.IsNullOrEmpty(resource))
                return;

            var spritesheetReference = Resources.Load<ImageSpritesheetReference>(resource);
            int potentialIndex = spritesheetReference.GetIndexFromSprite(image.sprite);

            // A sprite that is not in the list (IndexOf gives -1) leaves both imageIndex and the
            // image untouched.
            if (potentialIndex == -1)
                return;

            imageIndex = potentialIndex;
            image.sprite = null;
        }

        [ContextMenu("Load")]
        public void LoadImage()
        {
            var spritesheetReference = Resources.Load<ImageSpritesheetReference>(resource);

            if (spritesheetReference == null)
            {
                Log.Error("Unable to load ImageSpritesheetReference @ \"" + resource + "\"", gameObject);
                return;
            }

            image.sprite = spritesheetReference.GetSpriteAtIndex(imageIndex);
            image.enabled = true;
            Resources.UnloadAsset(spritesheetReference);
        }

        /// <summary>
        /// Clears the sprite but, unlike UnloadImage, leaves the Image enabled and frees nothing.
        /// </summary>
        public void ClearImage()
        {
            image.sprite = null;
        }

        [ContextMenu("Unload")]
        public void UnloadImage()
        {
            Sprite oldSprite = image.sprite;
            image.sprite = null;
            image.enabled = false;
            Resources.UnloadAsset(oldSprite);
        }
    }
}
