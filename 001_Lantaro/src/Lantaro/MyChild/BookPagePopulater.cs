/*
 * Fills a spawned book page prefab from a page rule. On awake it maps each supported page rule
 * type name to a handler. PopulatePage picks the handler by the rule's runtime type name. The
 * handler casts the rule, writes its localised texts into the title and text fields and loads item
 * sprites into the image containers. Every image container is then shown only if it ends up
 * holding a sprite. Diary pages take their pictures only from items the player's inventory holds,
 * while historical layouts skip that check.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

namespace Lantaro.MyChild
{
    public class BookPagePopulater : PRIBEVAN.ManagedBehaviour
    {
        /// <summary>
        /// Text and image slots a page prefab wires up. Each handler writes only the slots its
        /// layout names, and HistoricalLayout4 is the only one using the second title and text
        /// fields, so a prefab needs just the slots its handler touches assigned.
        /// </summary>
        [SerializeField]    TextMeshProUGUI _titleField1;
        [SerializeField]    TextMeshProUGUI _titleField2;
        [SerializeField]    TextMeshProUGUI _textField1;
        [SerializeField]    TextMeshProUGUI _textField2;
        [SerializeField]    UnityEngine.UI.Image _background;
        [SerializeField]    UnityEngine.UI.Image _imageContainer1;
        [SerializeField]    UnityEngine.UI.Image _imageContainer2;
        [SerializeField]    UnityEngine.UI.Image _imageContainer3;
        [SerializeField]    UnityEngine.UI.Image _imageContainer4;

        /// <summary>
        /// Handlers take the base rule type so they can share one dictionary; each downcasts to its
        /// own rule type.
        /// </summary>
        delegate void PopulatePageFunc(PageRule pageToPopulateFrom);
        /// <summary>
        /// Keyed by short type name (Type.Name) and filled in OnAwake, so PopulatePage must not be
        /// called before OnAwake has run.
        /// </summary>
        Dictionary<string, PopulatePageFunc> _populatePageDelegates;

        protected override void OnAwake()
        {
            base.OnAwake();
            // Twelve rule types have handlers. DiaryBook and HistoricalBook have prefabs in
            // BookPageSpawner but no entry here, so such a rule reaching PopulatePage logs an
            // error and leaves the page unfilled.
            _populatePageDelegates = new Dictionary<string, PopulatePageFunc>
            {
                { typeof(DiaryChapter).Name, PopulateDiaryChapter },
                { typeof(DiarySummary).Name, PopulateDiarySummary },
                { typeof(DiaryQuadPhotos).Name, PopulateDiaryQuadPhotos },
                { typeof(DiaryDualDrawings).Name, PopulateDiaryDualDrawings},
                { typeof(DiaryMonoDrawing).Name, PopulateDiaryMonoDrawing },
                { typeof(DiaryPhotoDrawingMix).Name, PopulateDiaryPhotoDrawingMix },
                { typeof(HistoricalChapter).Name, PopulateHistoricalChapter },
                { typeof(HistoricalLayout1).Name, PopulateHistoricalLayout1 },
                { typeof(HistoricalLayout2).Name, PopulateHistoricalLayout2 },
                { typeof(HistoricalLayout3).Name, PopulateHistoricalLayout3 },
                { typeof(HistoricalLayout4).Name, PopulateHistoricalLayout4 },
                { typeof(HistoricalLayout5).Name, PopulateHistoricalLayout5 }
            };
        }

        public void PopulatePage(PageRule pageToPopulateFrom )
        {
            // The lookup uses the exact runtime type name, so a subclass of a registered rule type
            // finds no handler and is reported rather than falling back to its base type's
            // handler.
            string pageTypeName = pageToPopulateFrom.GetType().Name;
            if(_populatePageDelegates.ContainsKey(pageTypeName) == false)
            {
                PRIBEVAN.Log.Error("Unable to populate page " + pageToPopulateFrom.Name + " as it can't find delegate method corresponding to type " + pageTypeName);
                return;
            }

            // Visibility is settled after the handler, so containers the handler filled are shown
            // and those left without a sprite are hidden.
            _populatePageDelegates[pageTypeName](pageToPopulateFrom);
            SetSpriteStateByContent();
        }

        /// <summary>
        /// A container the handler did not touch keeps the prefab's own sprite, so it stays visible
        /// if the prefab gave it one. Unassigned containers are skipped here, but the handlers do
        /// not check them.
        /// </summary>
        void SetSpriteStateByContent()
        {
            if (_imageContainer1 != null)
                _imageContainer1.enabled = _imageContainer1.sprite != null;
            if (_imageContainer2 != null)
                _imageContainer2.enabled = _imageContainer2.sprite != null;
            if (_imageContainer3 != null)
                _imageContainer3.enabled = _imageContainer3.sprite != null;
            if (_imageContainer4 != null)
                _imageContainer4.enabled = _imageContainer4.sprite != null;
        }

        void PopulateDiaryChapter(PageRule pageToPopulateFrom)
        {
            // A failed cast logs and returns with the page untouched; every handler below follows
            // the same pattern.
            DiaryChapter popFromDC = pageToPopulateFrom as DiaryChapter;
            if(popFromDC == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryChapter");
                return;
            }
            // Each text lookup passes the rule's raw value, the rule name and the field's name,
            // and the field shows whatever comes back; the other handlers use the same three-part
            // call.
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromDC.ChapterText, popFromDC.Name, "ChapterText");
        }

        void PopulateDiarySummary(PageRule pageToPopulateFrom)
        {
            DiarySummary popFromDS = pageToPopulateFrom as DiarySummary;
            if(popFromDS == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiarySummary");
                return;
            }
            // A summary page fills only the first text field, not a title.
            _textField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromDS.SummaryText, pageToPopulateFrom.Name, "SummaryText");
        }

        /// <summary>
        /// Tries to find the GameItem contained by the inventory with name gameItemName, if success it gets the resource and sets the sprite of the image supplied with that sprite from the resources.
        /// If the item can't be found, or isn't of a valid type, then an error message is logged.
        /// </summary>
        void PopulateImageByGameItem(UnityEngine.UI.Image image, string gameItemName, bool mustHaveInInventory = true)
        {
            // With the default true, a missing name or an item the "PlayerInventory" inventory
            // does not hold returns quietly. No error is logged, and the image keeps its current
            // sprite, which the later visibility pass uses to show or hide it.
            if (mustHaveInInventory)
            {
                Model.GameInventory mainInventory = PRIBEVAN.GameRules<MyChildRules>.Get<Model.GameInventory>("PlayerInventory");
                if (string.IsNullOrEmpty(gameItemName) || mainInventory.HaveItem(gameItemName) == false)
                    return;
            }
            // Past the inventory check, the item is looked up by name in the game rules, and its
            // type decides how the sprite path is found.
            Model.GameItem gi = PRIBEVAN.GameRules<MyChildRules>.Get<Model.GameItem>(gameItemName);
            string resource = string.Empty;
            // Photos give their path directly, and plain or findable drawings go through
            // PageRule.GetResourcesFromDrawing. Any other type, or no item at all, is logged, and
            // the image is left as it was.
            if (gi is Model.PhotoItem)
            {
                resource = gi.GetResource();
            }
            else if (gi is Model.DrawingItem || gi is Model.FindableDrawingItem)
            {
                resource = PageRule.GetResourcesFromDrawing(gi);
            }
            else
            {
                PRIBEVAN.Log.Error("Trying to find resource to invalid gameitem to be shown in book. Looking for item of type " + (gi != null ? gi.ItemType.ToString() : "none, no item named " + gameItemName));
                return;
            }
            // Resources.Load returns null when nothing exists at the path, which clears the sprite
            // so SetSpriteStateByContent hides this container.
            image.sprite = UnityEngine.Resources.Load<Sprite>(resource);
        }

        void PopulateDiaryQuadPhotos(PageRule pageToPopulateFrom)
        {
            DiaryQuadPhotos popFromDQP = pageToPopulateFrom as DiaryQuadPhotos;
            if (popFromDQP == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryQuadPhotos");
                return;
            }
            // Diary picture pages keep the default inventory check, so each picture appears only
            // once HaveItem reports the player has that item.
            PopulateImageByGameItem(_imageContainer1, popFromDQP.PhotoItem1);
            PopulateImageByGameItem(_imageContainer2, popFromDQP.PhotoItem2);
            PopulateImageByGameItem(_imageContainer3, popFromDQP.PhotoItem3);
            PopulateImageByGameItem(_imageContainer4, popFromDQP.PhotoItem4);
        }

        void PopulateDiaryDualDrawings(PageRule pageToPopulateFrom)
        {
            DiaryDualDrawings popFromDD = pageToPopulateFrom as DiaryDualDrawings;
            if (popFromDD == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryDualDrawings");
                return;
            }
            PopulateImageByGameItem(_imageContainer1, popFromDD.DrawingItem1);
            PopulateImageByGameItem(_imageContainer2, popFromDD.DrawingItem2);
        }

        void PopulateDiaryMonoDrawing(PageRule pageToPopulateFrom)
        {
            DiaryMonoDrawing popFromMD = pageToPopulateFrom as DiaryMonoDrawing;
            if (popFromMD == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryDualDrawings");
                return;
            }
            PopulateImageByGameItem(_imageContainer1, popFromMD.DrawingItem);
        }

        void PopulateDiaryPhotoDrawingMix(PageRule pageToPopulateFrom)
        {
            DiaryPhotoDrawingMix popFromPDM = pageToPopulateFrom as DiaryPhotoDrawingMix;
            if(popFromPDM == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to DiaryPhotoDrawingMix");
                return;
            }
            // Photos fill the first two containers and the drawing the third; the fourth is left
            // with whatever the prefab set.
            PopulateImageByGameItem(_imageContainer1, popFromPDM.PhotoItem1);
            PopulateImageByGameItem(_imageContainer2, popFromPDM.PhotoItem2);
            PopulateImageByGameItem(_imageContainer3, popFromPDM.DrawingItem1);
        }

        void PopulateHistoricalChapter(PageRule pageToPopulateFrom)
        {
            HistoricalChapter popFromHC = pageToPopulateFrom as HistoricalChapter;
            if(popFromHC == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalChapter");
                return;
            }
            // A chapter page writes only its title.
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHC.ChapterTitle, pageToPopulateFrom.Name, "ChapterTitle");
        }

        void PopulateHistoricalLayout1(PageRule pageToPopulateFrom)
        {
            HistoricalLayout1 popFromHL1 = pageToPopulateFrom as HistoricalLayout1;
            if (popFromHL1 == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout1");
                return;
            }
            // Historical layouts pass false, so their pictures load from the item rules without
            // consulting the inventory.
            PopulateImageByGameItem(_imageContainer1, popFromHL1.TopPicture, false);
            PopulateImageByGameItem(_imageContainer2, popFromHL1.BottomRigthPicture, false);
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL1.LeftTitle, pageToPopulateFrom.Name, "LeftTitle");
            _textField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL1.LeftText, pageToPopulateFrom.Name, "LeftText");
        }

        void PopulateHistoricalLayout2(PageRule pageToPopulateFrom)
        {
            HistoricalLayout2 popFromHL2 = pageToPopulateFrom as HistoricalLayout2;
            if (popFromHL2 == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout2");
                return;
            }
            PopulateImageByGameItem(_imageContainer1, popFromHL2.TopPicture, false);
            PopulateImageByGameItem(_imageContainer2, popFromHL2.MiddlePicture, false);
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL2.MiddleTitle, pageToPopulateFrom.Name, "MiddleTitle");
            _textField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL2.BottomText, pageToPopulateFrom.Name, "BottomText");
        }

        void PopulateHistoricalLayout3(PageRule pageToPopulateFrom)
        {
            HistoricalLayout3 popFromHL3 = pageToPopulateFrom as HistoricalLayout3;
            if(popFromHL3 == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout3");
                return;
            }
            PopulateImageByGameItem(_imageContainer1, popFromHL3.LeftPicture, false);
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL3.RightTitle, pageToPopulateFrom.Name, "RightTitle");
            _textField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL3.RightText, pageToPopulateFrom.Name, "RightText");
        }

        void PopulateHistoricalLayout4(PageRule pageToPopulateFrom)
        {
            HistoricalLayout4 popFromHL4 = pageToPopulateFrom as HistoricalLayout4;
            if (popFromHL4 == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout4");
                return;
            }
            PopulateImageByGameItem(_imageContainer1, popFromHL4.TopRightPicture, false);
            PopulateImageByGameItem(_imageContainer2, popFromHL4.BottomLeftPicture, false);
            // Two text blocks: the top-left pair goes to the first title and text fields, the
            // bottom-right pair to the second.
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL4.TopLeftTitle, pageToPopulateFrom.Name, "TopLeftTitle");
            _textField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL4.TopLeftText, pageToPopulateFrom.Name, "TopLeftText");
            _titleField2.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL4.BottomRightTitle, pageToPopulateFrom.Name, "BottomRightTitle");
            _textField2.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL4.BottomRightText, pageToPopulateFrom.Name, "BottomRightText");
        }

        void PopulateHistoricalLayout5(PageRule pageToPopulateFrom)
        {
            HistoricalLayout5 popFromHL5 = pageToPopulateFrom as HistoricalLayout5;
            if(popFromHL5 == null)
            {
                PRIBEVAN.Log.Error("PagePopulater", "Was unable to cast " + pageToPopulateFrom.Name + " to HistoricalLayout5");
                return;
            }
            // Text only; any image containers keep the prefab's sprites and are shown or hidden by
            // those alone.
            _titleField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL5.Title, pageToPopulateFrom.Name, "Title");
            _textField1.text = PRIBEVAN.GameRules<MyChildRules>.GetLocalisedGameText<PageRule>(popFromHL5.Text, pageToPopulateFrom.Name, "Text");
        }
    }
}
