/*
 * Sets up a scratch-to-colour drawing activity. Run checks the serialized components and the
 * "DrawingsInventory" inventory, picks a drawing, loads its colour sprite and scratch texture into
 * the PaintCard, and only then runs the object, UI and navigation commands. A drawing from the
 * currently started activity takes priority; otherwise an uncoloured one is chosen at random, and
 * once every drawing is coloured all flags are cleared so the cycle restarts. UpdateDrawingSprites
 * loads a drawing or document directly without touching those flags.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class ActivityDrawing : AbstractCommandHandler
{
	public GameObjectCommand gameObjectComand;
	public UICommand uiCommandColor;
	public UICommand uiCommandBW;
	public NavigationCommand navigationCommand;
	public Image colorImage;
	public Material scratchSurfaceMaterial;
	public PaintCard paintCard;
	
	private bool _initialized;
	private GameInventory _drawingInventory;
	private DrawingItem _currentDrawngItem;

	public override void Run()
	{
		// The flag ends true only when CheckComponents succeeds and CheckInventory does not clear
		// it; RefreshDrawingActivity does not change it.
		_initialized = false;
		
		if (!CheckComponents())
		{
			return;
		}
		
		if (!CheckInventory())
		{
			return;
		}
		
		RefreshDrawingActivity();
		
		if(!_initialized)
		{
			// Failed to initialize
			return;
		}
		
		gameObjectComand.Run();
		// uiCommandBW is optional here, while uiCommandColor is already required by
		// CheckComponents.
		if(uiCommandColor != null)
		{
			uiCommandColor.Run();
		}
		if(uiCommandBW != null)
		{
			uiCommandBW.Run();
		}
		navigationCommand.Run();
	}

	private bool CheckComponents()
	{
		if (gameObjectComand == null || uiCommandColor == null || navigationCommand == null
		    || colorImage == null || paintCard == null)
		{
			Log.Error("ActivityDrawing", "Required components are not correctly set up.");
			return false;
		}

		_initialized = true;
		return true;
	}

	private bool CheckInventory()
	{
		_drawingInventory = GameRules<MyChildRules>.Get<GameInventory>("DrawingsInventory");
		// An empty inventory stops Run before any drawing is chosen or any command runs.
		if (_drawingInventory.Items.Count == 0)
		{
			_initialized = false;
			Log.Error("ActivityDrawing", "No items available on the Drawings Inventory.");
			return false;
		}

		return true;
	}

	private void RefreshDrawingActivity()
	{
		_currentDrawngItem = GetDrawingFromMandatoryIfAny();
		
		if (_currentDrawngItem == null)
		{
			_currentDrawngItem = GetRandomNonColoredDrawing();
		}
		
		if (_currentDrawngItem != null)
		{
			colorImage.sprite = SimpleResourceHandler.LoadAsset<Sprite>(_currentDrawngItem.GetColorImageResource(), gameObject);
			paintCard.SetScratchSurfaceTexture(Resources.Load<Texture>(_currentDrawngItem.GetResource()));
			paintCard.ResetProgress();
		}
		
		// The chosen drawing counts as coloured as soon as it is shown, before it is painted;
		// MarkAsPainted also clears the current item, so a later call from Unity does nothing.
		MarkAsPainted();
	}
	
	private DrawingItem GetDrawingFromMandatoryIfAny()
	{
		var item = ActivityService.Instance.GetGameItemFromStartedActivityIfAny();
		if (item != null)
		{
			// A started activity item of another type casts to null, and the caller falls back to
			// a random drawing.
			return item as DrawingItem;
		}

		return null;
	}
	
	private DrawingItem GetRandomNonColoredDrawing()
	{
		// Example: with three drawings all coloured, every flag is reset and any of the three can
		// be picked; items that are not DrawingItem are ignored throughout.
		if(!HasAnyNonColoredDrawings())
		{
			ResetDrawings();
		}
			
		List<DrawingItem> nonColoredDrawings = GetNonColoredDrawings();
		if(nonColoredDrawings.IsNullOrEmpty())
		{
			Log.Error("Unable to find any drawings which aren't colored");
			return null;
		}
		
		// The integer overload of Random.Range excludes the upper bound, giving an index from 0 to
		// Count - 1.
		int randomNumber = UnityEngine.Random.Range(0, nonColoredDrawings.Count);
		return nonColoredDrawings[randomNumber];
	}

	private bool HasAnyNonColoredDrawings()
	{
		foreach(var item in _drawingInventory.Items)
		{
			var drawingItem = item as DrawingItem;
			if(drawingItem != null && !drawingItem.isColored)
			{
				return true;
			}
		}
		return false;
	}

	private void ResetDrawings()
	{
		foreach(var item in _drawingInventory.Items)
		{
			var drawingItem = item as DrawingItem;
			if(drawingItem != null)
			{
				drawingItem.isColored = false;
			}
		}
	}
	
	private List<DrawingItem> GetNonColoredDrawings()
	{
		var drawingList = new List<DrawingItem>();
		foreach(var item in _drawingInventory.Items)
		{
			var drawingItem = item as DrawingItem;
			if(drawingItem != null && !drawingItem.isColored)
			{
				drawingList.Add(drawingItem);
			}
		}

		return drawingList;
	}

	public void UpdateDrawingSprites(GameItem item)
	{
		string scratchingResource = null;
		string colorResource = null;

		if (item.ItemType == ItemType.Drawing)
		{
			var drawingItem = item as DrawingItem;
			if (drawingItem == null)
			{
				Log.Error("GameItem", "Item " + item.Name + " is set as type Drawing, but not castable to it");
				return;
			}

			colorResource = drawingItem.GetColorImageResource();
			scratchingResource = drawingItem.GetResource();
		}

		else if (item.ItemType == ItemType.Document)
		{
			var documentItem = item as DocumentItem;
			if (documentItem == null)
			{
				Log.Error("GameItem", "Item " + item.Name + " is set as type Drawing, but not castable to it");
				return;
			}
			
			// For documents the unblurred resource becomes the colour image and the regular
			// resource the scratch surface.
			colorResource = documentItem.ResourceNotBlurred;
			scratchingResource = documentItem.GetResource();
		}

		// Item types other than Drawing and Document leave both resources null and end here.
		if (string.IsNullOrEmpty(scratchingResource) || string.IsNullOrEmpty(colorResource))
		{
			Log.Error("GameItem", "Was unable to parse item " + item.Name + " of type " + item.ItemType + " to valid scratchable source");
			return;
		}

		colorImage.sprite = SimpleResourceHandler.LoadAsset<Sprite>(colorResource, gameObject);
		paintCard.SetScratchSurfaceTexture(Resources.Load<Texture>(scratchingResource));
		paintCard.ResetProgress();
	}

	// called from Unity
	public void MarkAsPainted()
	{
		if (_currentDrawngItem == null)
		{
			return;
		}
		
		_currentDrawngItem.isColored = true;
		_currentDrawngItem = null;
	}
}
