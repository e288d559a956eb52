/*
 * Keeps sprite animation and collection assets in static fields so any code can reach them. Awake
 * loads the effects animation and the chip and effects collections from Resources. The background
 * and header wall collections are loaded per level by LoadBackgroundCollectionData, and
 * UnloadResources drops them all.
 */
using UnityEngine;
using BurgerGameObjects;

public class GameResources : MonoBehaviour
{
    public static tk2dSpriteAnimation effectsAnimation;
    public static tk2dSpriteCollectionData effectsCollectionData;
    public static tk2dSpriteCollectionData colorChipsCollectionData;
    public static tk2dSpriteCollectionData backgroundCollectionData;
    public static tk2dSpriteCollectionData headerWallCollectionData;

    void Awake()
    {
        effectsAnimation = Resources.Load("Animations/EffectsAnimation", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
        colorChipsCollectionData = Resources.Load("chips_collectionData/chips_collection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
        effectsCollectionData = Resources.Load("EffectsCollectionData/EffectsCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
   
    }

    public void LoadBackgroundCollectionData(int levelNumber)
    {
          // The asset name uses the level's tens and units: level 7 gives hw07 and bg07, level 23
          // gives hw23, and level 123 gives 12 and 3, so hw123. A missing asset leaves the field
          // null.
          headerWallCollectionData = Resources.Load("background_data/hw" + (levelNumber/10).ToString() + (levelNumber%10).ToString(), typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
          backgroundCollectionData = Resources.Load("background_data/bg" + (levelNumber / 10).ToString() + (levelNumber % 10).ToString(), typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
    }

    /// <summary>
    /// The statics are nulled before unloading, so those assets are no longer referenced and can be
    /// freed.
    /// </summary>
    public static void UnloadResources()
    {
        print("RESOURCES UNLOAD");
        effectsAnimation = null;
        effectsCollectionData = null;
        colorChipsCollectionData = null;
        backgroundCollectionData = null;
        headerWallCollectionData = null;
        Resources.UnloadUnusedAssets();

    }

}
