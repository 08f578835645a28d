/*
 * Describes one translation language: its font overrides, bundle state and how its JSON text is
 * loaded. Text comes from an asset bundle when LocalisationService holds one or AssetBundleService
 * has it cached, otherwise from a Resources TextAsset under Translations/. Both paths end in
 * ParseData, which deserialises, sorts and processes a LocalisedText list and hands it to the
 * caller's callback. Bundles and fonts are stored in LocalisationService, keyed by Name.
 */
using Model.Localisation;
using PRIBEVAN.Storage;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using System;
using Newtonsoft.Json;
using Lantaro.MyChild;
using System.IO;

namespace PRIBEVAN.Localisation {
   public class LocalisationLanguage : AbstractRule, ILocalisationLanguage {

      #region Path
      public static readonly string Folder = "Translations/";
      #endregion

      /// <summary>
      /// Maps a UI's original font name to the resource path of its replacement font.
      /// </summary>
      [JsonProperty]
      protected Dictionary<string, string> OverrideFontLookupTable = new Dictionary<string, string>();

      public LocalisationLanguage() : base() {
      }

      internal LocalisationLanguage(string name) {
         Name = name;
      }

      public string FlagResource {
         get;
         set;
      }

      /// <summary>
      /// Fonts are cached per language in LocalisationService, which tries this language's bundle
      /// before Resources.
      /// </summary>
      private TMP_FontAsset GetOrLoadFont(string fontResourcePath) {
         return Singleton<LocalisationService>.Instance.GetOrLoadFont(Name, fontResourcePath);
      }

      public string DefaultOverrideFontResource {
         get;
         set;
      }

      /// <summary>
      /// When true, LoadJson reads the "_full" resource, and IsLanguageReady counts the language as
      /// ready before AssetBundleService is ready.
      /// </summary>
      public bool IsPrePackaged {
         get;
         private set;
      }

      public string PackagedHashStringAndroid {
         get;
         set;
      }

      public string PackagedHashStringIOS {
         get;
         set;
      }

      public string AssetBundleName {
         get;
         set;
      }

      #region ILocalisationResource
      public string GetFlagResourcePath() {
         return FlagResource;
      }

      /// <summary>
      /// An exact font-name match wins, then DefaultOverrideFontResource; null makes UpdateUI
      /// restore the original font.
      /// </summary>
      public virtual TMP_FontAsset GetOverrideFont(TMP_FontAsset currentFont) {
         if(currentFont == null) {
            Log.Error("Null font provided when getting override, bailing out");
            return null;
         }
         string currentFontName = currentFont.name;
         if(OverrideFontLookupTable.ContainsKey(currentFontName)) {
            return GetOrLoadFont(OverrideFontLookupTable[currentFontName]);
         }

         if(!string.IsNullOrEmpty(DefaultOverrideFontResource)) {
            return GetOrLoadFont(DefaultOverrideFontResource);
         }

         return null;
      }

      public virtual void UpdateStyle(ILocalisedUI ui) {
         // Re-adds any missing OriginalBoldValue bits and keeps the other bits, so Italic with
         // OriginalBoldValue Bold becomes Italic|Bold.
         if((ui.TextMeshGUI.fontStyle & ui.OriginalBoldValue) != ui.OriginalBoldValue) {
            ui.TextMeshGUI.fontStyle |= ui.OriginalBoldValue;
         }
      }

      public virtual void UpdateAlignment(ILocalisedUI ui) {

      }

      /// <summary>
      /// True when a bundle is held or cached but its text has not yet parsed; SetBundle clears
      /// that flag and LoadAssetBundle sets it.
      /// </summary>
      public bool CanBeReloaded() {
         return HasBundleLoadedOrInCache() && !Singleton<LocalisationService>.Instance.HasLoadedBundle(Name);
      }

      /// <summary>
      /// Before AssetBundleService is ready, prepackaged or cached languages count as ready; after
      /// that, only when no update is reported.
      /// </summary>
      public bool IsLanguageReady() {
         if(Singleton<LocalisationService>.Instance.GetBundle(Name) != null) {
            return true;
         }
         if(!Singleton<AssetBundleService>.Instance.IsReady()) {
            return (IsPrePackaged || Singleton<AssetBundleService>.Instance.HasAssetBundleCached(AssetBundleName));
         }
         bool updateAvailable = Singleton<AssetBundleService>.Instance.IsUpdateAvailable(this);
         return !updateAvailable;
      }

      public void LoadBundleContent(AssetBundle bundle) {
         Singleton<LocalisationService>.Instance.SetBundle(Name,bundle);
      }

      /// <summary>
      /// The bundle is registered under Name, where LoadAssetBundle reads it back.
      /// </summary>
      public IEnumerator LoadBundle() {
         yield return Singleton<AssetBundleService>.Instance.LoadCachedBundle(AssetBundleName);
         AssetBundle bundle = Singleton<AssetBundleService>.Instance.GetBundle(AssetBundleName);
         LoadBundleContent(bundle);
      }

      public bool HasBundleLoadedOrInCache() {
         if(Singleton<LocalisationService>.Instance.GetBundle(Name) != null) {
            return true;
         }
         return Singleton<AssetBundleService>.Instance.HasAssetBundleCached(AssetBundleName);
      }

      /// <summary>
      /// A reloadable language first has its fonts and loaded mark dropped; with no bundle, the
      /// Resources JSON is read at once.
      /// </summary>
      public static IEnumerator Load(ILocalisationLanguage language, Action<List<LocalisedText>> onTextLoad) {
         yield return new WaitUntil(Singleton<AssetBundleService>.Instance.HasInitialized);
         if(language.HasBundleLoadedOrInCache()) {
            if(language.CanBeReloaded()) {
               Singleton<LocalisationService>.Instance.UnloadLanguage(language.Name);
            }
            yield return LoadAssetBundle(language,onTextLoad);
         } else {
            LoadJson(language,onTextLoad);
         }
      }

      public static void LoadPrebuilt(ILocalisationLanguage language, Action<List<LocalisedText>> onTextLoad) {
         LoadJson(language,onTextLoad,true);
      }

      public static IEnumerator LoadAssetBundle(ILocalisationLanguage language,Action<List<LocalisedText>> onTextLoad) {
         yield return language.LoadBundle();
         AssetBundle bundle = Singleton<LocalisationService>.Instance.GetBundle(language.Name);
         if(bundle == null) {
            Log.Error("AssetBundle", "Unable to load in assetbundle for language "+language.Name+", cancelling early");
            yield break;
         }
         TextAsset asset =  bundle.LoadAsset<TextAsset>(language.Name);
         string data = asset.text;
         bool successfulParse = ParseData(language,data,onTextLoad);
         // Only a successful parse marks the bundle loaded, so after a failed parse CanBeReloaded
         // stays true.
         if(successfulParse) {
            LocalisationLanguage mcll = language as LocalisationLanguage;
            if(mcll != null) {
               Singleton<LocalisationService>.Instance.SetHasLoadedBundle(mcll.Name);
            }
         }
      }

      public static void LoadJson(ILocalisationLanguage language, Action<List<LocalisedText>> onTextLoad, bool isPartial = false) {
         string path = string.Empty;
         string data = string.Empty;
         // With Name "Spanish", a full load of a prepackaged language reads "Spanish_full" and a
         // partial load reads "Spanish".
         string packageName = (!isPartial && language.IsPrePackaged) ? language.Name+"_full" : language.Name ;
         // Outside play mode the data stays empty, so ParseData logs an error and skips the
         // callback.
         if(Application.isPlaying) {
            path =  System.IO.Path.Combine(Folder, packageName);
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            if(textAsset == null) {
               Log.Error("No text asset could be found at resource path: "+path);
               return;
            }
            data = textAsset.text;
            Resources.UnloadAsset(textAsset);
         }
         ParseData(language,data,onTextLoad);
      }

      /// <summary>
      /// True only when the callback ran without throwing; empty data and exceptions are logged and
      /// give false.
      /// </summary>
      private static bool ParseData(ILocalisationLanguage language, string data, Action<List<LocalisedText>> onTextLoad) {
         bool success = false;
         List<LocalisedText> translations = null;
         if(!string.IsNullOrEmpty(data)) {
            try {
               translations = JsonConvert.DeserializeObject<List<LocalisedText>>(data, JsonDotNetDataSerializer.DefaultSettings);
               // A null deserialisation result throws here and is caught below.
               translations.Sort(new SortLocalisationByName<LocalisedText>());
               foreach(LocalisedText translation in translations) {
                  translation.Process();
               }
               onTextLoad(translations);
               success = true;
            } catch(Exception e) {
               Log.Error(e.Message + "\n" + e.StackTrace);
            }
         }
         Log.ErrorIf("Localisation", !success, "No valid "+language.Name+" localisation exist at the location " + language.Name);
         return success;
      }

      #endregion
   }
}
