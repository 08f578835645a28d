/*
 * Spawns book page prefabs under a UI parent. A table maps type names to resource paths and picks
 * the prefab for a page rule. SpawnPage instantiates that prefab and hands the rule to the
 * prefab's BookPagePopulater to fill in, destroying the instance if that component is missing.
 * SpawnLeftPage only instantiates the prefab for a type name, without filling it.
 */
using PRIBEVAN;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class BookPageSpawner : ManagedBehaviour
    {
        /// <summary>
        /// Maps a page rule's short type name to a path under a Resources folder. The two book
        /// entries point at left-page prefabs. The field is public and mutable, so entries can be
        /// changed at runtime.
        /// </summary>
        public Dictionary<string, string> PrefabsToSpawn = new Dictionary<string, string>
        {
            { typeof(DiaryBook).Name, "Prefabs/Pages/DiaryLeftPage" },
            { typeof(DiaryChapter).Name, "Prefabs/Pages/DiaryChapter" },
            { typeof(DiarySummary).Name, "Prefabs/Pages/DiarySummary" },
            { typeof(DiaryQuadPhotos).Name, "Prefabs/Pages/DiaryQuadPhotos" },
            { typeof(DiaryDualDrawings).Name, "Prefabs/Pages/DiaryDualDrawings" },
            { typeof(DiaryMonoDrawing).Name, "Prefabs/Pages/DiaryMonoDrawing" },
            { typeof(DiaryPhotoDrawingMix).Name, "Prefabs/Pages/DiaryPhotoDrawingMix" },
            { typeof(HistoricalBook).Name, "Prefabs/Pages/HistoricalLeftPage" },
            { typeof(HistoricalChapter).Name, "Prefabs/Pages/HistoricalChapter" },
            { typeof(HistoricalLayout1).Name, "Prefabs/Pages/HistoricalLayout1" },
            { typeof(HistoricalLayout2).Name, "Prefabs/Pages/HistoricalLayout2" },
            { typeof(HistoricalLayout3).Name, "Prefabs/Pages/HistoricalLayout3" },
            { typeof(HistoricalLayout4).Name, "Prefabs/Pages/HistoricalLayout4" },
            { typeof(HistoricalLayout5).Name, "Prefabs/Pages/HistoricalLayout5" }
        };

        protected override void OnStart()
        {
            base.OnStart();
            // Registered so other code can find the spawner through PRIBEVAN.Game. Registration happens
            // in OnStart, so lookups made earlier will not find it.
            PRIBEVAN.Game.Register<BookPageSpawner>(this);
        }

        /// <summary>
        /// typeName must be a key of PrefabsToSpawn; the spawned page is neither populated nor
        /// returned.
        /// </summary>
        public void SpawnLeftPage(string typeName, RectTransform parent = null)
        {
            if(PrefabsToSpawn.ContainsKey(typeName) == false)
            {
                PRIBEVAN.Log.Error("Can't find left page that corresponds with typename " + typeName);
                return;
            }
            InstantiatePrefab(PrefabsToSpawn[typeName], parent);
        }

        /// <summary>
        /// Instantiates prefab with supplied path name. If no RectTransform is supplied, then the parent will be the RectTransform in the attached gameobject.
        /// </summary>
        /// <returns>The instantiated gameobject (null if it fails).</returns>
        GameObject InstantiatePrefab( string prefab, RectTransform parent = null )
        {
            // A null parent falls back to this object's RectTransform; if that is also null, the
            // instance is created without a parent.
            if (parent == null)
                parent = RectTransform;

            GameObject spawnedPage = Instantiate(UnityEngine.Resources.Load<GameObject>(prefab), parent != null ? parent : RectTransform);
            if (spawnedPage == null)
            {
                PRIBEVAN.Log.Error("Was unable to instantiate prefab " + prefab);
                return null;
            }

            return spawnedPage;
        }

        /// <summary>
        /// Spawns the page of the pagerule with the supplied name.
        /// </summary>
        public void SpawnPage( string nameOfPageRule )
        {
            // Resolves the rule by name from the game rules, then spawns it under the default
            // parent.
            PageRule pageRuleToSpawn = PRIBEVAN.GameRules<MyChildRules>.Get<PageRule>(nameOfPageRule);
            if(pageRuleToSpawn == null)
            {
                PRIBEVAN.Log.Error("Couldn't find pagerule with name " + nameOfPageRule);
                return;
            }
            SpawnPage(pageRuleToSpawn);
        }

        public void SpawnPage( PageRule pageToPopulateWith, RectTransform parent = null )
        {
            // The prefab is chosen by the rule's exact runtime type name, the same key
            // BookPagePopulater uses for its handlers, so a type must appear in both tables to be
            // spawned and filled.
            string popTypeName = pageToPopulateWith.GetType().Name;
            if(PrefabsToSpawn.ContainsKey(popTypeName) == false)
            {
                PRIBEVAN.Log.Error("Unable to spawn page since bookrule " + pageToPopulateWith.Name + " of type " + popTypeName + " doesn't have an associated prefab");
                return;
            }
            GameObject spawnedPage = InstantiatePrefab(PrefabsToSpawn[popTypeName], parent);
            if (spawnedPage == null)
                return;

            BookPagePopulater pp = spawnedPage.GetComponent<BookPagePopulater>();
            if(pp == null)
            {
                PRIBEVAN.Log.Error("Unable to find component of type BookPagePopulater on prefab object");
                // Without a populater the page cannot be filled, so the fresh instance is removed
                // rather than left empty in the hierarchy.
                Destroy(spawnedPage);
                return;
            }
            // The populater's handler dictionary is built in its OnAwake, which has to have run by
            // this call.
            pp.PopulatePage(pageToPopulateWith);
        }
    }
}
