/*
 * Holds at most one avatar texture for the local player on a single shared component and ties its
 * lifetime to that component. CachePlayerAvater swaps the held texture, releasing the old one
 * through Image.Clear. It registers the new one with Image under this GameObject. Destroying the
 * component releases whatever is held.
 */
using UnityEngine;
using App;
using App.Util;
using Sy.Util;

public class MyAvatarCacheObj : MonoBehaviour
{
		protected static MyAvatarCacheObj thisInstance = null;
		
		protected bool	m_IsMyAvatarCached = false;
		protected Texture	m_CachedTexture = null;

		//=====================================================================
		public void Awake()
		{
			m_IsMyAvatarCached = false;
			m_CachedTexture	= null;
		}
		//=====================================================================
		public void Init()
		{
			m_IsMyAvatarCached = false;
			m_CachedTexture	= null;
		}
		//=====================================================================
		public void ReleaseTexture()
		{
			// A texture is cleared only when this object cached it itself; Awake and Init reset
			// the fields without freeing anything.
			if( m_IsMyAvatarCached )
			{
				if( m_CachedTexture != null )
				{
					//テクスチャリソースを手動開放
					App.Util.Image.Clear( gameObject , m_CachedTexture );
				}
			}		
			m_CachedTexture	= null;
			m_IsMyAvatarCached = false;
		}
		private void OnDestroy()
		{
			ReleaseTexture();
		}

		//=====================================================================
		public static MyAvatarCacheObj GetInstance()
		{
			// Built on first use by finding or creating an object named MyAvatarCacheObject and
			// finding or adding this component on it.
			if( thisInstance == null )
			{
				GameObject go = SyUtil.GetOrCreateGameObject( "MyAvatarCacheObject" , true );
				thisInstance = SyUtil.GetOrAddConponent<MyAvatarCacheObj>( go );
			}
			return thisInstance;
		}
		public static void CachePlayerAvater(Texture tex)
		{
			MyAvatarCacheObj obj = GetInstance();
			obj.__CachePlayerAvater( tex );
		}
		public void __CachePlayerAvater(Texture tex)
		{
			// Passing null simply releases the current texture.
			if( tex == null )
			{
				ReleaseTexture();
			}
			else
			{
				// Textures match by name, not by reference, so a different texture with the same
				// name counts as already cached and is not registered.
				if( m_CachedTexture != null
				&&	m_CachedTexture.name == tex.name )
				{
					//キャッシュ済みなので終了
					return;
				}

				ReleaseTexture();
				m_IsMyAvatarCached = true;
				m_CachedTexture = tex;
				App.Util.Image.GetInstance().AddTextureReference( m_CachedTexture.name , gameObject );
			}
		}
}
