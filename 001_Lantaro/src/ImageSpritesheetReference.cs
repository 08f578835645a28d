/*
 * Asset holding an ordered list of sprites, mapping an index to its sprite and a sprite back to
 * its index.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

[CreateAssetMenu(fileName = "ImageSpritesheetReference")]
public class ImageSpritesheetReference : ScriptableObject
{
    public List<Sprite> Sprites;

    public Sprite GetSpriteAtIndex(int index)
    {
        // An index reaches past the end at Count. With 3 sprites, index 3 logs an error and
        // returns null.
        if (Sprites.Count <= index)
        {
            Log.Error("Unable to load image at index " + index + " from ImageSpritesheetReference " + name, null);
            return null;
        }

        return Sprites[index];
    }

    public int GetIndexFromSprite(Sprite sprite)
    {
        return Sprites.IndexOf(sprite);
    }
}
