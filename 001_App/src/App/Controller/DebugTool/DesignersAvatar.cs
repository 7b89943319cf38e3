/*
 * Holds an avatar's part names and their textures as public fields, one string and one Texture2D
 * per part, with each texture field named after its part plus "_texture". fields_list names the
 * parts, and the reflection helpers read or write any public field by its exact name. This lets
 * callers walk the list and set values without a switch over every part.
 */
using UnityEngine;
using System.Collections.Generic;
using App.View.DebugTool;
using System;
using System.Reflection;

namespace App.Controller.DebugTool {
	public class DesignersAvatar : MonoBehaviour {
		public DesignresClosetAvatarView avatar;

		/// <summary>
		/// Order here is the iteration order for callers walking the parts.
		/// </summary>
		public List<string> fields_list = new List<string>() { "belonging" , "body" , "body_accessory" , "bottom" , "pierce", "effect", "eye", "eyebrow" , "face_accessory" , "face_art" , "hair" , "hand_accessory" , "hat", "head_accessory" , "kimono" , "mouth" , "muffler" , "nose" , "onepiece" , "onepiece2" , "shoes" , "shoulder_bag" , "skirt" , "tail" , "top", "umbrella"};

		public string belonging;
		public Texture2D belonging_texture;
		public string body;
		public Texture2D body_texture;
		public string body_accessory;
		public Texture2D body_accessory_texture;
		public string bottom;
		public Texture2D bottom_texture;
		public string pierce;
		public Texture2D pierce_texture;
		public string effect;
		public Texture2D effect_texture;
		public string eye;
		public Texture2D eye_texture;
		public string eyebrow;
		public Texture2D eyebrow_texture;
		public string face_accessory;
		public Texture2D face_accessory_texture;
		public string face_art;
		public Texture2D face_art_texture;
		public string hair;
		public Texture2D hair_texture;
		public string hand_accessory;
		public Texture2D hand_accessory_texture;
		public string hat;
		public Texture2D hat_texture;
		public string head_accessory;
		public Texture2D head_accessory_texture;
		public string kimono;
		public Texture2D kimono_texture;
		public string mouth;
		public Texture2D mouth_texture;
		public string muffler;
		public Texture2D muffler_texture;
		public string nose;
		public Texture2D nose_texture;
		public string onepiece;
		public Texture2D onepiece_texture;
		public string shoes;
		public Texture2D shoes_texture;
		public string shoulder_bag;
		public Texture2D shoulder_bag_texture;
		public string skirt;
		public Texture2D skirt_texture;
		public string tail;
		public Texture2D tail_texture;
		public string top;
		public Texture2D top_texture;
		public string umbrella;
		public Texture2D umbrella_texture;

		/*
			setter, getter
		*/
		public void setFieledVal( string key , object val) {
			// Type.GetField with one argument finds only public fields and is case-sensitive; an
			// unknown name yields null and SetValue then throws, and a value of the wrong type
			// makes SetValue throw ArgumentException.
			Type type = this.GetType();
			FieldInfo info = type.GetField(key);
			info.SetValue( this , val );
		}
		public void setTextureForKey( string key , Texture2D val ) {
			// "hair" becomes "hair_texture", the field holding that part's texture.
			string key2 = key + "_texture";
			setFieledVal( key2 , val );
		}
		public object getFieldVal( string key ) {
			Type type = this.GetType();
			// Same lookup rules as the setter; an unknown name throws instead of returning null.
			FieldInfo info = type.GetField(key);
			return info.GetValue(this);
		}
	}
}
