using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// The care rooms: the kitchen table (feed), the kitchen counter (bake), the crafting table in the work room
    /// (craft/mend), the forest with its pick-up spots and the pick-up prefab the spawner places there, the
    /// bathroom sink and tub (wash); and in "Main" the Live2D repositioner that moves the child's portrait to the
    /// room's panel. A drag of the game (food to the child, ingredient to the bowl ...) is a click here on the
    /// object it starts or ends on.
    /// </summary>
    public sealed partial class Scenes
    {
        void RegisterCare()
        {
            SceneManager.RegisterSceneBuilder("Locations/KitchenTable", BuildKitchenTable);
            SceneManager.RegisterSceneBuilder("Locations/KitchenCounter", BuildKitchenCounter);
            SceneManager.RegisterSceneBuilder("Locations/Forest", BuildForest);
            SceneManager.RegisterSceneBuilder("Locations/BathroomSink", _ => Wash<CleanSinkActivity>("BathroomSink", "Washcloth"));
            SceneManager.RegisterSceneBuilder("Locations/BathroomTub", _ => Wash<CleanTubActivity>("BathroomTub", "Sponge"));
            Resources.Register(SpawnGameItemUtility.GetPrefabPathFromItemType(ItemType.PickUpItem), PickUpPrefab());
        }

        /// <summary>Main: the child's portrait panel; with no Live2DPanel for a place it rests on the fallback panel.</summary>
        static void BuildLive2DRepositioner(GameObject root)
        {
            var repositioner = Child(root, "Live2DRepositioner");
            repositioner.AddComponent<CanvasGroup>();
            repositioner.AddComponent<RectTransform>();
            var fallback = Panel<Live2DPanel>(root, "Live2DFallbackPanel");
            fallback.gameObject.AddComponent<RectTransform>();
            Inspector.Set(repositioner.AddComponent<Live2DRepositioner>(), "_fallbackLive2DPanel", fallback);
        }

        /// <summary>A room's portrait panel: the child's model is shown (and so updated) while it is attached there.</summary>
        static Live2DPanel Live2DPanel(GameObject parent, string sceneName)
        {
            var panel = Panel<Live2DPanel>(parent, sceneName + "Child");
            panel.gameObject.AddComponent<RectTransform>();
            Inspector.Set(panel, "_sceneName", sceneName);
            panel.AttachedEvent.AddPersistentListener(() => LAppModelProxy.Instance.SetVisible(true));
            panel.DettachedEvent.AddPersistentListener(() => LAppModelProxy.Instance.SetVisible(false));
            return panel;
        }

        /// <summary>
        /// A room: its canvas switches the room's panel (named as the scene) on while the player is there, off
        /// when the player leaves, and tells the game the screen has changed (PostChangeScene).
        /// </summary>
        static MultiScenePanel Room(string sceneName)
        {
            var canvas = Inactive(sceneName + "Canvas");
            canvas.AddComponent<RectTransform>();
            Inspector.Set(canvas.AddComponent<CanvasPanel>(), "_sceneName", sceneName);
            var room = Child(canvas, sceneName);
            room.AddComponent<RectTransform>();
            room.AddComponent<CanvasGroup>();
            Live2DPanel(room, sceneName);
            NavigationButtons(room, sceneName);
            return room.AddComponent<MultiScenePanel>();
        }

        static void Open(MultiScenePanel room)
        {
            Activate(room.transform.parent.gameObject);
        }

        static T Display<T>(GameObject parent, string name, ItemType type, params ItemDisplay[] items) where T : Lantaro.MyChild.Inventory.ItemInventoryDisplay
        {
            var display = parent.AddComponent<T>();
            Inspector.Set(display, "InventoryName", "PlayerInventory");
            Inspector.Set(display, "ItemType", type);
            Inspector.Set(display, "_itemDisplayList", new List<ItemDisplay>(items));
            Inspector.Set(display, "_previousButton", Button(parent, "Previous" + name, display.Previous));
            Inspector.Set(display, "_nextButton", Button(parent, "Next" + name, display.Next));
            return display;
        }

        static ItemDisplay Item(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<Image>();
            return go.AddComponent<ItemDisplay>();
        }

        /// <summary>What is done to the shown item can be done only while an item is shown.</summary>
        static Button UsableWithItem(ItemDisplay item, Button button)
        {
            item.OnItemUpdated.AddPersistentListener(_ => button.interactable = true);
            item.OnItemRemoved.AddPersistentListener(() => button.interactable = false);
            return button;
        }

        /// <summary>A bench (baking, crafting): the item shown, its progress picture and its particles.</summary>
        static T Bench<T>(GameObject bench, ItemDisplay item) where T : Component
        {
            var activity = bench.AddComponent<T>();
            var progress = Child(bench, "Progress");
            progress.AddComponent<Image>();
            progress.AddComponent<CanvasGroup>();
            var replacement = progress.AddComponent<ImageReplacementProgress>();
            Inspector.Set(replacement, "Image", new List<Sprite> { Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero) });
            var particles = Command<ParticlesCommand>(Child(bench, "Particles"), "ParticleSystem/Play");
            Inspector.Set(activity, "_itemDisplay", item);
            Inspector.Set(activity, "_imageReplacementProgress", replacement);
            Inspector.Set(activity, "_particlesCommand", particles);
            Inspector.Set(activity, "_particlesParentTransform", bench.transform);
            return activity;
        }

        // ---- Locations/KitchenTable: the food on the table; picked up ("Food") and given to the child ("ChildMouth") ----

        void BuildKitchenTable(Scene scene)
        {
            var room = Room("KitchenTable");
            var foods = Child(room.gameObject, "Foods");
            var eat = foods.AddComponent<ActivityEat>();
            var previous = Item(foods, "PreviousFoodItem");
            var middle = Item(foods, "FoodItem");
            var next = Item(foods, "NextFoodItem");
            var display = Display<ItemTripleInventoryDisplay>(foods, "Food", ItemType.Food, previous, middle, next);
            display.PreviousItem = previous;
            display.MiddleItem = middle;
            display.NextItem = next;
            middle.OnItemUpdated.AddPersistentListener(eat.UpdateGameItem);
            Inspector.Set(eat, "StandardImage", middle.GetComponent<Image>());
            Inspector.Set(eat, "RemainingImage", Child(foods, "RemainingFood").AddComponent<Image>());
            // The food is picked up by its drag image ("Food"), which the game hides once the plate is empty.
            var food = Child(foods, "Food");
            Inspector.Set(eat, "DraggableImage", food.AddComponent<Image>());
            UsableWithItem(middle, food.AddComponent<Button>()).onClick.AddPersistentListener(eat.StartEatingActivity);

            // The child takes the food only when it can eat it now.
            var mouth = Button(room.gameObject, "ChildMouth", eat.StopEatingActivity);
            mouth.onClick.AddPersistentListener(() => mouth.gameObject.SetActive(false));
            mouth.gameObject.SetActive(false);
            eat.CanEatEvent.AddPersistentListener(() => mouth.gameObject.SetActive(true));
            room.OnEnabled.AddPersistentListener(display.ExternalOnEnable);
            room.OnEnabled.AddPersistentListener(eat.ExternalOnEnable);
            room.OnDisabled.AddPersistentListener(display.ExternalOnDisable);
            room.OnDisabled.AddPersistentListener(eat.ExternalOnDisable);
            Open(room);
        }

        // ---- Locations/KitchenCounter: the ingredient shown is put in the bowl ("Bowl") and baked ----

        void BuildKitchenCounter(Scene scene)
        {
            var room = Room("KitchenCounter");
            var counter = Child(room.gameObject, "Counter");
            var ingredient = Item(counter, "Ingredient");
            var display = Display<ItemSingleInventoryDisplay>(counter, "Ingredient", ItemType.FoodIngredient, ingredient);
            room.OnEnabled.AddPersistentListener(display.ExternalOnEnable);
            room.OnDisabled.AddPersistentListener(display.ExternalOnDisable);
            var bake = Bench<ActivityBake>(counter, ingredient);
            ingredient.OnItemUpdated.AddPersistentListener(bake.UpdateGameItem);
            UsableWithItem(ingredient, Button(counter, "Bowl", bake.UpdateBakingItems));
            Open(room);
        }

        // ---- Locations/WorkRoom (built with the documents): the crafting table; each "Stitch" is one step ----

        static void BuildCraftTable(GameObject room)
        {
            var table = Child(room, "CraftTable");
            var item = Item(table, "CraftItem");
            Display<ItemSingleInventoryDisplay>(table, "CraftItem", ItemType.Crafting, item);
            var craft = Bench<ActivityCraft>(table, item);
            item.OnItemUpdated.AddPersistentListener(craft.UpdateGameItem);
            item.OnItemUpdated.AddPersistentListener(_ => craft.UpdateBakingItems());
            UsableWithItem(item, Button(table, "Stitch", craft.UpdateCfartingStatus));
        }

        // ---- Locations/Forest: the spots the pick-up stocker fills; a spawned pick-up is taken with a click ----

        void BuildForest(Scene scene)
        {
            var room = Room("Forest");
            var spots = Child(room.gameObject, "PickUpSpots");
            Inspector.Set(spots.AddComponent<SpawnItemContainer>(), "_navigation", "Forest");
            for (int i = 1; i <= 3; i++)
            {
                var spot = Child(spots, "PickUpSpawner_0" + i);
                spot.AddComponent<RectTransform>();
                var placement = spot.AddComponent<SpawnablePlacement>();
                Inspector.Set(placement, "_name", spot.name);
                Inspector.Set(placement, "spawnableTypes", new List<ItemType> { ItemType.PickUpItem });
            }
            Open(room);
        }

        static GameObject PickUpPrefab()
        {
            var container = Inactive("PickUpContainer");
            var pickUp = Child(container, "PickUp");
            pickUp.AddComponent<Image>();
            var activity = pickUp.AddComponent<ActivityPickUp>();
            Inspector.Set(activity, "_inventoryName", "PlayerInventory");
            pickUp.AddComponent<Button>().onClick.AddPersistentListener(activity.FinalizePickup);
            return container;
        }

        // ---- Locations/BathroomSink and BathroomTub: each click of the cloth is one wash ----

        static void Wash<T>(string sceneName, string tool) where T : Component, PRIBEVAN.Commands.IRun
        {
            var room = Room(sceneName);
            Button<T>(room.gameObject, tool);
            Open(room);
        }
    }
}
