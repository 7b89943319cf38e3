/*
 * Dresses a closet avatar for design checks by putting a part texture on each per-part material.
 * DressupAvatar walks the part keys in materials_ and reads each part's texture name from the
 * model. With isLocal set, it loads editor images from Assets/DebugAvatar. Otherwise it loads
 * resources asynchronously from the front or reverse folder and counts pending loads so
 * OnReplaceTextureDone runs after the last one. The current key is kept in dressupIteratingKey,
 * and both path builders read it, so paths must be built while the loop is on that key. OnDestroy
 * puts the "0" texture back on each material and clears the cached loads.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.View.Common.Bind;
using Sy.Util;
using UnityEngine;

#endregion

namespace App.View.DebugTool
{
	public class DesignresClosetAvatarView : AvatarViewBase
	{
		private const string TEXTURE_PATH = "SpriteStudio/Avatars/Textures/";
		private const string FRONT_TEXTURE_PATH = "SpriteStudio/Avatars/Textures/Front/";
		private const string REVERSE_TEXTURE_PATH = "SpriteStudio/Avatars/Textures/Reverse/";
		private const string FRONT_PRESSED_TEXTURE_PATH = "SpriteStudio/Avatars/Textures/Front/Pressed/";
		private const string ANIMATION_PATH = "SpriteStudio/Avatars/Animations/Closet/";
		private const string MATERIAL_PATH = "SpriteStudio/Avatars/Materials/Closet/";

		private const string TEXTURE_PATH_LOCAL = "Assets/DebugAvatar/";
		private const string FRONT_TEXTURE_PATH_LOCAL = "Assets/DebugAvatar/Front/";
		private const string REVERSE_TEXTURE_PATH_LOCAL = "Assets/DebugAvatar/Reverse/";
		private const string FRONT_PRESSED_TEXTURE_PATH_LOCAL = "Assets/DebugAvatar/Front/Pressed/";

		private const string APENDIX = ".png";

		private const string HAIR_MATERIAL = "hair_Mat_NonColorMixAlpha";
		private const string EYEBROW_MATERIAL = "eyeblow_128_Mat_NonColorMixAlpha";
		private const string EYES_MATERIAL = "eye_128_Mat_NonColorMixAlpha";
		private const string NOSE_MATERIAL = "nose_128_Mat_NonColorMixAlpha";
		private const string MOUTH_MATERIAL = "mouth_128_Mat_NonColorMixAlpha";
		private const string BODY_MATERIAL = "body_parts_Mat_NonColorMixAlpha";
		private const string DRESS_MATERIAL = "dress_Mat_NonColorMixAlpha";
		private const string DRESS2_MATERIAL = "dress2_Mat_NonColorMixAlpha";
		private const string KIMONO_MATERIAL = "kimono_Mat_NonColorMixAlpha";
		private const string TOPS_MATERIAL = "tops_Mat_NonColorMixAlpha";
		private const string BOTTOM_MATERIAL = "bottom_Mat_NonColorMixAlpha";
		private const string SKIRT_MATERIAL = "skirt_Mat_NonColorMixAlpha";
		private const string SHOES_MATERIAL = "shoes_all_Mat_NonColorMixAlpha";
		private const string EFFECT_MATERIAL = "effect_Mat_NonColorMixAlpha";
		private const string HANDACCESSORY_MATERIAL = "handaccessory1_Mat_NonColorMixAlpha";
		private const string BELONGINS_MATERIAL = "item_Mat_NonColorMixAlpha";
		private const string HEADACCESSORY_MATERIAL = "headaccessory_Mat_NonColorMixAlpha";
		private const string HAT_MATERIAL = "hat_Mat_NonColorMixAlpha";
		private const string mu = "muffler_Mat_NonColorMixAlpha";
		private const string EARING_MATERIAL = "earing_Mat_NonColorMixAlpha";
		private const string FACEART_MATERIAL = "cheek_Mat_NonColorMixAlpha";
		private const string SHOULDERBAG_MATERIAL = "shoulderbag_Mat_NonColorMixAlpha";
		private const string BODYACCESSORY_MATERIAL = "accessory1_Mat_NonColorMixAlpha";
		private const string TAIL_MATERIAL = "tail_Mat_NonColorMixAlpha";
		private const string FACEACCESSORY_MATERIAL = "grass_Mat_NonColorMixAlpha";
		private const string UMBRELLA_MATERIAL = "umbrella_Mat_NonColorMixAlpha";
		private const string MUFFLER_MATERIAL = "muffler_Mat_NonColorMixAlpha";

		/// <summary>
		/// Using indicator.
		/// </summary>
		private string dressupIteratingKey;

		/// <summary>
		/// Defaults to true, so unless this is turned off DressupAvatar takes the local
		/// editor-image path for every part.
		/// </summary>
		public bool isLocal = true;

		/// <summary>
		/// Maps each model path key, also used as the part's local subfolder name, to the name of
		/// the material whose texture gets replaced.
		/// </summary>
		private readonly Dictionary<string, string> materials_ = new Dictionary<string, string>
		{
			{ "hair", HAIR_MATERIAL },
			{ "eyebrow", EYEBROW_MATERIAL },
			{ "eye", EYES_MATERIAL },
			{ "nose", NOSE_MATERIAL },
			{ "mouth", MOUTH_MATERIAL },
			{ "body", BODY_MATERIAL },
			{ "onepiece", DRESS_MATERIAL },
			{ "onepiece2", DRESS2_MATERIAL },
			{ "kimono", KIMONO_MATERIAL },
			{ "top", TOPS_MATERIAL },
			{ "bottom", BOTTOM_MATERIAL },
			{ "skirt", SKIRT_MATERIAL },
			{ "shoes", SHOES_MATERIAL },
			{ "effect", EFFECT_MATERIAL },
			{ "hand_accessory", HANDACCESSORY_MATERIAL },
			{ "belonging", BELONGINS_MATERIAL },
			{ "head_accessory", HEADACCESSORY_MATERIAL },
			{ "hat", HAT_MATERIAL },
			{ "muffler", MUFFLER_MATERIAL },
			{ "pierce", EARING_MATERIAL },
			{ "face_art", FACEART_MATERIAL },
			{ "shoulder_bag", SHOULDERBAG_MATERIAL },
			{ "body_accessory", BODYACCESSORY_MATERIAL },
			{ "tail", TAIL_MATERIAL },
			{ "face_accessory", FACEACCESSORY_MATERIAL },
			{ "umbrella", UMBRELLA_MATERIAL }
		};

		/// <summary>
		/// Setting this flips the sprite and marks the avatar changed, so the non-local branch of
		/// DressupAvatar reloads every part through GetTexturePath with the new flip.
		/// </summary>
		public bool isReverse
		{
			get { return ssSprite.hFlip; }
			set
			{
				if (Avatar != null)
				{
					ssSprite.hFlip = value;
					userAvatar.SetChanged(true);
					DressupAvatar(userAvatar);
				}
			}
		}

		public override void DressupAvatar(UserAvatar model)
		{
			// この処理がない時、プレイヤーのアバターでのコーデのテクスチャ置き換えがが不正だった為、追加
			// リファレンスに値が無かったことが原因で置き換えが失敗していた様子
			userAvatar = model;

			foreach (string key in materials_.Keys)
			{
				// Set before any path is built, because GetTexturePath and GetLocalTexturePath
				// branch on this key.
				dressupIteratingKey = key;

				string path = model.GetByPath(key) as string;

				//未だSQLiteにいけていない時，デバッグように読める
				if (isLocal)
				{
					dressUpForDesigners(materials_[key], path);
					continue;
				}
				// A changed avatar, or no avatar at all, reloads every part. An unchanged one
				// replaces a part only when its path is null or matches the stored value.
				if (userAvatar == null || userAvatar != null && userAvatar.IsChanged())
				{
					ReplaceTexture(materials_[key], path);
				}
				else
				{
					string originalValue = userAvatar.GetByPath(key) as string;
					if (path == null || path.Equals(originalValue))
					{
						ReplaceTexture(materials_[key], path);
					}
				}
			}
		}

		/// <summary>
		/// Replaces the texture.
		/// </summary>
		private void ReplaceTexture(string materialPath, string texturePath)
		{
			// The shared pending counter is raised before the load and lowered in the callback;
			// when it reaches 0, the last outstanding replacement has finished.
			_replaceCount++;

			Material material = GetMaterial(materialPath);
			if (material == null)
			{
				// When no material exists for this part, the increment is undone so the count
				// still reaches 0.
				_replaceCount--;
				return;
			}

			SyGlobal.BeginCoroutine(GetTexture(texturePath, texture =>
			{
				material.mainTexture = texture;
				_replaceCount--;
				if (_replaceCount == 0)
				{
					OnReplaceTextureDone();
				}
			}), false);
		}

		/// <summary>
		/// Gets the texture.
		/// </summary>
		/// <returns>The texture.</returns>
		protected IEnumerator GetTexture(string texturePath, Action<Texture> onComplete)
		{
			Texture texture;
			// Tries the folder that matches the current flip first. If a reversed texture is
			// missing, it loads the front one instead, so parts with no reverse art still show.
			yield return SyGlobal.BeginCoroutine(SyResources.Instance.Load(gameObject, GetTexturePath(texturePath, ssSprite.hFlip),
				obj =>
				{
					texture = (Texture)obj;
					if (texture != null)
					{
						onComplete(texture);
					}
					else if (texture == null && ssSprite.hFlip)
					{
						SyGlobal.BeginCoroutine(
							SyResources.Instance.Load(gameObject, GetTexturePath(texturePath, false),
								obj2 =>
								{
									texture = (Texture)obj2;
									if (texture != null)
									{
										onComplete(texture);
									}
								}, null),
							true);
					}
				}, null), true);
		}

		/// <summary>
		/// Gets the texture path.
		/// </summary>
		/// <returns>The texture path.</returns>
		/// <param name="name">Name.</param>
		/// <param name="hFlip">If set to <c>true</c> h flip.</param>
		protected string GetTexturePath(string name, bool hFlip)
		{
			// With a hat on, hair always comes from the pressed front folder, whatever the flip or
			// the name.
			if (dressupIteratingKey == "hair" && userAvatar.IsUseHat)
			{
				return FRONT_PRESSED_TEXTURE_PATH + name;
			}

			if (string.IsNullOrEmpty(name))
			{
				// An empty or null name maps to the inherited empty-item texture. Otherwise, for
				// example, name "12" unflipped gives "SpriteStudio/Avatars/Textures/Front/12".
				return EMPTY_ITEM_TEXTURE;
			}
			if (!hFlip)
			{
				return FRONT_TEXTURE_PATH + name;
			}

			return REVERSE_TEXTURE_PATH + name;
		}

		protected override string GetAnimationPath(AvatarAnimation animation)
		{
			return ANIMATION_PATH + animationFiles[animation];
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			foreach (string key in materials_.Keys)
			{
				Material material = GetMaterial(materials_[key]);
				if (material != null)
				{
					Texture texture = material.mainTexture;
					// A material that has no texture, or that already shows the "0" placeholder,
					// has nothing cached to release.
					if (texture == null || texture.name.Equals("0"))
					{
						continue;
					}

					material.mainTexture = Resources.Load(GetTexturePath("0", false)) as Texture;

					// Clears the cached entries under both the reverse and front paths, because
					// GetTexture may have loaded either one.
					SyResources.Instance.Clear(gameObject, GetTexturePath(texture.name, true) + "/", true);
					SyResources.Instance.Clear(gameObject, GetTexturePath(texture.name, false) + "/", true);
				}
			}
		}

		private void dressUpForDesigners(string materialPath, string texturePath)
		{
			ReplaceLocalTexture(materialPath, texturePath);
		}
		/// <summary>
		/// Replaces the texture.
		/// </summary>
		private void ReplaceLocalTexture(string materialPath, string texturePath)
		{
			Material material = GetMaterial(materialPath);
			if (material == null)
			{
				return;
			}

			SyGlobal.BeginCoroutine(
					LoadLocalImage(
						material,
						GetLocalTexturePath(texturePath, ssSprite.hFlip),
						texture =>
						{
							material.mainTexture = texture;
						}
					),
					false);
		}
		public static IEnumerator LoadLocalImage(Material material, string path, Action<Texture> onComplete)
		{
			// Reads an editor asset by its project path and assigns it straight to the material.
			// When nothing loads, the material keeps its current texture; the coroutine then
			// yields one frame.
			var new_Texture = Resources.LoadAssetAtPath(path, typeof(Texture2D)) as Texture2D;
			if (new_Texture != null)
			{
				material.mainTexture = new_Texture;
			}

			yield return 0;
		}


		/// <summary>
		/// Gets the texture path.
		/// </summary>
		/// <returns>The texture path.</returns>
		/// <param name="name">Name.</param>
		/// <param name="hFlip">If set to <c>true</c> h flip.</param>
		protected string GetLocalTexturePath(string name, bool hFlip)
		{
			// Local files sit in one subfolder per part key. Example: key "top", name "5",
			// unflipped gives "Assets/DebugAvatar/Front/top/5.png".
			if (dressupIteratingKey == "hair" && userAvatar.IsUseHat)
			{
				return FRONT_PRESSED_TEXTURE_PATH_LOCAL + dressupIteratingKey + "/" + name + APENDIX;
			}

			if (string.IsNullOrEmpty(name))
			{
				// An empty name falls back to "Assets/DebugAvatar/Front/0.png" with no part
				// subfolder.
				return FRONT_TEXTURE_PATH_LOCAL + "0" + APENDIX;
			}
			if (!hFlip)
			{
				return FRONT_TEXTURE_PATH_LOCAL + dressupIteratingKey + "/" + name + APENDIX;
			}

			return REVERSE_TEXTURE_PATH_LOCAL + dressupIteratingKey + "/" + name + APENDIX;
		}
	}
}
