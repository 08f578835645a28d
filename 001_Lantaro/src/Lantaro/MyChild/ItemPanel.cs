using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Shows the sprite of one game item in an image. Setting `Item` reloads the sprite straight
    /// away. At game load the sprite is loaded only when the serialized item exists in the rules.
    /// Each load first marks the image's current sprite for unloading and then loads the item's
    /// resource, and `UnloadSprite` does only the marking.
    /// </summary>
    public class ItemPanel : AbstractNamedPanel
    {
        [GameItem(AllowNull = true)][SerializeField] protected string _item;
        [SerializeField] protected Image _image;

        public string Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                LoadSprite();
            }
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            if (GameRules<MyChildRules>.Contains<Model.GameItem>(_item))
            {
                LoadSprite();
            }
        }

        [ContextMenu("LoadSprite")]
        virtual protected void LoadSprite()
        {
            // Without an image there is nothing to load into.
            if (_image == null)
            {
                return;
            }
            
            SimpleResourceHandler.MarkSpriteForImageToUnload(_image);
            var gameItem = GameRules<MyChildRules>.Get<Model.GameItem>(_item);

            SimpleResourceHandler.LoadSpriteForImage(_image, gameItem.GetResource());
        }
        
        protected void UnloadSprite()
        {
            if (_image == null)
            {
                return;
            }

            SimpleResourceHandler.MarkSpriteForImageToUnload(_image);
        }
    }
}
