/*
 * Shows one inventory item as a sprite on the sibling Image and raises UnityEvents when it changes
 * or empties. Setting GameItem caches the item, copies its name into the serialized _itemName and
 * redraws. The getter looks the item up again in the rules whenever the cache is empty or its name
 * differs from _itemName. UpdateDisplay hides the image and raises OnItemRemoved when no item
 * resolves. Otherwise it swaps the sprite and raises OnItemUpdated.
 */
using System;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PRIBEVAN;

[Serializable]
public class GameItemEvent : UnityEvent<GameItem> { }

[RequireComponent(typeof (Image))]
public class ItemDisplay : ManagedBehaviour
{
    [GameItem, SerializeField] private string _itemName;

    private GameItem _gameItem;

    private Image _image;
    public Image Image
    {
        get
        {
            // Lazy lookup, so Image works even if called before OnAwake has run.
            if(_image == null)
            {
                _image = GetComponent<Image>();
            }
            return _image;
        }
    }

    protected override void OnAwake()
    {
        _image = GetComponent<Image>();
        base.OnAwake();
    }

    public GameItem GameItem
    {
        set
        {
            _gameItem = value;

            if(_gameItem != null)
            {
                _itemName = value.Name;
            }

            UpdateDisplay(false);
        }
        get
        {
            // The name check means a changed _itemName, for example one edited in the inspector,
            // is picked up on the next read.
            if (_gameItem == null || _gameItem.Name != _itemName)
            {
                _gameItem = GameRules<MyChildRules>.Get<GameItem>(_itemName);
            }
            return _gameItem;
        }
    }

    [ContextMenu("UpdateDisplay")]
    protected virtual void UpdateDisplay(bool unloadPreviousAsset = true)
    {
        if (GameItem == null)
        {
            Disable();
            return;
        }

        // The current sprite is marked for unloading before the new one is loaded into the same
        // Image.
        SimpleResourceHandler.MarkSpriteForImageToUnload(Image);
        SimpleResourceHandler.LoadSpriteForImage(Image, GameItem.GetResource());
        Enable();
        OnItemUpdated.Invoke(GameItem);
    }

    public GameItemEvent OnItemUpdated;

    public UnityEvent OnItemRemoved;

    public void Enable()
    {
        Image.enabled = true;
    }

    public void Disable()
    {
        Image.enabled = false;
        OnItemRemoved.Invoke();
    }

    public void UnloadImage()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(Image);
    }
}
