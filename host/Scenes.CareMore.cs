using System.Collections;
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// Care, part B: the location scenes where the child is dressed and combed ("Locations/BedroomCloset"),
    /// fishes ("Locations/Lake"), plays ball ("Locations/LivingRoom"), draws ("Locations/Bedroom") and where the
    /// shop is ("Locations/OutsideStore"). Each is a room (Scenes.Care.cs) the game switches on while the player
    /// is there.
    /// </summary>
    public sealed partial class Scenes
    {
        void RegisterCareMore()
        {
            SceneManager.RegisterSceneBuilder("Locations/BedroomCloset", BuildCloset);
            SceneManager.RegisterSceneBuilder("Locations/Lake", BuildLake);
            SceneManager.RegisterSceneBuilder("Locations/LivingRoom", BuildLivingRoom);
            SceneManager.RegisterSceneBuilder("Locations/Bedroom", BuildBedroom);
            SceneManager.RegisterSceneBuilder("Locations/OutsideStore", BuildStore);
        }

        /// <summary>
        /// The closet: the player's clothes, one at a time (previous/next); a piece is picked up and dressed on the
        /// child (the drag is a click on the piece, then on the child). Combing steps to the next hair style.
        /// </summary>
        void BuildCloset(Scene scene)
        {
            var closetPanel = Room("BedroomCloset");
            var closet = closetPanel.gameObject;
            Inspector.Set(closet.GetComponentInChildren<Live2DPanel>(true), "_showBody", true);
            var wardrobe = Child(closet, "Wardrobe");
            var change = wardrobe.AddComponent<ActivityChangeClothes>();
            var clothes = Item(wardrobe, "Clothes");
            var display = Display<ItemSingleInventoryDisplay>(wardrobe, "Clothes", ItemType.Clothing, clothes);
            clothes.OnItemUpdated.AddPersistentListener(change.UpdateGameItem);
            Inspector.Set(change, "StandardImage", clothes.GetComponent<Image>());
            Inspector.Set(change, "RemainingImage", Child(wardrobe, "RemainingClothes").AddComponent<Image>());
            Inspector.Set(change, "DraggableImage", Child(wardrobe, "DraggedClothes").AddComponent<Image>());
            Inspector.Set(change, "_itemDisplayReference", clothes);
            clothes.gameObject.AddComponent<Button>().onClick.AddPersistentListener(change.StartActivity);
            Button(closet, "ChildOutfit", change.StopActivity).onClick.AddPersistentListener(display.UpdateDisplay);
            closetPanel.OnEnabled.AddPersistentListener(display.ExternalOnEnable);
            closetPanel.OnDisabled.AddPersistentListener(display.ExternalOnDisable);

            var comb = Child<ActivityComb>(closet);
            Button(closet, "CombButton", comb.CombHair);
            Open(closetPanel);
        }

        /// <summary>
        /// The lake: the fish button runs the "Fish" activity and brings out the rod; the float bobs now and then,
        /// and reeling in while it bobs lands a fish or a boot, else the fish got away. Either way the rod is put away.
        /// </summary>
        void BuildLake(Scene scene)
        {
            var lakePanel = Room("Lake");
            var lake = lakePanel.gameObject;
            var rod = Child(lake, "FishingRod");
            var fishing = rod.AddComponent<ActivityFishing>();
            var putAway = rod.AddComponent<GameObjectCommand>();
            Inspector.Set(putAway, "_runCommand", "GameObject/Disable");

            var bobber = Child(rod, "Float");
            var bob = bobber.AddComponent<TweenDuckBobbing>();
            Inspector.Set(bob, "target", bobber.transform);
            Inspector.Set(bob, "direction", new Vector3(0f, -12f, 0f));
            Inspector.Set(bob, "duration", 1.5f);
            Inspector.Set(bob, "vibrato", 4);
            Inspector.Set(bob, "elasticity", 0.5f);

            var fish = Child(lake, "Fish");
            var boot = Child(lake, "Boot");
            Inspector.Set(fishing, "_tweenCommand", Tweens(bobber, bob));
            Inspector.Set(fishing, "_DuppTweener", bob);
            Inspector.Set(fishing, "_fishObject", fish);
            Inspector.Set(fishing, "_fishTweenCommand", Tweens(fish));
            Inspector.Set(fishing, "_garbageObject", boot);
            Inspector.Set(fishing, "_garbageTweenCommand", Tweens(boot));
            Inspector.Set(fishing, "_disableSelfCommand", putAway);
            Inspector.Set(fishing, "OnDuppTweenAudio", "SFX/FishingBob");
            Inspector.Set(fishing, "OnReelInAudio", "SFX/FishingReelIn");
            Inspector.Set(fishing, "OnCaughtFishAudio", "SFX/CaughtFish");
            Inspector.Set(fishing, "OnCaughtBootAudio", "SFX/CaughtBoot");
            Button(rod, "ReelInButton", fishing.FinalizeFishing);
            fish.SetActive(false);
            boot.SetActive(false);
            rod.SetActive(false);

            var fishButton = ActivityButton(lake, "FishButton", "Fish");
            fishButton.OnValidPress.AddPersistentListener(() => rod.SetActive(true));
            fishButton.OnValidPress.AddPersistentListener(() => fishing.SetActive(true));
            fishButton.OnValidPress.AddPersistentListener(fishing.StartFishing);
            Open(lakePanel);
        }

        static TweenCommand Tweens(GameObject go, params AbstractTween[] tweens)
        {
            var command = go.AddComponent<TweenCommand>();
            command.TweensToFire = new List<AbstractTween>(tweens);
            return command;
        }

        /// <summary>
        /// The living room: the resting ball runs "PlayWithBall" and is taken up; each tap on the ball in play
        /// throws it, and after the second throw it is put back.
        /// </summary>
        void BuildLivingRoom(Scene scene)
        {
            var roomPanel = Room("LivingRoom");
            var room = roomPanel.gameObject;
            Inspector.Set(room.GetComponentInChildren<Live2DPanel>(true), "_showBody", true);
            var ballInactive = ActivityButton(room, "Ball_Inactive", "PlayWithBall").gameObject;
            var ballActive = Child(room, "Ball_Active");
            var ball = Child(ballActive, "Ball");
            var animator = ball.AddComponent<Animator>();
            var audio = ball.AddComponent<BallAudio>();
            Inspector.Set(audio, "_audioBallThrow", "SFX/BallThrow");
            Inspector.Set(audio, "_audioBallBounce", "SFX/BallBounce");
            Inspector.Set(audio, "_audioBallCatch", "SFX/BallCatch");
            var counter = ball.AddComponent<ActionBallCounter>();
            counter.animator = animator;
            counter.ballInactive = ballInactive;
            var flight = ball.AddComponent<BallFlight>();
            ball.AddComponent<Button>().onClick.AddPersistentListener(flight.Throw);
            ballActive.SetActive(false);
            ballActive.AddComponent<PlayBallDetection>();

            var take = ballInactive.GetComponent<ActivityButton>();
            take.OnValidPress.AddPersistentListener(() => ballActive.SetActive(true));
            take.OnValidPress.AddPersistentListener(() => ballInactive.SetActive(false));
            Open(roomPanel);
        }

        /// <summary>
        /// Stands in for the ball's animator controller (an asset): a throw plays the states the controller goes
        /// through, with the animation events on them, until the ball is back in the child's hands.
        /// </summary>
        sealed class BallFlight : MonoBehaviour
        {
            public void Throw()
            {
                StartCoroutine(Fly());
            }

            IEnumerator Fly()
            {
                var animator = GetComponent<Animator>();
                var audio = GetComponent<BallAudio>();
                animator.Play("BallForward");
                audio.AudioBallThrow();
                yield return new WaitForSeconds(0.5f);
                animator.Play("BallBackward");
                audio.AudioBallBounce();
                yield return new WaitForSeconds(0.5f);
                animator.Play("BallIdle");
                audio.AudioBallCatch();
            }
        }

        /// <summary>
        /// The bedroom: the draw button runs "Draw" and opens the drawing, a scratch card over a coloured picture;
        /// once enough is scratched off, the drawing is marked painted and closes.
        /// </summary>
        void BuildBedroom(Scene scene)
        {
            var bedroomPanel = Room("Bedroom");
            var bedroom = bedroomPanel.gameObject;
            var panel = Panel<BasicPanel>(bedroom, "DrawingPanel");
            var colorImage = Child(panel.gameObject, "ColorImage").AddComponent<Image>();
            var surface = Child(panel.gameObject, "ScratchSurface");
            var surfaceImage = surface.AddComponent<Image>();
            var rect = surface.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(400f, 300f);

            var card = Child(panel.gameObject, "ScratchCard");
            card.AddComponent<Camera>();
            var paintCard = card.AddComponent<PaintCard>();
            paintCard.Eraser = new Material(Shader.Find("Scratch Card/Eraser")) { mainTexture = new Texture2D(8, 8) };
            paintCard.Progress = new Material(Shader.Find("Scratch Card/Progress"));
            paintCard.ScratchSurface = new Material(Shader.Find("Scratch Card/Mask"));
            paintCard.ScratchSurfaceImageSource = surfaceImage;
            paintCard.EraseProgress = card.AddComponent<EraseProgress>();
            paintCard.BasicPanel = panel;
            paintCard.targetTransform = rect;
            Inspector.Set(paintCard, "_onScratchAudio", "SFX/Scratch");

            var drawing = Child(bedroom, "Drawing").AddComponent<ActivityDrawing>();
            Inspector.Set(drawing, "_runCommand", CommandAttribute.DefaultCommandName);
            drawing.gameObjectComand = Command<GameObjectCommand>(drawing.gameObject, "GameObject/Enable");
            Inspector.Set(drawing.gameObjectComand, "_gameObject", surface);
            drawing.uiCommandColor = Command<UICommand>(drawing.gameObject, "Panel/Enable", panel);
            drawing.navigationCommand = Command<NavigationCommand>(drawing.gameObject, "Lock");
            Inspector.Set(drawing.navigationCommand, "navigation", "Bed");
            drawing.colorImage = colorImage;
            drawing.paintCard = paintCard;

            // Revealed: the scratch surface goes, the drawing closes and the bed can be gone to again.
            paintCard.GameObjectComand = Command<GameObjectCommand>(card, "GameObject/Disable");
            Inspector.Set(paintCard.GameObjectComand, "_gameObject", surface);
            paintCard.UiCommand = Command<UICommand>(card, "Panel/Disable", panel);
            var unlockBed = Command<NavigationCommand>(drawing.gameObject, "Unlock");
            Inspector.Set(unlockBed, "navigation", "Bed");
            paintCard.OnFinishedErasing.AddPersistentListener(drawing.MarkAsPainted);
            paintCard.OnFinishedErasing.AddPersistentListener(unlockBed.Run);
            panel.gameObject.SetActive(false);

            ActivityButton(bedroom, "DrawButton", "Draw").OnValidPress.AddPersistentListener(drawing.Run);
            Open(bedroomPanel);
        }

        static T Command<T>(GameObject go, string run, AbstractPanel panel = null) where T : AbstractCommandHandler
        {
            var command = go.AddComponent<T>();
            Inspector.Set(command, "_runCommand", run);
            if (panel != null) Inspector.Set(command, "_panel", panel);
            return command;
        }

        /// <summary>
        /// The store: the shop button runs "Shop" and opens the counter; each shelf is a purchase button for one
        /// item; the buy button buys the cart, the reset button (or leaving) puts it back.
        /// </summary>
        void BuildStore(Scene scene)
        {
            var storePanel = Room("OutsideStore");
            var store = storePanel.gameObject;
            var counter = Child(store, "ShopCounter");
            var shop = counter.AddComponent<ShopActivity>();
            foreach (var item in new[] { "Porridge", "Flour", "Backpack", "Flowers", "Berries", "RedSweater" })
            {
                var shelf = Button<Lantaro.MyChild.UI.PurchaseButton>(counter, item + "Shelf");
                Inspector.Set(shelf, "_button", shelf.GetComponent<Button>());
                Inspector.Set(shelf, "_gameItem", item);
            }
            Button(counter, "BuyButton", shop.PurchaseShoppingCart);
            Button(counter, "ResetCartButton", shop.ResetShoppingCart);
            counter.SetActive(false);

            ActivityButton(store, "ShopButton", "Shop").OnValidPress.AddPersistentListener(() => counter.SetActive(true));
            storePanel.OnDisabled.AddPersistentListener(() => counter.SetActive(false));
            Open(storePanel);
        }

        /// <summary>A button that runs the first of its activities that may run now.</summary>
        static ActivityButton ActivityButton(GameObject parent, string name, params string[] activities)
        {
            var button = Button<ActivityButton>(parent, name);
            Inspector.Set(button, "_button", button.GetComponent<Button>());
            Inspector.Set(button, "activities", new List<string>(activities));
            return button;
        }
    }
}
