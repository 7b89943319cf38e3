/*
 * Puts a character avatar's texture on a named material, picking the front or reversed image url
 * and loading the texture from an NPC folder named by that url. DressupAvatar decides whether a
 * reload is needed and then records the model in userAvatar. ReplaceTexture frees the cache of the
 * avatar kept in oldAvater. ReleaseTexture, which OnDestroy also runs, drops the texture and
 * clears resource entries.
 */
using System;
using UnityEngine;
using App.Model;
using Device = App.Device;

namespace App.View.Common.Bind
{
    public class CharaAvatarView : AvatarViewBase
    {
        private const string MATERIAL1_NAME = "Avatar_texture_Mat_NonColorMixAlpha";
        private UserAvatar oldAvater;
        
        public override void DressupAvatar(UserAvatar model)
        {
            if (model.image_url != null) {
                // Reloads when no avatar is held yet or the held one reports a change. Otherwise
                // it reloads only when the new model has a reverse-texture flag and a different
                // first front url.
                if (userAvatar == null || (userAvatar != null && userAvatar.IsChanged())) {
                    ReplaceTexture(MATERIAL1_NAME, GetTexturePath(model, 1));
                } else if (!string.IsNullOrEmpty(model.need_use_reverse_texture) &&
                           model.image_url[FRONT_KEY]["1"] != userAvatar.image_url[FRONT_KEY]["1"]) {
                    ReplaceTexture(MATERIAL1_NAME, GetTexturePath(model, 1));
                }
                // This is stored only after ReplaceTexture returns, so during that call userAvatar
                // still holds the previous model.
                userAvatar = model;
            }
        }
        
        protected override string GetTexturePath(UserAvatar model, int textureNumber)
        {
            var key = FRONT_KEY;
            // The reversed image is used only when the sprite is flipped horizontally, the flag is
            // neither null nor "0", and the device is not a low-memory one.
            if (ssSprite.hFlip && model.need_use_reverse_texture != null && model.need_use_reverse_texture != "0" && !Device.IsLowMemoryDevice()) {
                key = REVERSE_KEY;
            }

            return model.image_url[key][textureNumber.ToString()];
        }
        
        protected void ReplaceTexture(string materialPath, string url)
        {
            var urlParts = url.Split(new string[]{"/"}, StringSplitOptions.None);
            // The last two url segments name the texture, so ".../chara01/face" loads "face.png"
            // from "NPC_chara01". The url needs at least one slash.
            var folderName = "NPC_" + urlParts[urlParts.Length - 2];
            var fileName = urlParts[urlParts.Length - 1] + ".png";
            var tex = Sy.AssetLoader.Instance.LoadNpcTexture(folderName, fileName);
            Material material = GetMaterial(materialPath);
            material.mainTexture = tex;
            
            // The cache is released only when the texture it held differs from the one just
            // loaded, so a shared texture stays cached.
            if (oldAvater != null && url != GetTexturePath(oldAvater, 1)) {
                ReleaseCache(oldAvater);
            }
            oldAvater = userAvatar;
            
            OnReplaceTextureDone();
        }

        private void ReleaseCache(UserAvatar avatar) {
            var url = GetTexturePath(avatar, 1);
            var urlParts = url.Split(new string[]{"/"}, StringSplitOptions.None);
            var folderName = "NPC_" + urlParts[urlParts.Length - 2];
            var fileName = urlParts[urlParts.Length - 1] + ".png";
            Sy.AssetLoader.Instance.RemoveTextureCache(folderName, fileName);
        }

        public override void ReleaseTexture() {
            if (userAvatar != null) {
                ReleaseCache(userAvatar);
            }
            
            Material material = GetMaterial(MATERIAL1_NAME);
            if (material != null) {
                material.mainTexture = null;
            }

            if (userAvatar == null) return;
            
            // Clears the entries for the current path and for the front and reverse urls of
            // textures 1 and 2, each with a trailing slash.
            Sy.Util.SyResources.Instance.Clear(gameObject, GetTexturePath(userAvatar, 1) + "/", true);
            Sy.Util.SyResources.Instance.Clear(gameObject, userAvatar.image_url[FRONT_KEY]["1"] + "/", true);
            Sy.Util.SyResources.Instance.Clear(gameObject, userAvatar.image_url[FRONT_KEY]["2"] + "/", true);
            Sy.Util.SyResources.Instance.Clear(gameObject, userAvatar.image_url[REVERSE_KEY]["1"] + "/", true);
            Sy.Util.SyResources.Instance.Clear(gameObject, userAvatar.image_url[REVERSE_KEY]["2"] + "/", true);
            
            oldAvater = null;
        }
        
        public override void OnDestroy()
        {
            ReleaseTexture();
            base.OnDestroy();
        }
    }
}
