/*
 * Builds thumbnail folder names from a type and a pixel size, and holds fixed names for other
 * asset folders. GetImagePath turns a DEFAULT size into the type's size from defaultSizeDict.
 * GetThumbPath then adds the numeric size to the type's prefix.
 */
using System.Collections.Generic;


namespace App.Service.AssetBundle
{
	public class AssetBundlePath
	{
		public enum SIZE
		{
			DEFAULT  = 0,
			SIZE_128 = 128,
			SIZE_256 = 256,
			SIZE_512 = 512,
		}

		public enum TYPE
		{
			DEFAULT = 0,
			INTERIOR_THUMBNAIL = 1,
			AVATAR_THUMBNAIL   = 2,
			RECIPE_THUMBNAIL   = 3,
		}


		/// <summary>
		/// TYPE.DEFAULT has no entry, so it must not be paired with SIZE.DEFAULT in GetImagePath;
		/// that lookup would throw KeyNotFoundException.
		/// </summary>
		protected static readonly Dictionary<TYPE, SIZE> defaultSizeDict = new Dictionary<TYPE, SIZE>() {
			{ TYPE.INTERIOR_THUMBNAIL, SIZE.SIZE_128 },
			{ TYPE.AVATAR_THUMBNAIL  , SIZE.SIZE_128 },
			{ TYPE.RECIPE_THUMBNAIL  , SIZE.SIZE_256 },
		};


		public const string INTERIOR_FRONT   = "Interior_Front";
		public const string INTERIOR_REVERSE = "Interior_Reverse";
		public const string INTERIOR_WALL    = "Interior_Wall";
		public const string INTERIOR_FLOOR   = "Interior_Floor";
		public const string AVATAR_FRONT     = "Avatar_Front";
		public const string AVATAR_REVERSE   = "Avatar_Reverse";
		public const string AVATAR_FRONT_PRESSED   = "Avatar_Front_Pressed";
		public const string AVATAR_REVERSE_PRESSED = "Avatar_Reverse_Pressed";

		public const string INTERIOR_THUMBNAIL_DIR     = "Interior_Thumb_";
		/// <summary>
		/// These equal GetThumbPath results, for example GetThumbPath(INTERIOR_THUMBNAIL,
		/// SIZE_128).
		/// </summary>
		public const string INTERIOR_THUMBNAIL_DIR_128 = INTERIOR_THUMBNAIL_DIR + "128";
		public const string INTERIOR_THUMBNAIL_DIR_512 = INTERIOR_THUMBNAIL_DIR + "512";

		public const string AVATAR_THUMBNAIL_DIR       = "Avatar_Thumb_";
		public const string AVATAR_THUMBNAIL_DIR_128   = AVATAR_THUMBNAIL_DIR + "128";
		public const string AVATAR_THUMBNAIL_DIR_512   = AVATAR_THUMBNAIL_DIR + "512";

		public const string RECIPE_THUMBNAIL_DIR       = "Recipe_Thumb_";
		public const string RECIPE_THUMBNAIL_DIR_256   = RECIPE_THUMBNAIL_DIR + "256";
		public const string RECIPE_THUMBNAIL_DIR_512   = RECIPE_THUMBNAIL_DIR + "512";
		public const string RECIPE_THUMBNAILS_ATLAS_PARENT_DIR = "NGUIAtlas/RecipeThumbnails/";
		public const string TUTORIAL_ATLAS_DIR         = "NGUIAtlas/Tutorial/";

		public const string CINEMA_BG_PARENT_DIR       = "Cinema/";
		public const string CINEMA_PRE_PARENT_DIR      = CINEMA_BG_PARENT_DIR + "pre/";

		public const string STAMP_DIR = "Stamp";


		public static string GetThumbPath( TYPE type, SIZE size ) {
			string dir = string.Empty;
			switch( type )
			{
			case TYPE.AVATAR_THUMBNAIL:    dir = AVATAR_THUMBNAIL_DIR;    break;
			case TYPE.INTERIOR_THUMBNAIL:  dir = INTERIOR_THUMBNAIL_DIR;  break;
			case TYPE.RECIPE_THUMBNAIL:    dir = RECIPE_THUMBNAIL_DIR;    break;
			default:    dir = string.Empty;    break;
			}
			
			// Example: AVATAR_THUMBNAIL with SIZE_512 gives "Avatar_Thumb_512"; a type with no
			// prefix gives only the number, such as "128".
			return dir + (int)size;
		}
		
		public static string GetImagePath( TYPE type, SIZE size ) {
			string path = string.Empty;
			switch( size ) {
			// Example: RECIPE_THUMBNAIL with DEFAULT looks up SIZE_256 and yields
			// "Recipe_Thumb_256".
			case SIZE.DEFAULT:    path = GetThumbPath( type, defaultSizeDict[type] );    break;
			default:              path = GetThumbPath( type, size );    break;
			}
			
			return path;
		}
	}
}
