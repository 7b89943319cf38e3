/*
 * Dresses a closet avatar sprite by mapping each chosen avatar part to one or more sprite
 * materials, then loading a texture for each material from asset bundles and swapping it in.
 * DressupAvatar works out a texture name per material and calls ReplaceTexture once for each
 * material in materialTexturePrefixesMap. Each call counts down _replaceCount, and when it reaches
 * zero OnReplaceTextureDone runs. That final step releases texture cache entries the previous
 * dress-up used but this one did not, puts a NullParts material into empty or "0" slots, and shows
 * the renderer again. The renderer stays hidden from the start of DressupAvatar until that final
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using Sy;
using UnityEngine;

namespace App.View.Common.Bind {
/// <summary>
/// Uses inherited members it does not declare (ssSprite, renderer, userAvatar, _replaceCount,
/// GetMaterial, animationFiles). It adds the closet-specific part-to-material, texture naming and
/// asset bundle rules.
/// </summary>
public class ClosetAvatarView : AvatarViewBase {
    #region Constants
    const string TEXTURE_PATH                      = "SpriteStudio/Avatars/Textures/";
    const string FRONT_TEXTURE_PATH                = "SpriteStudio/Avatars/Textures/Front/";
    const string REVERSE_TEXTURE_PATH              = "SpriteStudio/Avatars/Textures/Reverse/";
    const string FRONT_PRESSED_TEXTURE_PATH        = "SpriteStudio/Avatars/Textures/Front/Pressed/";
    const string REVERSE_PRESSED_TEXTURE_PATH      = "SpriteStudio/Avatars/Textures/Reverse/Pressed/";
    const string EMPTY_TEXTURE_PATH                = "SpriteStudio/Avatars/Textures/Front/0";
    /// <summary>
    /// Folder prefix that GetAnimationPath joins with the per-animation file name from
    /// animationFiles.
    /// </summary>
    const string CLOSET_ANIMATION_PATH             = "SpriteStudio/Avatars/Animations/Closet/";
    #endregion

    #region Constants - Materials
    /// <summary>
    /// Material names on the sprite. They are the keys of both maps below and are passed to
    /// GetMaterial, so they must match the sprite's material names exactly.
    /// </summary>
    const string MAT_HAIR                          = "hair_Mat_NonColorMixAlpha";
    const string MAT_EYEBROW                       = "eye_blow_Mat_NonColorMixAlpha";
    const string MAT_EYE                           = "eye_128_Mat_NonColorMixAlpha";
    const string MAT_NOSE                          = "nose_Mat_NonColorMixAlpha";
    const string MAT_MOUTH                         = "mouth_128_Mat_NonColorMixAlpha";
    const string MAT_BODY                          = "body_parts_Mat_NonColorMixAlpha";

    const string MAT_TOPS                          = "tops_Mat_NonColorMixAlpha";
    const string MAT_TOPS_ARM                      = "tops_arm_Mat_NonColorMixAlpha";
    const string MAT_TOPS_NECK                     = "tops_neck_Mat_NonColorMixAlpha";
    const string MAT_BOTTOMS_WEST                  = "bottom_waist_Mat_NonColorMixAlpha";
    const string MAT_BOTTOMS_LEG                   = "bottom_leg_Mat_NonColorMixAlpha";
    const string MAT_SHOES                         = "shoes_Mat_NonColorMixAlpha";
    const string MAT_GLASSES                       = "glasses_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_HAND                = "hand_accessory_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_HEAD                = "head_accessory_Mat_NonColorMixAlpha";
    const string MAT_HAT                           = "hat_Mat_NonColorMixAlpha";
    const string MAT_MUFFLER                       = "muffler_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_EAR                 = "ear_ring_Mat_NonColorMixAlpha";
    const string MAT_FACEART                       = "face_art_Mat_NonColorMixAlpha";
    const string MAT_SHOULDER_BAG                  = "shoulder_bag_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_BODY                = "body_accessory_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_BACK                = "back_accessory_Mat_NonColorMixAlpha";
    const string MAT_EFFECT                        = "effect_Mat_NonColorMixAlpha";
    const string MAT_UMBRELLA                      = "umbrella_Mat_NonColorMixAlpha";
    const string MAT_ITEM                          = "item_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_FACE                = "face_accessory_Mat_NonColorMixAlpha";
    const string MAT_ACCESSORY_WAIST               = "waist_accessory_Mat_NonColorMixAlpha";

    /// <summary>
    /// The two one-piece materials are also paired for fallback in GetTexture: if one's texture is
    /// missing, the other's is tried.
    /// </summary>
    const string MAT_OLD_ONEPIECE_1                = "dress_Mat_NonColorMixAlpha";
    const string MAT_OLD_ONEPIECE_2                = "dress2_Mat_NonColorMixAlpha";
    const string MAT_OLD_TOPS                      = "old_tops_Mat_NonColorMixAlpha";
    const string MAT_OLD_BOTTOMS                   = "bottom_Mat_NonColorMixAlpha";
    const string MAT_OLD_SKIRT                     = "skirt_Mat_NonColorMixAlpha";
    const string MAT_OLD_ITEM                      = "old_item_Mat_NonColorMixAlpha";
    #endregion

    #region Instance variables
    /// <summary>
    /// Maps file name to bundle path for the textures loaded by the previous completed dress-up. It
    /// stays null until the first OnReplaceTextureDone, so the first pass releases no cache
    /// entries.
    /// </summary>
    Dictionary<string, string> oldUseTextureDict   = null;
    /// <summary>
    /// Maps a material to the suffix used in its texture name "{part value}_{suffix}". For example,
    /// part value 1203 on MAT_TOPS gives "1203_top" and file "1203_top.png". Its key set is the
    /// full list of materials DressupAvatar touches, and its count seeds _replaceCount.
    /// </summary>
    protected Dictionary<string, string> materialTexturePrefixesMap = new Dictionary<string, string>() {
        { MAT_HAIR,              "har" },
        { MAT_EYEBROW,           "eyb" },
        { MAT_EYE,               "eye" },
        { MAT_NOSE,              "nos" },
        { MAT_MOUTH,             "mou" },
        { MAT_BODY,              "bod" },
        { MAT_TOPS,              "top" },
        { MAT_TOPS_ARM,          "arm" },
        { MAT_TOPS_NECK,         "nec" },
        { MAT_BOTTOMS_WEST,      "btm" },
        { MAT_BOTTOMS_LEG,       "leg" },
        { MAT_SHOES,             "sho" },
        { MAT_GLASSES,           "gls" },
        { MAT_ACCESSORY_HAND,    "hana" },
        { MAT_ACCESSORY_HEAD,    "heda" },
        { MAT_HAT,               "hat" },
        { MAT_MUFFLER,           "muf" },
        { MAT_ACCESSORY_EAR,     "eara" },
        { MAT_FACEART,           "fac" },
        { MAT_SHOULDER_BAG,      "bag" },
        { MAT_ACCESSORY_BODY,    "boda" },
        { MAT_ACCESSORY_BACK,    "baca" },
        { MAT_EFFECT,            "eff" },
        { MAT_UMBRELLA,          "umb" },
        { MAT_ITEM,              "itm" },
        { MAT_ACCESSORY_FACE,    "faca" },
        { MAT_ACCESSORY_WAIST,   "wsta" },
        { MAT_OLD_ONEPIECE_1,    "op19" },
        { MAT_OLD_ONEPIECE_2,    "op29" },
        { MAT_OLD_TOPS,          "top9" },
        { MAT_OLD_BOTTOMS,       "btm9" },
        { MAT_OLD_SKIRT,         "skt9" },
        { MAT_OLD_ITEM,          "itm9" }
    };

    /// <summary>
    /// Maps a part id, passed to userAvatar.GetParts, to the materials that take that part's
    /// texture. One part can feed several materials (20203 feeds five). One material can appear
    /// under several parts (MAT_HAT under 20205, 20303, 20605 and 20616).
    /// </summary>
    protected Dictionary<string, List<string>> avatarPartMaterialMap = new Dictionary<string, List<string>>() {
        // 髪型
        { "20101", new List<string> { // hair
                MAT_HAIR
            }
        },
        // 眉毛・目・口・鼻
        { "20102", new List<string> { // eyebrow
                MAT_EYEBROW
            }
        },
        { "20103", new List<string> { // eye
                MAT_EYE
            }
        },
        { "20104", new List<string> { // nose
                MAT_NOSE
            }
        },
        { "20105", new List<string> { // mouth
                MAT_MOUTH
            }
        },
        // ワンピース
        { "20108", new List<string> { // base
                MAT_BODY
            }
        },
        { "20201", new List<string> { // onepiece1
                MAT_OLD_ONEPIECE_1
            }
        },
        { "20202", new List<string> { // onepiece2
                MAT_OLD_ONEPIECE_2
            }
        },
        
        // 洋服セット（この値から顔テクスチャの解決方法が変更される。）
        { "20203", new List<string> { // jacket
                MAT_TOPS, MAT_TOPS_NECK, MAT_TOPS_ARM, // tops 
                MAT_BOTTOMS_LEG, MAT_ACCESSORY_WAIST // 脚パーツ
            }
        },
        { "20204", new List<string> { // shirt
                MAT_TOPS, MAT_TOPS_NECK, MAT_TOPS_ARM, // tops 
                MAT_BOTTOMS_LEG, MAT_ACCESSORY_WAIST // 脚パーツ
            }
        },
        { "20205", new List<string> { // dress
                MAT_TOPS, MAT_TOPS_NECK, MAT_TOPS_ARM, // tops 
                MAT_BOTTOMS_LEG, // 脚パーツ
                MAT_SHOES, MAT_HAT // 靴（今は見た目的に脚パーツに入ってるが念のため別枠）
            }
        },
        // 旧服データ（1000番台）
        { "20301", new List<string> { // old tops
                MAT_OLD_TOPS
            }
        },
        { "20302", new List<string> { // new tops / short-sleeve is both available.
                MAT_TOPS,
                MAT_TOPS_NECK,
                MAT_TOPS_ARM
            }
        },
        { "20303", new List<string> { // new tops / short-sleeve is both available.
                MAT_TOPS,
                MAT_TOPS_NECK,
                MAT_TOPS_ARM,
                MAT_HAT
            }
        },
        { "20401", new List<string> { // bottom
                MAT_OLD_BOTTOMS
            }
        },
        { "20402", new List<string> { // skirt
                MAT_OLD_SKIRT
            }
        },
        { "20403", new List<string> { // long-skirt
                MAT_BOTTOMS_WEST, MAT_BOTTOMS_LEG, MAT_ACCESSORY_WAIST
            }
        },

        // 靴
        { "20501", new List<string> { // shoes
                MAT_SHOES
            }
        },

        // 額縁持ち物
        { "20601", new List<string> {
                MAT_GLASSES
            }
        },
        { "20602", new List<string> {
                MAT_ACCESSORY_HAND
            }
        },
        { "20603", new List<string> { // old item
                MAT_OLD_ITEM
            }
        },
        { "20604", new List<string> {
                 MAT_ACCESSORY_HEAD
            }
        },
        { "20605", new List<string> {
                MAT_HAT
            }
        },
        { "20616", new List<string> { // my hat
                MAT_HAT
            }
        },
        { "20606", new List<string> {
                MAT_MUFFLER
            }
        },
        { "20607", new List<string> {
                MAT_ACCESSORY_EAR
            }
        },
        { "20608", new List<string> {
                MAT_FACEART
            }
        },
        { "20609", new List<string> {
                MAT_SHOULDER_BAG
            }
        },
        { "20610", new List<string> {
                 MAT_ACCESSORY_BODY
            }
        },
        { "20611", new List<string> {
                 MAT_ACCESSORY_BACK
            }
        },
        { "20612", new List<string> {
                MAT_EFFECT
             }
        },
        { "20613", new List<string> {
                MAT_UMBRELLA
             }
        },
        { "20614", new List<string> {
                MAT_ITEM
            }
        },
        { "20615", new List<string> {
                 MAT_ACCESSORY_FACE
            }
        }
    };
        
    /// <summary>
    /// Filled by GetTexture during a pass with each loaded file name and its bundle path.
    /// OnReplaceTextureDone compares it with oldUseTextureDict, copies it there, then clears it.
    /// </summary>
    Dictionary<string, string> currentUseTextureDict = new Dictionary<string, string>();
    #endregion

    #region Main
    /// <summary>
    /// Every material in materialTexturePrefixesMap gets a ReplaceTexture call, including materials
    /// no chosen part uses. Those get "0", so leftovers from the previous outfit are cleared.
    /// </summary>
    public override void DressupAvatar(App.Model.UserAvatar avatar) {
        this.userAvatar = avatar;
        ssSprite.ForceInitialize();
        // Starts the set of textures used in this pass from empty, so cache release compares only
        // against what this pass loads.
        this.currentUseTextureDict.Clear();

        // 非表示にしておかないと中途半端に新旧素材が混じった状態が表示されてしまう
        renderer.enabled = false;

        // Set before the first ReplaceTexture call. The loop at the end makes exactly one
        // ReplaceTexture call per key, and each call decrements once, so reaching zero means every
        // material has been handled.
        _replaceCount = materialTexturePrefixesMap.Count;
        
        var materialTextureMap = new Dictionary<string, string>();
        foreach (var avatarPartMaterial in avatarPartMaterialMap) {
            // A part with a null or empty value is skipped entirely. Its materials stay at "0"
            // unless another chosen part lists them.
            var avatarPartsValue = userAvatar.GetParts(avatarPartMaterial.Key);
            if (!string.IsNullOrEmpty(avatarPartsValue)) {
                var materials = avatarPartMaterial.Value;
                foreach (var material in materials) {
                    var textureName = GetTextureName(avatarPartsValue, material);
                    // When two chosen parts list the same material (20203 and 20302 both list
                    // MAT_TOPS), the part later in avatarPartMaterialMap supplies its texture.
                    materialTextureMap[material] = textureName;
                }
            }
        }
        
        foreach (var materialName in materialTexturePrefixesMap.Keys) {
            // For example, with no shoes chosen, MAT_SHOES gets "0". GetTexture loads "0.png" from
            // Avatar_Front, and OnReplaceTextureDone then puts NullParts in that slot.
            string textureName = materialTextureMap.ContainsKey(materialName) ? materialTextureMap[materialName] : "0";
            ReplaceTexture(materialName, textureName);
        }
    }

    /// <summary>
    /// Loads textureName into the named material and reports completion through the shared
    /// _replaceCount countdown.
    /// </summary>
    protected void ReplaceTexture(string materialName, string textureName) {
        Material material = GetMaterial(materialName);
        // A material the sprite lacks still counts down; otherwise the count would never reach
        // zero and the renderer would stay hidden.
        if (material == null) {
            _replaceCount --;
            if (_replaceCount == 0) OnReplaceTextureDone();
            return;
        }
        
        // On a failed load the material keeps its previous texture, but the count still drops.
        SyGlobal.BeginCoroutine(GetTexture(textureName, materialName, (Texture texture) => {
            if (texture != null) {
                material.mainTexture = texture;
            }

            _replaceCount --;
            if (_replaceCount == 0) OnReplaceTextureDone();
        }), false);
    }

    /// <summary>
    /// Releases textures dropped since the last pass, then rebuilds the renderer's material array
    /// and shows it.
    /// </summary>
    protected override void OnReplaceTextureDone() {
        if (oldUseTextureDict == null) {
            oldUseTextureDict = new Dictionary<string, string>();
        } else {
            foreach (var kv in oldUseTextureDict) // 今回使用しないテクスチャキャッシュを削除
            {
              if( currentUseTextureDict.ContainsKey(kv.Key) == false )
                AssetLoader.Instance.RemoveTextureCache(kv.Value, kv.Key);
            }
        }
        // Copied before the clear so the next pass can compare against this pass's textures.
        oldUseTextureDict = new Dictionary<string, string>(currentUseTextureDict);
        currentUseTextureDict.Clear();

        // The base step runs after the cache bookkeeping and before the material array is rebuilt.
        base.OnReplaceTextureDone();

        Material nullParts = Resources.Load<Material>("SpriteStudio/Avatars/Materials/NullParts");
        List<Material> materials = new List<Material>();
        Dictionary<string, Material> textureMaterialMap = new Dictionary<string, Material>();
        // Builds a replacement array of the same length and order, one entry per renderer slot.
        for (int i = 0; i < renderer.materials.Length; i++) {
            var material = renderer.materials[i];
            if (material.mainTexture == null) {
                materials.Add(nullParts);
                continue;
            }

            var textureName = material.mainTexture.name;
            // "0" is the name GetTexture gives the blank texture used for unset slots.
            if (textureName == "0") {
                materials.Add(nullParts);
                continue;
            }

            // テクスチャの読み込みに失敗した場合は元も子もないので、
            // 選択したテクスチャ名で参照を行う
            if (!textureMaterialMap.ContainsKey(textureName)) {
                // The first material seen with a texture name is kept. Later slots whose texture
                // has the same name reuse that first material instead of their own.
                materials.Add(material);
                textureMaterialMap.Add(textureName, material);
                continue;
            }

            materials.Add(textureMaterialMap[textureName]);
        }
        // Assigns the whole array at once; the slots are rebuilt in the loop rather than edited in
        // place.
        renderer.materials = materials.ToArray();

        // ここで表示し直す
        renderer.enabled = true;

        // Lets Unity free assets nothing references any more, such as textures whose cache entries
        // were just removed.
        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region Supprot methods
    /// <summary>
    /// Resolves the bundle and file for textureName, loads it, records what was loaded, then passes
    /// the texture (or null) to onComplete.
    /// </summary>
    protected IEnumerator GetTexture(string textureName, string materialName, Action<Texture> onComplete) {
        Texture texture = null;
        if (string.IsNullOrEmpty(textureName)) {
            textureName = "0";
        }

        // For example, "1203_top" gives "1203" and item id 1203. A leading part that is not an
        // integer makes int.Parse throw.
        var avatarItemIdStr = textureName == "0" ? textureName : textureName.Split('_')[0];
        var avatarItemId    = int.Parse(avatarItemIdStr);
        // The bundle depends on the item id and material, since GetAssetBundlePath may pick a
        // reversed or pressed variant.
        var abPath          = textureName == "0" ? "Avatar_Front" : GetAssetBundlePath(avatarItemId, materialName);
        var fileName        = "";

        fileName = textureName + ".png";
        texture = AssetLoader.Instance.LoadClosetAvatarTexture (abPath, fileName);
        if (texture == null) {
            // For example, if "1203_op19.png" is missing, "1203_op29.png" is tried from the bundle
            // chosen for MAT_OLD_ONEPIECE_2, and the reverse also applies.
            if (materialName == MAT_OLD_ONEPIECE_1 || materialName == MAT_OLD_ONEPIECE_2) {
                // ワンピースの場合はもう片方の素材で補正する
                var retryMatName = materialName == MAT_OLD_ONEPIECE_1 ? MAT_OLD_ONEPIECE_2 : MAT_OLD_ONEPIECE_1;
                abPath = textureName == "0" ? "Avatar_Front" : GetAssetBundlePath(avatarItemId, retryMatName);
                
                fileName = GetTextureName(avatarItemIdStr, retryMatName) + ".png";
                texture = AssetLoader.Instance.LoadClosetAvatarTexture (abPath, fileName);
            }
        }

        if (texture != null) {
            // Records the file that actually loaded, which may be the fallback file. A file loaded
            // twice in one pass is kept once.
            if (!currentUseTextureDict.ContainsKey(fileName)) {
                currentUseTextureDict.Add(fileName, abPath);
            }

            // The texture is named after the requested name, not the fallback file, so
            // OnReplaceTextureDone sees "0" for blanks and groups by the requested name.
            texture.name = textureName;
        } else {
            App.UnityWrap.Debug.LogWarning("Texture file not found ! filename = " + fileName);
        }

        // onComplete runs before the coroutine's only yield, within its first step.
        onComplete(texture);

        yield return 0;
    }

    /// <summary>
    /// Returns one of four bundles. The reverse variant is used only when the sprite is flipped
    /// horizontally and the avatar says this item needs reversing. The pressed variant is used only
    /// for hair while a hat is worn.
    /// </summary>
    public string GetAssetBundlePath(int itemId, string materialName) {
        bool isFlippedReverse = ssSprite.hFlip && this.userAvatar.isNeedReverse(itemId);

        // Hair under a hat uses the pressed texture set.
        if (materialName == MAT_HAIR && this.userAvatar.IsUseHat) {
            return isFlippedReverse ? "Avatar_Reverse_Pressed" : "Avatar_Front_Pressed";
        } else {
            return isFlippedReverse ? "Avatar_Reverse" : "Avatar_Front";
        }
    }

    protected override string GetAnimationPath(AvatarAnimation animation) {
        return CLOSET_ANIMATION_PATH + animationFiles[animation];
    }

    /// <summary>
    /// Builds "{value}_{suffix}" for a material, or "0" when the slot should be blank.
    /// </summary>
    protected string GetTextureName(string avatarTypeValue, string materialName) {
        if (string.IsNullOrEmpty(avatarTypeValue)) return "0";
        // Hair is blanked when the avatar reports it cannot show hair, whatever hair part is
        // chosen.
        if (materialName == MAT_HAIR && !this.userAvatar.CanShowHair()) return "0";

        string prefix = string.Empty;
        if (materialTexturePrefixesMap.TryGetValue(materialName, out prefix)) {
            return string.Format("{0}_{1}", avatarTypeValue, prefix);
        }
        
        // Unknown materials fall back to the blank texture after a warning.
        Debug.LogWarning(string.Format("undefined material name, materialName = {0}, avatarPartsValue = {1}", materialName, avatarTypeValue));
        return "0";
    }
    #endregion

    #region Debug
    /// <summary>
    /// In debug builds, when debug objects may be shown, a button logs each created material's name
    /// and texture name.
    /// </summary>
    void OnGUI() {
        if (Debug.isDebugBuild) {
            if (Global.CanDisplayDebugObject && GUI.Button(new Rect(300, 110, 110, 40), "Materials")) {
                foreach (var mat in ssSprite.createdMaterials) {
                    Debug.LogWarning(string.Format("matName = {0} | texName = {1}", mat.Key, mat.Value.mainTexture.name));
                }
            }
        }
    }
    #endregion
}
}
