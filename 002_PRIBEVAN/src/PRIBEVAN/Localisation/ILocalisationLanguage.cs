using PRIBEVAN.Storage;
using Model;
using TMPro;
using UnityEngine;
using Newtonsoft.Json;

namespace PRIBEVAN.Localisation
{
    /// <summary>
    /// Language description read from JSON, with its font and asset bundle data; never saved.
    /// </summary>
    [DataModel( DataModelMode.DontSave )]
    public interface ILocalisationLanguage : IStorage, INamed
    {
        /// <summary>
        /// Resource for the language's flag image.
        /// </summary>
        [ JsonProperty ]
        string FlagResource { get; }

        /// <summary>
        /// Font resource that replaces the default font for this language.
        /// </summary>
        [ JsonProperty ]
        string DefaultOverrideFontResource { get; }

        /// <summary>
        /// Gets a value indicating whether this localisation is pre packaged with assets for standalone. No need to download assets when set.
        /// </summary>
        [ JsonProperty ]
        bool IsPrePackaged { get; }

        /// <summary>
        /// Gets a string hash of files packaged. Use this when packaged and SyncCode=0 to know when an app update is required.
        /// </summary>
        [ JsonProperty ]
        string PackagedHashStringAndroid { get; }
        
        /// <summary>
        /// Works out the path to the flag resource.
        /// </summary>
        string GetFlagResourcePath();
        /// <summary>
        /// Font to use in place of currentFont for this language.
        /// </summary>
        TMP_FontAsset GetOverrideFont( TMP_FontAsset currentFont );
        /// <summary>
        /// Applies the language's text style to the given UI text.
        /// </summary>
        void UpdateStyle( ILocalisedUI ui );
        /// <summary>
        /// Applies the language's text alignment to the given UI text.
        /// </summary>
        void UpdateAlignment( ILocalisedUI ui );

        /// <summary>
        /// Gets a string hash of files packaged. Use this when packaged and SyncCode=0 to know when an app update is required.
        /// </summary>
        [ JsonProperty ]
        string PackagedHashStringIOS { get; }

        /// <summary>
        /// Answers the question of whether or not the bundle has already been loaded or not. If it has it would provide a true
        /// indication and would answer 'no' to <see cref="CanBeReloaded"/>.
        /// </summary>
        /// <returns></returns>
        bool HasBundleLoadedOrInCache();

        /// <summary>
        /// Reads as the opposite of HasBundleLoadedOrInCache.
        /// </summary>
        bool CanBeReloaded();

        /// <summary>
        /// Answers whether the language is ready or is still downloading description data.
        /// </summary>
        /// <returns></returns>
        bool IsLanguageReady();

        /// <summary>
        /// Takes the language content from a bundle that has already been loaded.
        /// </summary>
        void LoadBundleContent( AssetBundle bundle );

        /// <summary>
        /// Name of the asset bundle that holds the language's content.
        /// </summary>
        [ JsonProperty ]
        string AssetBundleName { get; }
        /// <summary>
        /// Coroutine that loads the bundle.
        /// </summary>
        System.Collections.IEnumerator LoadBundle();
    }
}
