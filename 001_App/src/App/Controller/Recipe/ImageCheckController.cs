/*
 * A debug dialog that loads sets of test textures from Resources, chosen by the serialized _type
 * string. Each texture goes to the view through the dispatcher, keyed by its resource path, with a
 * single Notify per set. The Resize methods walk the grid's direct children and give every
 * BindTextureView a fixed square size. Stopwatch readings are published under the ExpendTIme key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.Service;
using System.Diagnostics;
using App.View.Common.Bind;

namespace App.Controller.Recipe
{
	public class ImageCheckController : DialogController
	{

		[SerializeField]
		protected UIGrid grid;

		/// <summary>
		/// Set in the inspector and compared exactly in OnLoad; any unmatched value, and
		/// BindAssetBundleViewsDialog, loads nothing.
		/// </summary>
		[SerializeField]
		private string _type;
		
		[SerializeField]
		private App.View.Common.Button.CloseDialogButton _close_dialog_button;

		protected int category;
		
		protected int order;
		
		/// <summary>
		/// Taken from Global.RecipeService when the component is created, not when the dialog
		/// loads.
		/// </summary>
		protected App.Service.RecipeService recipeService = Global.RecipeService;
		
		private App.Model.Recipe.Recipes recipe;
	
		private bool isFirstLoaded;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// Only the AssetBundlesDialog branch is a coroutine that is waited on; every other
			// branch loads synchronously with Resources.Load.
			if( _type == "AssetBundlesDialog" )
			{
				yield return StartCoroutine( _LoadPrefabsImage() );
			}
			else if( _type == "BindAssetBundleViewsDialog" ){
				
			}
			else if( _type == "InteriorPvrtcImagesDialog" )
			{
				_LoadInteriorResources();
			}
			else if( _type == "AvatarPvrtcImagesDialog" )
			{
				_LoadAvatarResources();
			}
			else if( _type == "FoodsPvrtcImagesDialog" )
			{
				_LoadFoodsResources();
			}
			else if( _type == "CinemaBackPvrtcImagesDialog" )
			{
				_LoadCinemaResources();
			}
			else if( _type == "Interior16PvrImagesDialog" )
			{
				_LoadInterior16PvrResources();
			}
			else if( _type == "Foods512PvrtcImagesDialog" )
			{
				_LoadFoods512Resources();
			}

			// Waits one frame before the load counts as finished.
			yield return 0;
		}

		private IEnumerator _LoadPrefabsImage()
		{
			// Builds one text block with an entry per url and publishes it under ExpendTIme before
			// a single Notify.
			var sw = new Stopwatch();
			List<string> _urls = new List<string>();
			string _expendTime = string.Empty;

			foreach ( string url in _urls )
			{
				var _url = new List<string>();
				_url.Add( url );
				sw.Start();
				sw.Stop();
				// Each entry is the url followed by a colon, then the milliseconds on the next
				// line, then a blank line. Because the stopwatch is never reset, each value is a
				// running total.
				_expendTime += url + ":\n" + sw.ElapsedMilliseconds.ToString() + " milli sec. \n\n";
			}
			dispatcher.Set("ExpendTIme", _expendTime);
			dispatcher.Set("ExpendTIme", _expendTime);
			dispatcher.Notify();
			yield return 0;
		}

		/// <summary>
		/// Loads ten interior PVRTC test textures. Resources.Load gives null for a missing path,
		/// and the as-cast gives null for a non-texture asset, so either case sets its key to null.
		/// </summary>
		private void _LoadInteriorResources()
		{
			var _urls = new List<string>();
			_urls.Add( "TestTexture/Interior/pvrtc/1"  );
			_urls.Add( "TestTexture/Interior/pvrtc/2"  );
			_urls.Add( "TestTexture/Interior/pvrtc/3"  );
			_urls.Add( "TestTexture/Interior/pvrtc/4"  );
			_urls.Add( "TestTexture/Interior/pvrtc/5"  );
			_urls.Add( "TestTexture/Interior/pvrtc/6"  );
			_urls.Add( "TestTexture/Interior/pvrtc/7"  );
			_urls.Add( "TestTexture/Interior/pvrtc/8"  );
			_urls.Add( "TestTexture/Interior/pvrtc/9"  );
			_urls.Add( "TestTexture/Interior/pvrtc/10"  );

			foreach ( string _url in _urls )
			{
				var _tex = Resources.Load( _url ) as Texture;
				dispatcher.Set(_url, _tex);
			}
			dispatcher.Notify();
		}

		/// <summary>
		/// Same pattern as the interior loader, but for the ten paths in the pvr16 folder.
		/// </summary>
		private void _LoadInterior16PvrResources()
		{
			var _urls = new List<string>();
			_urls.Add( "TestTexture/Interior/pvr16/1"  );
			_urls.Add( "TestTexture/Interior/pvr16/2"  );
			_urls.Add( "TestTexture/Interior/pvr16/3"  );
			_urls.Add( "TestTexture/Interior/pvr16/4"  );
			_urls.Add( "TestTexture/Interior/pvr16/5"  );
			_urls.Add( "TestTexture/Interior/pvr16/6"  );
			_urls.Add( "TestTexture/Interior/pvr16/7"  );
			_urls.Add( "TestTexture/Interior/pvr16/8"  );
			_urls.Add( "TestTexture/Interior/pvr16/9"  );
			_urls.Add( "TestTexture/Interior/pvr16/10"  );

			foreach ( string _url in _urls )
			{
				var _tex = Resources.Load( _url ) as Texture;
				dispatcher.Set(_url, _tex);
			}
			dispatcher.Notify();
		}

		/// <summary>
		/// Loads twenty avatar thumbnail textures; each is keyed by its path and Notify runs once
		/// after the last one.
		/// </summary>
		private void _LoadAvatarResources()
		{
			var _urls = new List<string>();
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/1"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/2"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/3"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/4"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/5"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/6"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/7"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/8"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/9"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/10"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/11"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/12"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/13"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/14"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/15"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/16"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/17"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/18"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/19"  );
			_urls.Add( "TestTexture/Avatar/thumbnail/pvrtc/20"  );

			foreach ( string _url in _urls )
			{
				var _tex = Resources.Load( _url ) as Texture;
				dispatcher.Set(_url, _tex);
			}
			dispatcher.Notify();
		}


		/// <summary>
		/// Loads twenty food thumbnail textures from the pvrtc folder; a missing path is set as
		/// null.
		/// </summary>
		private void _LoadFoodsResources()
		{
			var _urls = new List<string>();
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/1"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/2"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/3"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/4"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/5"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/6"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/7"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/8"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/9"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/10"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/11"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/12"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/13"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/14"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/15"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/16"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/17"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/18"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/19"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc/20"  );

			foreach ( string _url in _urls )
			{
				var _tex = Resources.Load( _url ) as Texture;
				dispatcher.Set(_url, _tex);
			}
			dispatcher.Notify();
		}

		/// <summary>
		/// Loads the ten food thumbnails in the pvrtc512 folder, with the same keying by path.
		/// </summary>
		private void _LoadFoods512Resources()
		{
			var _urls = new List<string>();
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/1"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/2"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/3"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/4"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/5"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/6"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/7"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/8"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/9"  );
			_urls.Add( "TestTexture/Foods/thumbnail/pvrtc512/10"  );

			foreach ( string _url in _urls )
			{
				var _tex = Resources.Load( _url ) as Texture;
				dispatcher.Set(_url, _tex);
			}
			dispatcher.Notify();
		}

		/// <summary>
		/// Loads only three cinema background textures; the view receives three keys.
		/// </summary>
		private void _LoadCinemaResources()
		{
			var _urls = new List<string>();
			_urls.Add( "TestTexture/Cinema/pvrtc/1"  );
			_urls.Add( "TestTexture/Cinema/pvrtc/2"  );
			_urls.Add( "TestTexture/Cinema/pvrtc/3"  );

			foreach ( string _url in _urls )
			{
				var _tex = Resources.Load( _url ) as Texture;
				dispatcher.Set(_url, _tex);
			}
			dispatcher.Notify();
		}

		/// <summary>
		/// Publishes the elapsed time as a long value under ExpendTIme, whereas _LoadPrefabsImage
		/// publishes a string under the same key.
		/// </summary>
		private IEnumerator _LoadPvrImage()
		{
			var sw = new Stopwatch();
			sw.Start();
			sw.Stop();
			long millisec = sw.ElapsedMilliseconds;
			dispatcher.Set("ExpendTIme", millisec);
			dispatcher.Notify();
			yield return 0;
		}

		/// <summary>
		/// Resizes every direct child of the grid that has a BindTextureView to 512 by 512;
		/// children without one are skipped. Iterating a Transform yields only its immediate
		/// children, so deeper objects are not touched.
		/// </summary>
		public void Resize512()
		{
			var table = grid.transform;
			foreach( Transform child in table ){

				var _view = child.GetComponent<BindTextureView>();
				if( _view != null )
				{
					_view.ResizeTextureSize( 512, 512 );
				}
			}
		}

		/// <summary>
		/// Same walk over the grid's direct children, at 256 by 256.
		/// </summary>
		public void Resize256()
		{
			var table = grid.transform;
			foreach( Transform child in table ){

				var _view = child.GetComponent<BindTextureView>();
				if( _view != null )
				{
					_view.ResizeTextureSize( 256, 256 );
				}
			}
		}
		
		/// <summary>
		/// Same walk over the grid's direct children, at 360 by 360.
		/// </summary>
		public void Resize360()
		{
			var table = grid.transform;
			foreach( Transform child in table ){
				
				var _view = child.GetComponent<BindTextureView>();
				if( _view != null )
				{
					_view.ResizeTextureSize( 360, 360 );
				}
			}
		}

		/// <summary>
		/// Same walk over the grid's direct children, at 128 by 128.
		/// </summary>
		public void Resize128()
		{
			var table = grid.transform;
			foreach( Transform child in table ){
				
				var _view = child.GetComponent<BindTextureView>();
				if( _view != null )
				{
					_view.ResizeTextureSize( 128, 128 );
				}
			}
		}

		/// <summary>
		/// Same walk over the grid's direct children, at 64 by 64.
		/// </summary>
		public void Resize64()
		{
			var table = grid.transform;
			foreach( Transform child in table ){
				
				var _view = child.GetComponent<BindTextureView>();
				if( _view != null )
				{
					_view.ResizeTextureSize( 64, 64 );
				}
			}
		}
	}
}
