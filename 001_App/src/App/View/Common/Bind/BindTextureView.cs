/*
 * Puts the bound texture into this object's UITexture, which Awake clears to none. The bound value
 * may be a Texture, a Texture2D, or a dictionary from object names to textures. For a dictionary,
 * the entry keyed by this game object's name is used.
 */
using UnityEngine;
using App.View.Common.Bind;
using App.View.Common;
using System.Collections.Generic;

namespace App.View.Common.Bind
{
	[RequireComponent (typeof(UITexture))]
	public class BindTextureView : BindSingleView
	{
		public override void Awake ()
		{
			base.Awake ();
			
			UITexture tex = gameObject.GetComponent<UITexture>();
			if (tex != null) {
				tex.mainTexture = null;
			}
		}
		
		public override void UpdateView ()
		{
			object val = GetByPath (BindPath);
			if (val != null)
			{
				// Types are matched exactly, so other Texture subclasses such as RenderTexture are
				// ignored and the current texture stays in place.
				if(typeof(Dictionary<string,Texture>) == val.GetType() )
				{
					TextureUpdate( val as Dictionary<string,Texture> );
				}
				else if (typeof(Texture) == val.GetType() )
				{
					TextureUpdate( val as Texture );
				}
				else if (typeof(Texture2D) == val.GetType() )
				{
					TextureUpdate( val as Texture2D );
				}
			}
		}
		
		public void TextureUpdate( Dictionary<string,Texture> dict )
		{
			UITexture tex = gameObject.GetComponent<UITexture>();
			if (tex != null)
			{
				if( null == dict ) return;
				// A missing key keeps the current texture.
				if( false == dict.ContainsKey(gameObject.name) ) return;
				Texture modelTex = dict[gameObject.name];
				tex.mainTexture = modelTex;
			}
		}
		
		public void TextureUpdate( Texture val )
		{
			UITexture tex = gameObject.GetComponent<UITexture>();
			if (tex != null)
			{
				if( null == val ) return;
				Texture modelTex = val;
				tex.mainTexture = modelTex;
			}
		}
		
		public void TextureUpdate( Texture2D val )
		{
			UITexture tex = gameObject.GetComponent<UITexture>();
			if (tex != null)
			{
				if( null == val ) return;
				Texture modelTex = val;
				tex.mainTexture = modelTex;
			}
		}


		/// <summary>
		/// Sets the UITexture widget's width and height in pixels.
		/// </summary>
		public void ResizeTextureSize(int width,int height) {
			
			UITexture tex = gameObject.GetComponent<UITexture>();
			if (tex != null)
			{
				tex.width = width;
				tex.height = height;
			}
		}
	}
}
