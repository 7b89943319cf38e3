/*
 * Maps each AnimationType to a prefab path under the SpriteStudio Resources folder, instantiates
 * that prefab under a parent object, and starts its SsSprite playing. When an image URL is given
 * and the type has an entry in materialNames, a coroutine fetches the image through
 * Image.GetTexture. It then assigns the image to the renderer's material with that name, so one
 * prefab can show different pictures. LoadAnimation is the only public entry point, and both
 * lookup tables are static and only read.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using App;
using App.Util;
using App.Data;
using App.Model;


namespace App.Util{
    public class SSAnimationLoader
    {
        /// <summary>
        /// Keys for both tables. A value that has no animationFiles entry makes LoadAnimation log
        /// an error and then try to load using only the directory prefix.
        /// </summary>
        public enum AnimationType
        {
            FLOOR_CONDIMENT_USE,
            FLOOR_FOOD_EMPTY,
            FLOOR_INSPIRATION,
            FLOOR_LEVELUP,
            FLOOR_POPULAR,
            FLOOR_REQUEST,
            FLOOR_RESPOND,              // 店内：注文受付
            FLOOR_SATISFIED,
            FLOOR_SERVICE,              // 店内：おまけ
            FLOOR_STATUS,               // 店内：ステータス変化
            FLOOR_STATUS_NOANIME,
            
            KITCHEN_COOKING_BOIL,       // 厨房：調理中（茹）
            KITCHEN_COOKING_BOILWATER,  // 厨房：調理中（煮る）
            KITCHEN_COOKING_COOL,       // 厨房：調理中（冷）
            KITCHEN_COOKING_DECORATE,   // 厨房：調理中（盛）
            KITCHEN_COOKING_GRIL,       // 厨房：調理中（焼）
            KITCHEN_COOKING_MIX,        // 厨房：調理中（混）
            KITCHEN_COOKING_STEAM,      // 厨房：調理中（蒸）
            KITCHEN_COOKWAIT_BOIL,      // 厨房：調理終了（茹）
            KITCHEN_COOKWAIT_BOILWATER, // 厨房：調理終了（煮る）
            KITCHEN_COOKWAIT_COOL,      // 厨房：調理終了（冷）
            KITCHEN_COOKWAIT_DECORATE,  // 厨房：調理終了（盛）
            KITCHEN_COOKWAIT_GRIL,      // 厨房：調理終了（焼）
            KITCHEN_COOKWAIT_MIX,       // 厨房：調理終了（混）
            KITCHEN_COOKWAIT_STEAM,     // 厨房：調理終了（蒸）
            KITCHEN_CLEANUP,            // 厨房：清掃
            KITCHEN_DEKIBAEUP,          // 厨房：できばえUP
            KITCHEN_HITOTEMA_FAIL,      // 厨房：ひと手間失敗
            KITCHEN_LEVELUP,
            KITCHEN_SERVE,              // 厨房：テーブルに料理やさんが持っていく
            KITCHEN_STOVE_EMPTY,        // 厨房：コンロが空の時
            KITCHEN_RECIPE_LEVELUP,
            KITCHEN_RECIPE_MASTER,
            
            GACHA_LOAD,                 // ガチャ：ガチャ回転中
            GACHA_LOT,                  // ガチャ：抽選結果表示
            GACHA_POP,
            GACHA_EX_RARE,
            GACHA_EX_SRARE,
        }
        
        /// <summary>
        /// Prefix added to every table path before Resources.Load. The table entries themselves
        /// therefore leave it out.
        /// </summary>
        protected const string ANIMATION_DIR = "SpriteStudio/";
        
        /// <summary>
        /// Paths are relative to a Resources folder and have no file extension, as Resources.Load
        /// expects.
        /// </summary>
        private static Dictionary<AnimationType, string> animationFiles = new Dictionary<AnimationType, string>()
        {
            //----------------------
            // 店内
            //----------------------
            { AnimationType.FLOOR_CONDIMENT_USE, "Floor/floor_condiment_use_ssa" },
            { AnimationType.FLOOR_FOOD_EMPTY, "Floor/Food/Prefabs/floor_food_empty_ssa" },
            { AnimationType.FLOOR_INSPIRATION, string.Empty },
            { AnimationType.FLOOR_LEVELUP, string.Empty },
            { AnimationType.FLOOR_POPULAR, string.Empty },
            { AnimationType.FLOOR_REQUEST, string.Empty },
            { AnimationType.FLOOR_RESPOND, string.Empty },
            { AnimationType.FLOOR_SATISFIED, string.Empty },
            { AnimationType.FLOOR_SERVICE, string.Empty },
            { AnimationType.FLOOR_STATUS, string.Empty },
            { AnimationType.FLOOR_STATUS_NOANIME, string.Empty },
	    
            //----------------------
            // 厨房
            //----------------------
            { AnimationType.KITCHEN_COOKING_BOIL, "Kitchen/Cooking/Boil/Prefabs/kitchen_cooking_boil_ssa" },
            { AnimationType.KITCHEN_COOKING_BOILWATER, "Kitchen/Cooking/BoilWater/Prefabs/kitchen_cooking_boilwater_ssa" },
            { AnimationType.KITCHEN_COOKING_COOL, "Kitchen/Cooking/Cool/Prefabs/kitchen_cooking_cool_ssa" },
            { AnimationType.KITCHEN_COOKING_DECORATE, "Kitchen/Cooking/Decorate/Prefabs/kitchen_cooking_decorate_ssa" },
            { AnimationType.KITCHEN_COOKING_GRIL, "Kitchen/Cooking/Gril/Prefabs/kitchen_cooking_gril_ssa" },
            { AnimationType.KITCHEN_COOKING_MIX, "Kitchen/Cooking/Mix/Prefabs/kitchen_cooking_mix_ssa" },
            { AnimationType.KITCHEN_COOKING_STEAM, "Kitchen/Cooking/Steam/Prefabs/kitchen_cooking_steam_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_BOIL, "Kitchen/CookWait/Boil/Prefabs/kitchen_cookwait_boil_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_BOILWATER, "Kitchen/CookWait/BoilWater/Prefabs/kitchen_cookwait_boilwater_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_COOL, "Kitchen/CookWait/Cool/Prefabs/kitchen_cookwait_cool_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_DECORATE, "Kitchen/CookWait/Decorate/Prefabs/kitchen_cookwait_decorate_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_GRIL, "Kitchen/CookWait/Gril/Prefabs/kitchen_cookwait_gril_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_MIX, "Kitchen/CookWait/Mix/Prefabs/kitchen_cookwait_mix_ssa" },
            { AnimationType.KITCHEN_COOKWAIT_STEAM, "Kitchen/CookWait/Steam/Prefabs/kitchen_cookwait_steam_ssa" },
            { AnimationType.KITCHEN_CLEANUP, "Kitchen/Cleanup/Prefabs/kitchen_cleanup_ssa" },
            { AnimationType.KITCHEN_DEKIBAEUP, "Kitchen/Dekibaeup/Prefabs/kitchen_dekibaeup_ssa" },
            { AnimationType.KITCHEN_HITOTEMA_FAIL, "Kitchen/Hitotema/Prefabs/kitchen_hitotema_fail_ssa" },        
            { AnimationType.KITCHEN_LEVELUP, "Kitchen/Levelup/Prefabs/kitchen_levelup_ssa" },        
            { AnimationType.KITCHEN_SERVE, "Kitchen/Serve/Prefabs/kitchen_serve_ssa" },        
            { AnimationType.KITCHEN_STOVE_EMPTY, "Kitchen/Stove/Prefabs/kitchen_stove_empty_ssa" },        
            { AnimationType.KITCHEN_RECIPE_LEVELUP, "Kitchen/Recipe/Levelup/Prefabs/kitchen_recipe_levelup_ssa" },        
            { AnimationType.KITCHEN_RECIPE_MASTER, "Kitchen/Recipe/Master/Prefabs/kitchen_recipe_master_ssa" },        
	    
            //----------------------
            // ガチャ
            //----------------------
            { AnimationType.GACHA_LOAD, "Gacha/Prefabs/gacha_turn1_ssa" },
            { AnimationType.GACHA_LOT, "Gacha/Prefabs/gacha_turn2_ssa" },
            { AnimationType.GACHA_POP, "Gacha/Prefabs/gacha_turn3_ssa" },
            { AnimationType.GACHA_EX_RARE, "Gacha/Prefabs/gacha_turn4_2_ssa" }, 
            { AnimationType.GACHA_EX_SRARE, "Gacha/Prefabs/gacha_turn4_1_ssa" }, 

        };
        
        /// <summary>
        /// Only the types listed here accept a replacement image. Each value is compared with the
        /// material names on the instantiated prefab's renderer.
        /// </summary>
        private static Dictionary<AnimationType, string> materialNames = new Dictionary<AnimationType, string>()
        {
            //----------------------
            // 店内
            //----------------------
            { AnimationType.FLOOR_FOOD_EMPTY, "tabemono_kari_Mat_NonColorMixAlpha" },
            
        };
        
        public static SsSprite LoadAnimation(AnimationType animationType, GameObject parent, Vector3 localPosition, Vector3 localScale, string imageUrl = null, int depth = 1)
        {
            string filePath;
            // A missing key is only logged. filePath stays null, concatenation turns it into just
            // the directory prefix, and loading goes on.
            if (!animationFiles.TryGetValue(animationType, out filePath))
            {
                Log.Error("SSAnimation " + animationType.ToString() + " : Animation File Not Found");
            }
            filePath = ANIMATION_DIR + filePath;
            UnityEngine.Object objectSource = Resources.Load(filePath);
            // When no prefab exists at the path, the method returns null instead of throwing, so
            // callers must check the result.
            if (objectSource == null)
            {
                return null;
            }
            
            // The prefab is created at the origin with no rotation. Its final placement is set
            // after parenting.
            GameObject animationObejct = UnityEngine.Object.Instantiate(objectSource, Vector3.zero, Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
            // Uses the parent's layer so that cameras that render the parent by layer also render
            // the animation.
            animationObejct.layer = parent.layer;
            // Setting transform.parent keeps the world position. That is why scale and local
            // position are assigned after this line, which makes them relative to the parent.
            animationObejct.transform.parent = parent.transform;
            animationObejct.transform.localScale = localScale;
            animationObejct.transform.localPosition = localPosition;
            // Activated explicitly in case the prefab was saved inactive.
            animationObejct.SetActive(true);
            
            // 画像差し替え
            if (! string.IsNullOrEmpty(imageUrl) && materialNames.ContainsKey(animationType))
            {
                // Started without waiting for it. The sprite is returned at once and may show the
                // prefab's own picture until the fetch finishes.
                SyGlobal.BeginCoroutine((ReplaceTexture(animationObejct, imageUrl, materialNames[animationType])), false);
            }
            
            // The prefab must carry an SsSprite component. Depth is set before Play so the first
            // frame already uses it.
            SsSprite sprite = animationObejct.GetComponent<SsSprite>();
            sprite.depth = depth;
            sprite.Play();

            return sprite;
        }
        
        // 画像差し替え
        private static IEnumerator ReplaceTexture(GameObject animationObject, string imageUrl, string materialName)
        {
            // Without a MeshRenderer, the coroutine ends and nothing is replaced.
            MeshRenderer mesh_renderer = animationObject.GetComponent<MeshRenderer>();
            if (mesh_renderer != null)
            {
                // sharedMaterials are shared assets and are only used to find the material by name;
                // the picture is set on this renderer's own material copy.
                Material[] materials = mesh_renderer.sharedMaterials;
                for (int i = 0; i < materials.Length; ++i)
                {
                    if (materials[i] == null)
                    {
                        continue;
                    }
                    // Only the first material whose name matches is replaced, because the loop
                    // breaks after handling it.
                    if (materials[i].name.ToString().Equals(materialName))
                    {
                        // Index i is the same in sharedMaterials and materials, so the copy taken
                        // here corresponds to the material whose name matched.
                        Material instanced = mesh_renderer.materials[i];
                        // Waits for the fetch coroutine to finish. The texture is assigned in the
                        // callback when it arrives.
                        yield return SyGlobal.BeginCoroutine((Image.GetTexture(animationObject, imageUrl, 360, 360, delegate(Texture obj)
                        {
                            // instanced was captured before the wait, so the texture goes on this
                            // renderer's copy and not on other instances of the prefab.
                            instanced.mainTexture = obj;
                        })), false);
                        break;
                    }
                    // Waits one frame for each non-matching material, which spreads the search
                    // over several frames. Null entries skip this wait.
                    yield return 0;
                }
            }
        }
        
    }
}
