#if UNITY_EDITOR
using UnityEditor;
#endif


using System.Collections.Generic;

using UnityEngine.SceneManagement;
using System;
using Model.Localisation;
using PRIBEVAN.Storage;
using System.Linq;
using Newtonsoft.Json;
using PRIBEVAN.Localisation;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using Lantaro.MyChild;

namespace PRIBEVAN {
   public class LocalisationService : Service<LocalisationService> {
      public const string LocalisationPlayerPrefsEntry = "MCL_Localisation_ChosenLanguage";
      public const string FallbackDefaultLanguageKey = "English";

      private Dictionary<string,LocalisedText> _translations;
      public UnityEvent OnLanguageUpdated = new UnityEvent();

      [SerializeField] private Transform _targetCanvas;
      [SerializeField] private GameObject _switchingLanguagePrefab;
      private GameObject _switchingLanguageInstance;
      private Transform _ingameMenuCanvas;

      private string _previousLanguage;
      private Dictionary<string,Dictionary<string,TMP_FontAsset>> _loadedFonts = new Dictionary<string,Dictionary<string, TMP_FontAsset>>();
      private Dictionary<string,bool> _hasLoadedBundle = new Dictionary<string,bool>();
      private Dictionary<string,AssetBundle> _languageBundle = new Dictionary<string,AssetBundle>();
      private HashSet<string> _loadedLanguages = new HashSet<string>();
      private string _chosenCharacterContextArgs;

      public LocalisationService() : base() {

      }

      protected override void OnAwake() {
         base.OnAwake();
         #region InitTranslationFiles
         string language = GetLanguageOrSetDefault();
         if(_translations == null) {
            _translations = new Dictionary<string,LocalisedText>();
         }

         if(!IsTranslationLoaded(Language)) {
            LoadLanguageFull(Language);

         }
         #endregion
      }

      #region PropertyLookup
      public string DefaultLanguage {
         get {
            if(GameRules<FrameworkRules>.Instance.GetKeys<ILocalisationLanguage>().Length == 0) {
               Log.ErrorOnce("Localisation", "HasDefaultLangauge", "No language rules specified, defaulting to English");
               return FallbackDefaultLanguageKey;
            }
            string defaultKey = GameRules<FrameworkRules>.GetDefaultKey<ILocalisationLanguage>();
            if(!string.IsNullOrEmpty(defaultKey)) {
               return defaultKey;
            }
            return FallbackDefaultLanguageKey;
         }
      }
      #endregion

      #region FontHandling
      public TMPro.TMP_FontAsset GetOrLoadFont(string language, string fontResourcePath) {
         if(!_loadedFonts.ContainsKey(language)) {
            _loadedFonts.Add(language,new Dictionary<string,TMP_FontAsset>());
         }
         Dictionary<string,TMP_FontAsset> existingFonts = _loadedFonts[language];
         if(existingFonts.ContainsKey(fontResourcePath)) {
            return existingFonts[fontResourcePath];
         } else {
            if(_languageBundle.ContainsKey(language)) {
               string fontName = "Assets/"+fontResourcePath+".asset";
               AssetBundle bundle = _languageBundle[language];
               if(bundle.Contains(fontName)) {
                  TMP_FontAsset asset = bundle.LoadAsset<TMP_FontAsset>(fontName);
                  if(asset != null) {
                     existingFonts[fontResourcePath] = asset;
                     return asset;
                  }
               }
            }

            return existingFonts[fontResourcePath] = Resources.Load<TMP_FontAsset>(fontResourcePath);
         }
      }
      #endregion
      #region AssetBundle

      public void SetBundle(string language, AssetBundle bundle) {
         _languageBundle[language] = bundle;
         _hasLoadedBundle[language] = false;
      }

      public AssetBundle GetBundle(string language) {
         if(_languageBundle.ContainsKey(language)) {
            return _languageBundle[language];
         }
         return null;
      }

      public bool HasLoadedBundle(string language) {
         if(_hasLoadedBundle.ContainsKey(language)) {
            return _hasLoadedBundle[language];
         }
         return false;
      }

      public void SetHasLoadedBundle(string language) {
         _hasLoadedBundle[language] = true;
      }

      #endregion
      #region Loading Screen

      private Transform GetScreenParent() {
         if(_ingameMenuCanvas == null) {
            AbstractNamedPanel panel  = Game.Find<AbstractNamedPanel>("QuitPanel_2");
            if(panel != null) {
               _ingameMenuCanvas = panel.transform;
            }
         }
         return _ingameMenuCanvas ? _ingameMenuCanvas : _targetCanvas;
      }

      public void ShowLoadingScreen() {
         if(_switchingLanguageInstance != null) {
            HideLoadingScreen();
         }
         _switchingLanguageInstance = Instantiate(_switchingLanguagePrefab,GetScreenParent());

      }

      public void HideLoadingScreen() {
         if(_switchingLanguageInstance == null) {
            return;
         }
         Destroy(_switchingLanguageInstance);
         _switchingLanguageInstance = null;
      }
      #endregion
      #region Translation Retrieval
      public bool IsTranslationLoaded(string language) {
         if(!GameRules<FrameworkRules>.Contains<ILocalisationLanguage>(language)) {
            return false;
         }
         if(_translations == null) {
            _translations = new Dictionary<string,LocalisedText>();
         }
         return _loadedLanguages.Contains(language);
      }

      public bool CanTranslationBeReloaded(string language) {
         ILocalisationLanguage ll = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(language,false);
         return ll.CanBeReloaded();
      }

      public static bool UpdateUI(ILocalisedUI ui) {
         return UpdateUI(Singleton<LocalisationService>.Instance.Language,ui);
      }

      public static bool UpdateUI(string language, ILocalisedUI ui) {
         if(ui == null) {
            Log.Error("UI is null");
            return false;
         }
         if(!GameRules<FrameworkRules>.Contains<ILocalisationLanguage>(language)) {
            return false;
         }
         ILocalisationLanguage ll = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(language,false);
         try {
            TMP_FontAsset overrideFont = ll.GetOverrideFont(ui.OriginalFontAsset);
            if(overrideFont != null && ui.TextMeshGUI.font != overrideFont) {
               ui.TextMeshGUI.font = overrideFont;
            } else if(overrideFont == null && ui.TextMeshGUI.font != ui.OriginalFontAsset) {
               ui.TextMeshGUI.font = ui.OriginalFontAsset;
            }
            ll.UpdateAlignment(ui);
            ll.UpdateStyle(ui);
         } catch(Exception e) {
            Log.Error("Failed to update text ui " + ui.TextMeshGUI.name+" to "+language+" exception follows:\n"+e.Message+"\n"+e.StackTrace);
            return false;
         }
         return true;
      }

      public void UnloadLanguage(string language ) {
         if(!GameRules<FrameworkRules>.Contains<ILocalisationLanguage>(language)) {
            return;
         }

         if(_loadedFonts.ContainsKey(language)) {
            foreach(KeyValuePair<string,TMP_FontAsset> pair in _loadedFonts[language]) {
               if(pair.Key == "Fonts & Materials/Stanberry SDF") continue;
               Resources.UnloadAsset(pair.Value);
            }
            _loadedFonts.Remove(language);
         }
         _loadedLanguages.Remove(language);
         Resources.UnloadUnusedAssets();
      }

      private bool LoadLanguageFull(string language) {
         return LoadLanguageInternal(language,false);
      }

      public bool LoadLanguagePrebuilt(string language) {
         return LoadLanguageInternal(language,true);
      }

      private bool LoadLanguageInternal(string language, bool minimal) {
         if(!GameRules<FrameworkRules>.Contains<ILocalisationLanguage>(language)) {
            return false;
         }
         if(_translations == null) {
            _translations = new Dictionary<string,LocalisedText>();
         }
         ILocalisationLanguage ll = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(language,false);
         if(minimal) {
            LocalisationLanguage.LoadPrebuilt(ll,t => { if(t != null) { _loadedLanguages.Add(language); } OnTranslationLoaded(t); });
         } else {
            StartCoroutine(LocalisationLanguage.Load(ll,t => { if(t != null) { _loadedLanguages.Add(language); } OnTranslationLoaded(t); }));
         }
         return true;
      }
      private void OnTranslationLoaded(List<LocalisedText> translations) {
         if(translations != null) {
            foreach(LocalisedText translation in translations) {
               _translations.AddOrUpdate(translation.N , translation);
            }
         }
         NotifyLanguageChangeAndUnloadPrevious();
      }


      #endregion

      public ILocalisationLanguage LanguageRule {
         get {
            return GameRules<FrameworkRules>.Get<ILocalisationLanguage>(Language,false);
         }
      }
      public string Language {
         get {
            return DataSave_GARLEDEX.GetData_String(LocalisationPlayerPrefsEntry,DefaultLanguage);
         }
         private set {
            if(!GameRules<FrameworkRules>.Contains<ILocalisationLanguage>(value)) {
               Log.Error("Localisation","Language does not exist '"+value+"'");
               return;
            }
            DataSave_GARLEDEX.SaveData(LocalisationPlayerPrefsEntry,value);
         }
      }

      private void UnloadPreviousLanguageFont() {
         if(string.IsNullOrEmpty(_previousLanguage)) {
            return;
         }

         if(!IsTranslationLoaded(_previousLanguage)) {
            return;
         }
         UnloadLanguage(_previousLanguage);
      }

      public static string GetLanguage() {
         return Singleton<LocalisationService>.Instance.Language;
      }

      private string GetLanguageOrSetDefault() {
         string currentLanguage = Language;
         if(string.IsNullOrEmpty(currentLanguage)) {
            Language = DefaultLanguage;
            currentLanguage = DefaultLanguage;
         }
         return currentLanguage;
      }

      public void ChangeLanguageFull(string newLanguage) {
         ChangeLanguageInternal(newLanguage,false);
      }

      public void ChangeLanguagePrebuilt(string newLanguage) {
         ChangeLanguageInternal(newLanguage,true);
      }

      private void ChangeLanguageInternal(string newLanguage, bool prebuilt) {
         if(!GameRules<FrameworkRules>.Contains<ILocalisationLanguage>(newLanguage)) {
            return;
         }
         _previousLanguage = newLanguage == Language ? null : Language;
         Language = newLanguage;

         if(IsTranslationLoaded(newLanguage) && !CanTranslationBeReloaded(newLanguage)) {
            NotifyLanguageChangeAndUnloadPrevious();
         }

         if(prebuilt) {
            LoadLanguagePrebuilt(newLanguage);
         } else {
            LoadLanguageFull(newLanguage);
         }
      }

      private void NotifyLanguageChangeAndUnloadPrevious() {
         if(OnLanguageUpdated != null) {
            OnLanguageUpdated.Invoke();
         }
         UnloadPreviousLanguageFont();
      }

      private void TemporaryName(string language) {
         if(!IsTranslationLoaded(language) || CanTranslationBeReloaded(language)) {
            if(_translations.ContainsKey(language)) {
               _translations.Remove(language);
            }
            if(LoadLanguageFull(language)) {

            } else {
               Log.Error("Localisation","Failed to change language");
               return;
            }
         } else {

         }
      }

      private void OnLanguageChanged(GameProperty languageProperty) {
      }


      #region TranslationHOWTO
      public string GetLocalisedText(string id, string runtimeArguments = null) {
         string language = Language;
         if(_translations == null) {
            Log.Error("Localisation","No translations. Collection was null");
            return "Program Error: no translations";
         } else if(!_translations.ContainsKey(id)) {
            Log.Error("Localisation","id " + id + " does not exist for language '" + language + "'. Closest match was: " + RuleUtil.FindClosestMatch("id",_translations.Keys.ToArray()));
            return "Error: " + id;
         }
         LocalisedText translation = _translations[id];
         string textvalue = GetLocalisation(translation,runtimeArguments);
         if(string.IsNullOrEmpty(textvalue)) {
            string errorMessage = string.Empty;
            if(translation.HasRuntimeVariants()) {
               if(string.IsNullOrEmpty(runtimeArguments)) {
                  errorMessage = "Error. Missing Runtime Arguments for \"" + language + "\" key: " + id;
               } else {
                  errorMessage = "Error. Missing \"" + language + "\" key: " + id + "|" + runtimeArguments;
               }
            } else {
               errorMessage = "Error. Missing \"" + language + "\" key: " + id;
            }
            Log.Error("Localisation",errorMessage);
            return errorMessage;
         }
         return textvalue;
      }

      public static bool HasKey(string id, bool willError = false) {
         if(Singleton<LocalisationService>.Instance._translations == null) {
            Log.Error("Program Error: no translations");
            return false;
         }
         bool keyExists = Singleton<LocalisationService>.Instance._translations.ContainsKey(id);
         if(!keyExists && Singleton<LocalisationService>.Instance.IsCurrentLanguageFullyLoaded()) {
            Log.Error("Localisation","id " + id + " does not exist for language '" + Singleton<LocalisationService>.Instance.Language + "'. Closest match was: " + RuleUtil.FindClosestMatch("id",Singleton<LocalisationService>.Instance._translations.Keys.ToArray()));
         }
         return keyExists;
      }

      public bool IsCurrentLanguageFullyLoaded() {
         if(LanguageRule.IsPrePackaged) {
            return true;
         }
         return LanguageRule.IsLanguageReady();
      }

      public static string GetText(string id,string runtimeArguments = null) {
         return Singleton<LocalisationService>.Instance.GetLocalisedText(id,runtimeArguments);
      }

      public string GetLocalisation(LocalisedText translation, string runtimeContextArgs = null) {
         bool alreadyTriedHeroName = false;
         if(string.IsNullOrEmpty(runtimeContextArgs)) {
            if(!string.IsNullOrEmpty(translation.V)) {
               return translation.V;
            } else {
               runtimeContextArgs = GetChosenCharacterName();
               alreadyTriedHeroName = true;
            }
         }
         if(!translation.HasRuntimeVariants() && !translation.HasRuntimeVariants()) {
            Log.Error("Localisation",  translation.N + "|" + runtimeContextArgs + " in " + Language + " has not runtime variants but got the parameters: "+ runtimeContextArgs );
            return translation.V;
         }
         StringKeyPair keyPair = translation.Vs.Find(v => v.N.Equals(runtimeContextArgs,StringComparison.Ordinal));
         if(keyPair == null) {
            if(!alreadyTriedHeroName) {
               runtimeContextArgs = runtimeContextArgs +"|"+GetChosenCharacterName();
               keyPair = translation.Vs.Find(v => v.N.Equals(runtimeContextArgs,StringComparison.Ordinal));
            }
            if(keyPair == null) {
               Log.Error("Localisation",  translation.N + "|" + runtimeContextArgs + " in " + Language + " is MISSING the runtime context for the parameters: '"+ runtimeContextArgs +  "'");
               return translation.V;
            }
         }
         if(string.IsNullOrEmpty(keyPair.V)) {
            Log.Error("ID was correct but VALUE WAS NULL for: " + translation.N + "|" + runtimeContextArgs  + " in " + Language);
         }
         return keyPair.V;
      }

      protected override void OnGameLoaded() {
         base.OnGameLoaded();
         AbstractGameProperties<GlobalProperties>.Register("ChosenCharacter" , OnChosenCharacterChanged);
         OnChosenCharacterChanged(AbstractGameProperties<GlobalProperties>.Instance["ChosenCharacter"]);
      }

      private void OnChosenCharacterChanged(GameProperty chosenCharacter) {
         _chosenCharacterContextArgs = "ChildsName="+chosenCharacter.Get<string>();
         Debug.Log("#GENDERCHANGE# Switched chosenCaracter to "+_chosenCharacterContextArgs);
      }

      private string GetChosenCharacterName() {
         if(string.IsNullOrEmpty(_chosenCharacterContextArgs)) {
            return "ChildsName="+AbstractGameProperties<GlobalProperties>.Get<string>("ChosenCharacter","Klaus");
         }
         return _chosenCharacterContextArgs;
      }
      #endregion
   }
}
