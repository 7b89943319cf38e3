using UnityEngine;
using App.Service;
using Holoville.HOTween;

namespace App.Controller.Floor
{
	// フロア レシピ取得ダイアログ
	public class FloorRecipeGetDialogController 
		: App.Controller.Recipe.RecipeLearnController {

	}
}
