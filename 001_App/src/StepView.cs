/*
 * Fills one quest step row. UpdateWiget first lets the step compute its display values from the
 * bound TableIds and StoveIds lists, then sets the title, progress text, check mark and an icon
 * chosen by step type from a fixed map. For uncleared steps with a button, it sets the label and
 * may replace the button's UIButtonMessage with a recipe-detail or community button.
 * OnClickStepButton hands the stored step to the QuestDetailController to load a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Controller.My;

public class StepView : App.View.ViewBase
{
	/// <summary>
	/// とくいさきのさらいち
	/// </summary>
	public UILabel titleLabel;

	/// <summary>
	/// 調理をすすめよう
	/// </summary>
	public App.View.Common.TextView buttonLabel;
	
	/// <summary>
	/// コロッケ等の横に出てる上達した？的なやつ
	/// </summary>
	public UILabel condString;

	/// <summary>
	/// ラインスプライトを消すため
	/// </summary>
	public GameObject line;

	public UISprite image;

	/// <summary>
	/// 完了時にOnになるチェックマーク
	/// </summary>
	public GameObject checkMark;

	public UIButton btn;

	/// <summary>
	/// Kept from the last UpdateWiget for OnClickStepButton.
	/// </summary>
	private App.Model.Quest.Step stepData;

	// インジケーターに出すスプライトのディクショナリー
	Dictionary<string,string> stepIconSpriteNameDictionary = new Dictionary<string, string>(){
		{"learning"							,"que_icon_cooking_leaning"	},
		{"cooking"							,"que_icon_cooking_cooking"	},
		{"selling"							,"que_icon_cooking_selling"	},
		{"help"								,"que_icon_help"			},
		{"eat"								,"que_icon_eat"				},
		{"requesting_friend"				,"que_icon_fri_apply"		},
		{"making_friend"					,"que_icon_fri_make"		},
		{"equiping_avatar"					,"que_icon_avatar"			},
		{"settlement_interior"				,"que_icon_interior"		},
		{"satisfying_king"					,"que_icon_boss_satisfy"	},
		{"requesting_help_king_challenge"	,"que_icon_boss_call"		},
		{"helping_king_challenge"			,"que_icon_boss_come"		},
		{"registering_restaurant"			,"que_icon_entry"			},
		{"add_table"						,"que_icon_plus_table"		},
		{"add_stove"						,"que_icon_plus_conro"		},
		{"upgrade_table"					,"que_icon_lvup_table"		},
		{"upgrade_stove"					,"que_icon_lvup_conro"		},
		{"post_friend_bbs"					,"que_icon_bbs"				},
		{"to_community"						,"que_icon_comm"			},
		{"post_self_introduction"			,"que_icon_profile"			},
		{"open_luckybox"					,"que_icon_luckybox"		},
		{"play_gacha"						,"que_icon_gacha"			}
	};

	public void UpdateWiget(App.Model.Quest.Step step){
		System.Collections.Generic.List<int> tableIds = Get("TableIds") as System.Collections.Generic.List<int>;
		System.Collections.Generic.List<int> stoveIds = Get("StoveIds") as System.Collections.Generic.List<int>;
		stepData = step;
		// Runs before any of the step's properties are read below.
		step.setStepParam (tableIds, stoveIds);	//初期化

		titleLabel.text = step.Title;
		// Cleared steps, and rows without a button, keep the prefab's label and button behavior.
		if(!step.isClear && btn != null){
			buttonLabel.text = step.buttonLable;
			if(step.isLoadRecipeDialog){
				SetLoadRecipeDetailButton(step.actionRequest);
			}
			if(step.isLoadCommunity){
				setLoadCommunityButton();
			}
		}
		
		// アイコンのスプライトを変更
		if(stepIconSpriteNameDictionary.ContainsKey(step.type)){
			// A type missing from the map keeps the prefab's sprite.
			image.spriteName = stepIconSpriteNameDictionary[step.type];
		}
		
		condString.text = step.countString;
		if(checkMark != null){
			// The check mark is shown only for cleared steps.
			checkMark.SetActive(step.isClear);
		}
		
	}

	public void OnClickStepButton(){
		QuestDetailController controller = GetController() as QuestDetailController;
		// The scene load runs as a coroutine on this view, using the step from the last
		// UpdateWiget.
		StartCoroutine (controller.LoadScene (stepData));
	}

	public void SetLoadRecipeDetailButton(App.Controller.ControllerRequest req){
		// The request's FoodId is used as the recipe id.
		int recipeId = req.Get<int>("FoodId");
		// Removing UIButtonMessage stops the button's configured message, and the
		// LoadRecipeDetailButton on the same object is enabled to handle taps instead.
		Destroy(btn.GetComponent<UIButtonMessage>());
		App.View.Common.Button.LoadRecipeDetailButton customLoadRecipeDetailButton = btn.gameObject.GetComponent<App.View.Common.Button.LoadRecipeDetailButton>();
		customLoadRecipeDetailButton.enabled = true;

		// food_idをセット
		customLoadRecipeDetailButton.SetFoodId(recipeId);

		// コントローラーを取得
		QuestDetailController controller = GetController () as QuestDetailController;
		// The controller is passed on only when the view's controller is a QuestDetailController.
		if(controller != null){
			customLoadRecipeDetailButton.SetQuestDetailController (controller);
		}

	}

	public void setLoadCommunityButton(){
		Destroy(btn.GetComponent<UIButtonMessage>());
		App.View.Common.Button.CommunityButton comm = btn.gameObject.GetComponent<App.View.Common.Button.CommunityButton>();
		// The added CloseDialogButton has its sound turned off, so a tap also closes the current
		// dialog.
		comm.enabled = true;
		//流入先で閉じるためのボタンのつけかえ
		btn.gameObject.AddComponent<App.View.Common.Button.CloseDialogButton>().SetPlaySE(false);
	}


}
