/*
 * Drives one Live2D character on a Unity object. When the game loads, it resolves the chosen
 * character from global properties and rules, restores the saved clothing and hairstyle, builds an
 * LAppModel for the render camera, registers with LAppLive2DManager and loads the Default pose
 * model. Every change to character, pose, clothing or hairstyle goes through helpers that swap the
 * model file, reload textures by slot index and set hairstyle parameters. Each frame, Update
 * re-checks outfit rules (throttled to 0.25 seconds unless forced after a scene change) and
 * advances the model. Drawing happens in Update or OnRenderObject, depending on the model's render
 * mode.
 */
using UnityEngine;
using System.Collections.Generic;
using live2d;

using System.Linq;
using System;

using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

public class LAppModelProxy : PRIBEVAN.Service<LAppModelProxy>
{
    public enum Live2DMotionQueueType
    {
        QueueAll = 0,
        QueueLastOnly = 1,
        ReadLastFrameAndSkip = 2,
        SkipDirectly = 3,
    }

    public string path = string.Empty; //pakcage path to load MOC

    public int sceneNo = 0; //reference for the model graphic to show on scenes
    public Live2DMotionQueueType motionQueueType = Live2DMotionQueueType.SkipDirectly;

    /// <summary>
    /// Created once in OnGameLoaded and null until then, which OnRenderObject and Update guard
    /// against.
    /// </summary>
    private LAppModel model;
    /// <summary>
    /// Cached underlying model. SwitchMoc replaces it, so it is refetched after every switch, and
    /// Update, UnityModel and HasUnityModel refetch it lazily when it is null.
    /// </summary>
    private live2d.Live2DModelUnity _unityModel;
    public Texture2D[] texfiles; // Texture load to live2D

    Texture2D texture2;
    bool _isVisible = false;

    public Camera _renderCam;

    bool _hasSetTexture;

    // Live2D.
    private Live2DCharacter _currentCharacter;

    private CharacterClothing _currentClothing;
    private CharacterPose _currentPose;
    private CharacterHairstyle _currentHairstyle;

    public int Texture_No = 0;

    /// <summary>
    /// Set only at the end of a successful OnGameLoaded. Until then Update does nothing, and
    /// ChangeHairstyle only stores the style.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Inspector mirrors of the current state. Every Change method writes these back, so
    /// HandleInspectorTestingValues finds no difference and does not re-apply a change.
    /// </summary>
    [SerializeField]
    private CharacterPose _inspectorNewPose;
    [SerializeField]
    private CharacterHairstyle _inspectorNewHairstyle;
    [SerializeField, Live2DCharacter]
    private string _inspectorNewLive2DCharacter;
    [SerializeField]
    private CharacterClothing _inspectorNewClothing;
    /// <summary>
    /// Lets the first ChangePose call through even when the requested pose equals _currentPose
    /// (Default after loading), so that pose's idle override is still applied.
    /// </summary>
    private bool _hasSetInitialPose;

    public bool RenderLive2DCamOnly;

    // Outfits
    private List<Texture2D> _loadedClothingTextures = new List<Texture2D>();
    /// <summary>
    /// OnRenderObject draws only for a camera whose name matches this exactly.
    /// </summary>
    public string Live2DCameraName = "Live2DCam";
    /// <summary>
    /// Key of the outfit that CheckOutfitToWear last equipped, or empty or null when none.
    /// _currentOutfit keeps its settings so that its clothing can be unequipped when another outfit
    /// passes.
    /// </summary>
    private string _currentOutfitName;
    private OutfitSettings _currentOutfit;
    /// <summary>
    /// Season of the clothing last equipped. Each equip pass compares it with the Season property
    /// to strip clothing of the previous season.
    /// </summary>
    private Season _currentSeasonOutfit;
    /// <summary>
    /// Restriction results for one check pass, so a condition shared by several outfits is
    /// evaluated only once per pass.
    /// </summary>
    private Dictionary<string, bool> _cachedConditionResult;
    /// <summary>
    /// Seconds until the next outfit check. Starting at -1 makes the first visible Update check
    /// immediately.
    /// </summary>
    private float _outfitCheckDelay = -1f;

    /// <summary>
    /// Order matters: the character is resolved first because everything after it reads that
    /// character's poses, and clothing is read before the model loads so that the first UpdateAll
    /// applies the saved textures. With no character or no Default pose, it logs and returns before
    /// the model is created, and _initialized stays false.
    /// </summary>
    [ContextMenu("Setup")]
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        LoadCharacterRuleFromSaveOrNewGame();

        if (_currentCharacter == null || !_currentCharacter.Poses.ContainsKey(CharacterPose.Default))
        {
            PRIBEVAN.Log.Error("No character or default pose", null);
            return;
        }

        // Whenever the ChosenCharacter property changes, switches to the character it names.
        PRIBEVAN.GlobalProperties.Register("ChosenCharacter", (property) =>
        {
            ChangeCharacter(property.Get<string>());
        });

        // After a scene change the outfit check runs at once, bypassing the 0.25 second throttle.
        PRIBEVAN.GameEventService.AddListener("Utility/PostChangeScene", () =>
        {
            CheckOutfitToWear(forced: true);
        });

        LoadClothingFromProperties();
        MarkCurrentClothingAsEquipped();

        LoadHairstyleFromProperties();

        _currentPose = CharacterPose.Default;
        // Falls back to the main camera when no render camera is assigned in the inspector.
        if (_renderCam == null)
        {
            _renderCam = Camera.main;
        }

        model = new LAppModel(this, _renderCam);
        // PreGameReset removes this registration.
        LAppLive2DManager.Instance.AddModel(this);

        var filename = FileManager.getFilename(_currentCharacter.Poses[CharacterPose.Default]);
        var dirname = FileManager.getDirName(_currentCharacter.Poses[CharacterPose.Default]);

        _inspectorNewPose = _currentPose;
        _inspectorNewLive2DCharacter = _currentCharacter.Name;
        _inspectorNewClothing = _currentClothing;
        // Loads the Default pose file first. UpdateAll below then calls SwitchMoc for
        // _currentPose, which is also Default at this point.
        model.LoadFromStreamingAssets(dirname, filename);
        _unityModel = model.GetLive2DModelUnity();

        _initialized = true;

        UpdateAll();
    }

    /// <summary>
    /// Unregisters from LAppLive2DManager, undoing the AddModel in OnGameLoaded.
    /// </summary>
    public override void PreGameReset()
    {
        base.PreGameReset();
        LAppLive2DManager.Instance.RemoveModel(this);
    }

    /// <summary>
    /// A newly adopted child overrides the saved choice: its name is written into ChosenCharacter
    /// before the property is read back.
    /// </summary>
    private void LoadCharacterRuleFromSaveOrNewGame()
    {
        if (Game.Instance.HasAdoptedNewChild)
        {
            PRIBEVAN.GlobalProperties.Set("ChosenCharacter", Game.Instance.AdoptedChildName);
        }

        string chosenCharacter = PRIBEVAN.GlobalProperties.Get<string>("ChosenCharacter");
        _currentCharacter = PRIBEVAN.GameRules<MyChildRules>.Get<Live2DCharacter>(chosenCharacter);
    }

    /// <summary>
    /// Maps the last equipped clothing item to its clothing type. It falls back to Standard when
    /// the property is empty or the rules have no item by that name.
    /// </summary>
    private void LoadClothingFromProperties()
    {
        string clothingEquipped = PRIBEVAN.GlobalProperties.Get<string>("LastClothingEquipped");
        if (!string.IsNullOrEmpty(clothingEquipped) && PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(clothingEquipped))
        {
            _currentClothing = PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>(clothingEquipped).ClothingType;
        }
        else
        {
            _currentClothing = CharacterClothing.Standard;
        }
    }

    /// <summary>
    /// Finds the first clothing rule whose type matches _currentClothing and marks the player's
    /// owned copy as equipped. It logs and stops if no rule matches, the item is not owned, or the
    /// owned item is not a ClothingItem.
    /// </summary>
    private void MarkCurrentClothingAsEquipped()
    {
        List<ClothingItem> clothingList = PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>();
        var clothingItemAsset = clothingList.FirstOrDefault((t) => { return t.ClothingType == _currentClothing; });
        if (clothingItemAsset == null)
        {
            PRIBEVAN.Log.Error("Live2D", "Unable to equip clothing item of type " + _currentClothing + " when starting up, can't find any with corresponding type");
            return;
        }
        GameInventory playerInventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        GameItem item = playerInventory.GetItem(clothingItemAsset.Name);
        if (item == null)
        {
            PRIBEVAN.Log.Error("Inventory", "Unable to equip clothing item " + clothingItemAsset.Name + " since it's not in player's inventory");
            return;
        }
        ClothingItem clothingItem = item as ClothingItem;
        if (clothingItem == null)
        {
            PRIBEVAN.Log.Error("GameItem", "Unable to convert item " + clothingItemAsset.Name + " to ClothingItem");
            return;
        }

        clothingItem.MarkAsEquipped();
    }

    /// <summary>
    /// Re-equips the saved hairstyle item. When the property is empty or names an unknown item, no
    /// hairstyle item is equipped.
    /// </summary>
    private void LoadHairstyleFromProperties()
    {
        string hairStyleEquipped = PRIBEVAN.GlobalProperties.Get<string>("LastHairStyleEquipped");
        if (!string.IsNullOrEmpty(hairStyleEquipped) && PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(hairStyleEquipped))
        {
            PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>(hairStyleEquipped).Equip();
        }        
    }

    public CharacterHairstyle CurrentHairStyle
    {
        get 
        { 
            return _currentHairstyle; 
        }
    }

    /// <summary>
    /// An unknown name is logged together with the nearest rule key, and the current character
    /// stays as it was. On success, the choice is saved in ChosenCharacter and the whole model is
    /// rebuilt, carrying the current pose, clothing and hairstyle over to the new character.
    /// </summary>
    public void ChangeCharacter(string characterName)
    {
        if (!PRIBEVAN.GameRules<MyChildRules>.Contains<Live2DCharacter>(characterName))
        {
            PRIBEVAN.Log.Error("Unable to load character " + characterName + " since it's not in the rules. Closest match is " + RuleUtil.FindClosestMatch(characterName, PRIBEVAN.GameRules<MyChildRules>.Instance.GetKeys<Live2DCharacter>()));
            return;
        }

        _currentCharacter = PRIBEVAN.GameRules<MyChildRules>.Get<Live2DCharacter>(characterName);
        _inspectorNewLive2DCharacter = _currentCharacter.Name;

        PRIBEVAN.GlobalProperties.Set("ChosenCharacter", characterName);
        UpdateAll();
    }

    /// <summary>
    /// After the first call, requesting the pose already shown does nothing. A pose with a default
    /// animation sets the static LAppModel.OverrideIdle to it, which is shared by all LAppModel
    /// instances; otherwise the override is cleared. UpdateAll then reloads the model for that
    /// pose.
    /// </summary>
    public void ChangePose(CharacterPose newPose)
    {
        if (_hasSetInitialPose && newPose == _currentPose)
        {
            return;
        }

        _hasSetInitialPose = true;
        _currentPose = newPose;
        _inspectorNewPose = newPose;

        if (_currentCharacter.PosesDefaultAnimation.ContainsKey(newPose))
        {
            LAppModel.OverrideIdle = _currentCharacter.PosesDefaultAnimation[newPose];
        }
        else
        {
            LAppModel.OverrideIdle = string.Empty;
        }

        UpdateAll();
    }

    /// <summary>
    /// Only the clothing textures are swapped; the model file and primary textures stay as they
    /// are.
    /// </summary>
    public void ChangeClothes(CharacterClothing newClothes)
    {
        _currentClothing = newClothes;
        _inspectorNewClothing = newClothes;

        UpdateClothingTextures();
    }

    public void ChangeHairstyle(CharacterHairstyle newHairstyle)
    {
        _currentHairstyle = newHairstyle;
        _inspectorNewHairstyle = newHairstyle;

        // Before loading finishes there is no model, so the style is only stored here; UpdateAll
        // in OnGameLoaded applies it later.
        if (!_initialized)
        {
            return;
        }

        UpdatehairstyleParams();
    }

    /// <summary>
    /// Visits every hairstyle of the character that has parameters, not only the selected one. The
    /// selected style's parameters get 1 and all others get 0, so switching from style A to B shows
    /// B and hides A. Hair physics follows only the selected style, and parameter names missing
    /// from Live2DParameterDictionary are skipped.
    /// </summary>
    private void UpdatehairstyleParams()
    {
        foreach (var kvp in _currentCharacter.HairstyleSettings)
        {
            HairstyleSettings hairStyle = kvp.Value;
            if (hairStyle.Live2DParameters.IsNullOrEmpty())
            {
                continue;
            }

            float value = kvp.Key == _currentHairstyle ? 1f : 0f;

            if (kvp.Key == _currentHairstyle)
            {
                model.SetHairPhysics(hairStyle.PhysicsEnabled);
            }

            foreach (string parameter in hairStyle.Live2DParameters)
            {
                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(parameter))
                {
                    continue;
                }
                model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[parameter], value);
            }
        }
    }
    
    /// <summary>
    /// Order matters: UpdateCharacter replaces _unityModel, and the texture and parameter steps
    /// must target the new model.
    /// </summary>
    private void UpdateAll()
    {
        UpdateCharacter();
        UpdatePrimaryTextures();
        UpdateClothingTextures();
        UpdatehairstyleParams();
    }

    /// <summary>
    /// Uses the current pose's model file, or the Default one when the character has none for that
    /// pose, then refreshes the cache because SwitchMoc changes the model.
    /// </summary>
    private void UpdateCharacter()
    {
        string modelPath = null;
        if (_currentCharacter.Poses.ContainsKey(_currentPose))
        {
            modelPath = _currentCharacter.Poses[_currentPose];
        }
        else
        {
            modelPath = _currentCharacter.Poses[CharacterPose.Default];
        }

        var filename = FileManager.getFilename(modelPath);
        var dirname = FileManager.getDirName(modelPath);
        model.SwitchMoc(dirname, filename);
        _unityModel = model.GetLive2DModelUnity();
    }

    /// <summary>
    /// Primary textures fill slots 0 to n-1 in list order. A path that Resources.Load cannot find
    /// leaves the old texture in that slot.
    /// </summary>
    public void UpdatePrimaryTextures()
    {
        _hasSetTexture = true;

        if (_currentCharacter.PrimaryTextures.IsNullOrEmpty())
        {
            return;
        }

        for (int i = 0; i < _currentCharacter.PrimaryTextures.Length; ++i)
        {
            var texture = Resources.Load<Texture2D>(_currentCharacter.PrimaryTextures[i]);
            if (texture == null)
            {
                continue;
            }
            _unityModel.setTexture(i, texture);
        }
    }

    /// <summary>
    /// If the character defines no textures for this clothing, nothing changes, including the
    /// textures already loaded.
    /// </summary>
    public void UpdateClothingTextures()
    {
        if (!_currentCharacter.ClothingTextures.ContainsKey(_currentClothing) || _currentCharacter.ClothingTextures[_currentClothing].IsNullOrEmpty())
        {
            return;
        }

        string[] textures = _currentCharacter.ClothingTextures[_currentClothing];
        // Clothing textures go in the slots right after the primary ones: with 2 primary and 3
        // clothing textures, clothing indices 0 to 2 land in slots 2 to 4.
        int textureOffset = _currentCharacter.PrimaryTextures.Length;

        List<Texture2D> loadedClothingTextures = new List<Texture2D>();

        for (int i = 0; i < textures.Length; ++i)
        {
            Texture2D texture = SimpleResourceHandler.LoadTexture(textures[i], gameObject);
            if (texture == null)
            {
                continue;
            }
            loadedClothingTextures.Add(texture);
            _unityModel.releaseModelTextureNo(i + textureOffset);
            _unityModel.setTexture(i + textureOffset, texture);
        }

        // Previously loaded clothing textures that were not reused this time are handed to
        // SimpleResourceHandler for unloading; the new list becomes the record for the next
        // change.
        for (int i = 0; i < _loadedClothingTextures.Count; ++i)
        {
            if (loadedClothingTextures.Contains(_loadedClothingTextures[i]))
            {
                continue;
            }
            SimpleResourceHandler.MarkAssetForUnload(_loadedClothingTextures[i], gameObject);            
        }

        _loadedClothingTextures = loadedClothingTextures;
    }

    /// <summary>
    /// Unity calls this once per camera. Drawing here is limited to the named Live2D camera, a
    /// visible proxy and render mode 0; mode 1 is drawn from Update instead.
    /// </summary>
    void OnRenderObject()
    {
        if (Camera.current.name != Live2DCameraName)
            return; // ここのセクションのカメラの名前で判別

        if (!_isVisible)
            return;

        if (model == null)
        {
            return;
        }

        if (model.GetLive2DModelUnity().getRenderMode() == 0)
        {
            model.Draw(); // Update to be reflected in GL
        }

        if (LAppDefine.DEBUG_DRAW_HIT_AREA)
        {
            model.DrawHitArea();
        }
    }

    /// <summary>
    /// While the proxy is hidden, outfit checks and model updates pause.
    /// </summary>
    void Update()
    {
        if (!_initialized)
        {
            return;
        }

        if (_unityModel == null)
        {
            _unityModel = model.GetLive2DModelUnity();
        }

        if (!_isVisible || model == null)
            return;

        CheckOutfitToWear();
        model.Update();

        if (model.GetLive2DModelUnity().getRenderMode() == 1)
        {
            model.Draw(); // Update to be reflected in GL
        }
    }

    /// <summary>
    /// Unless forced, it subtracts the frame time and returns until the delay reaches zero, then
    /// runs and re-arms 0.25 seconds. Every outfit whose conditions all pass is equipped again and
    /// becomes current, so after one pass the last passing outfit in dictionary order is the one
    /// worn. A current outfit that no longer passes is unequipped, and the current name is cleared.
    /// </summary>
    private void CheckOutfitToWear(bool forced = false)
    {
        if (!forced && _outfitCheckDelay > 0f)
        {
            _outfitCheckDelay -= Time.deltaTime;
            return;
        }

        _outfitCheckDelay = 0.25f;

        if (_cachedConditionResult == null)
        {
            _cachedConditionResult = new Dictionary<string, bool>();
        }
        else
        {
            _cachedConditionResult.Clear();
        }

        foreach (var outfit in _currentCharacter.OutfitSettings)
        {
            if (!OutfitRestrictionsPass(outfit.Value.Conditions))
            {
                if (_currentOutfitName == outfit.Key)
                {
                    TryEquipUnequipSeasonalClothing(outfit.Key, outfit.Value, false);
                    _currentOutfitName = string.Empty;
                }
                continue;
            }
            TryEquipUnequipSeasonalClothing(outfit.Key, outfit.Value, true);
            _currentOutfitName = outfit.Key;
            _currentOutfit = outfit.Value;
        }
    }

    /// <summary>
    /// An empty list passes. Checking stops at the first failing restriction, so later ones are
    /// neither evaluated nor cached in this pass.
    /// </summary>
    private bool OutfitRestrictionsPass(List<string> restrictionsToCheck)
    {
        foreach (var restriction in restrictionsToCheck)
        {
            if (!_cachedConditionResult.ContainsKey(restriction))
            {
                _cachedConditionResult.Add(restriction, ActivityService.Instance.DoesRestrictionPass(restriction));
            }
            if (!_cachedConditionResult[restriction])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the Season property, which defaults to Summer. If the season changed, this outfit's
    /// clothing for the previous season is unequipped. If a different outfit was current, its
    /// previous-season clothing is unequipped too. Finally, this outfit's clothing for the current
    /// season is equipped or unequipped as requested.
    /// </summary>
    private void TryEquipUnequipSeasonalClothing(string outfitName, OutfitSettings outfitSettings, bool equip)
    {
        Season previousSeason = _currentSeasonOutfit;
        _currentSeasonOutfit = GlobalProperties.Get("Season", Season.Summer);
        if (previousSeason != _currentSeasonOutfit)
        {
            TryEquipUnequipClothing(outfitSettings.SeasonalClothing[previousSeason], false);
        }
        if (!string.IsNullOrEmpty(_currentOutfitName) && _currentOutfitName != outfitName)
        {
            TryEquipUnequipClothing(_currentOutfit.SeasonalClothing[previousSeason], false);
        }

        TryEquipUnequipClothing(outfitSettings.SeasonalClothing[_currentSeasonOutfit], equip);
    }

    /// <summary>
    /// Silently skips names not found in the rules, items that are not IEquippableItem, and items
    /// the player does not own.
    /// </summary>
    private void TryEquipUnequipClothing(List<string> wearableItemNames, bool equip)
    {
        GameInventory inventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        foreach (string wearableItemName in wearableItemNames)
        {
            if (!PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(wearableItemName))
            {
                continue;
            }

            GameItem item = PRIBEVAN.GameRules<MyChildRules>.Get<GameItem>(wearableItemName);
            IEquippableItem equippableItem = item as IEquippableItem;
            if (equippableItem != null && inventory.HaveItem(wearableItemName))
            {
                if (equip)
                {
                    equippableItem.Equip();
                }
                else
                {
                    equippableItem.Unequip();
                }
            }
        }
    }

    /// <summary>
    /// Routes inspector edits through the normal Change methods. Because those methods write the
    /// inspector fields back, calling this again right away changes nothing.
    /// </summary>
    private void HandleInspectorTestingValues()
    {
        if (_inspectorNewPose != _currentPose)
        {
            ChangePose(_inspectorNewPose);
        }

        if (_inspectorNewLive2DCharacter != _currentCharacter.Name)
        {
            ChangeCharacter(_inspectorNewLive2DCharacter);
        }

        if (_inspectorNewClothing != _currentClothing)
        {
            ChangeClothes(_inspectorNewClothing);
        }

        if (_inspectorNewHairstyle != _currentHairstyle)
        {
            ChangeHairstyle(_inspectorNewHairstyle);
        }
    }

    public LAppModel GetModel()
    {
        return model;
    }

    public void SetVisible(bool isVisible)
    {
        _isVisible = isVisible;
    }

    public bool GetVisible()
    {
        return _isVisible;
    }

    /// <summary>
    /// Destroys every AudioSource on this object. Unity's Destroy removes components at the end of
    /// the frame, not immediately.
    /// </summary>
    public void ResetAudioSource()
    {
        UnityEngine.Component[] audioSouceList;
        audioSouceList = gameObject.GetComponents<AudioSource>();

        for (var i = 0; i < audioSouceList.Length; i++)
        {
            UnityEngine.Object.Destroy(audioSouceList[i]);
        }
    }

    // Set Expression
    public void SetRandomExpression()
    {
        model.SetRandomExpression();
    }

    public void SetExpression(string name)
    {
        model.SetExpression(name);
    }

    public List<string> GetExpressions
    {
        get { return model.GetExpressions; }
    }

    public List<string> GetMotions
    {
        get
        {
            return model.GetMotions;
        }
    }

    public void StartRandomMotion(string name, int pri)
    {
        model.StartRandomMotion(name, pri);
    }

    public void StartMotion(string group, int no, int pri)
    {
        model.StartMotion(group, no, pri);
    }

    /// <summary>
    /// Returns the cached model, fetching it from LAppModel when the cache is null. If it is still
    /// null, it logs and returns null.
    /// </summary>
    public Live2DModelUnity UnityModel
    {
        get
        {
            if (_unityModel != null)
            {
                return _unityModel;
            }

            _unityModel = model.GetLive2DModelUnity();
            if (_unityModel != null)
            {
                return _unityModel;
            }

            Debug.Log("Could not find UnityModel");
            return _unityModel;
        }
    }

    /// <summary>
    /// Does the same lazy fetch as UnityModel, but reports the result as a bool.
    /// </summary>
    public bool HasUnityModel
    {
        get
        {
            if (_unityModel != null)
            {
                return true;
            }

            _unityModel = model.GetLive2DModelUnity();
            if (_unityModel != null)
            {
                return true;
            }

            Debug.Log("Could not find UnityModel");
            return false;
        }
    }
}
