/*
 * A debug scene whose button handlers build sample raid, reward and visitor data and open dialogs
 * with it through the scene manager. Each handler packs its data into a ControllerRequest under
 * string keys such as RaidAppear, RaidResult, Msg or Rewards. It then opens the dialog prefab
 * assigned in the inspector. After the base scene load, OnLoad publishes a progress value of 0.8.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Model;
using App.Controller;
using App.Service;
using App.Model.Floor;
using App.Model.Common;
using App.Model.Floor.Events;
using App.Controller.Floor;

public class RaidPartsDebugController : SceneController
{
	public GameObject obj;
	public GameObject resultDialog;
	public GameObject msgDialog;
	public GameObject firstRewardDialog;
	public GameObject commonResultDialog;
	public GameObject commonMsgDialog;

    [SerializeField]
    protected GWReserchView reserchview;

	public override IEnumerator OnLoad (global::App.Controller.ControllerRequest request)
	{
		// The base load completes before progress is set and announced.
		yield return StartCoroutine( base.OnLoad( request ) );
		dispatcher.Set("Progress", 0.8f);
		dispatcher.Notify();
	}
	public void OnClick()
	{
		// Sample raid appearance data: three rewards, a time limit of 1 and a clear count of 0,
		// sent under the RaidAppear key.
		var raidAppear = new RaidAppear();
		var rewards = new Reward[3]{
			new Reward{type="peco", num=10, image_url = "hogehoge"},
			new Reward{type="diamond", num=12, image_url = "hogehoge"},
			new Reward{type="avatar", id="3", num=1, image_url = "hogehoge"},
		};
		var visitor = new FloorRaidVisitor
		{
			avatar = Global.UserService.OwnUser.avatar,
		};
		
		raidAppear.visitor = visitor;
		raidAppear.appearMsg = "hello!hello!";
		raidAppear.timelimit = 1;
		raidAppear.clearCount = 0;
		raidAppear.visitor = null;
		raidAppear.rewards = rewards;

		var request = ControllerRequest.Create
			( new object[]{"RaidAppear", raidAppear} );

		Global.SceneManager.InstantiateDialog( obj, request );
	}

	public void OnClickClear()
	{
		var raidResult = new RaidResult();
		// Result rewards are split into two base rewards and one defeat reward.
		var rewards = new RaidResultReward
		{
			baseReward = new Reward[2]{
				new Reward{type="peco", num=10, image_url = "hogehoge"},
				new Reward{type="diamond", num=12, image_url = "hogehoge"},
			},
			defeatReward = new Reward[1]{
				new Reward{type="avatar", id="3", num=1, image_url = "hogehoge"},
			}

		};
		var visitor = new FloorRaidVisitor
		{
			avatar = Global.UserService.OwnUser.avatar,
			nickname = "Mio",
			clearCount = 1234567,
		};

		raidResult.visitor = visitor;
		raidResult.msg = "Bye!Bye!";
		raidResult.rewards = rewards;
		
		var request = ControllerRequest.Create
			( new object[]{"RaidResult", raidResult} );


		Global.SceneManager.InstantiateDialog( resultDialog, request );
	}

	/// <summary>
	/// Plays the research view assigned in the inspector.
	/// </summary>
	public void OnClickUpdateSlider()
    {
        reserchview.Play();
    }

	public void OnClickMsgDialog()
	{
		Global.SceneManager.InstantiateDialog
		( this.msgDialog
		 ,ControllerRequest.Create( new object[]{"Msg","test"} ) 
		);
	}

	public void OnClickFirst()
	{
		var rewards = new Reward[1]{
			new Reward{type="avatar", id="3", num=1, image_url = "hogehoge"},
		};

		// The rewards go in through Create, and the label is added to the same request with Set.
		var req = ControllerRequest.Create( new object[]{ "Rewards", rewards } );
		req.Set ("Label", "test");

		Global.SceneManager.InstantiateDialog( this.firstRewardDialog, req );
	}

	public void OnClickResult()
	{
		// Starts an empty request and adds each key with Set: visitor, message, one base reward
		// with its title, and two achieve rewards with their title.
		var req = ControllerRequest.Create();
		req.Set( "Visitor", new FloorVisitor
			     {
					chara_id = 1,
					gender = "female",
					nickname = "hogehoge"
				 }
					);
		req.Set( "Msg", "testmsg");
		req.Set( "BaseReward", new Reward
		     {
				type = "avatar"
				,id = "3"
				,num = 1
				,image_url = "hogehoge"
			}
					);
		req.Set( "BaseRewardTitle", "報酬" );
		req.Set( "AchieveRewards", new Reward[]{
			new Reward{
				type = "avatar"
					,id = "3"
					,num = 2
					,image_url = "hogehoge"
				}
					,new Reward{
					type = "interior"
					,id = "3"
					,num = 1
					,image_url = "hogehoge"
				}
			}
					);
		req.Set( "AchieveRewardTitle", "aaaaa" );

		Global.SceneManager.InstantiateDialog( this.commonResultDialog, req );
	}

	public void OnClickMessage()
	{
		// Opens the common message dialog with a single Msg key.
		var req = ControllerRequest.Create( new object[]{"Msg", "hogehoge"} );
		Global.SceneManager.InstantiateDialog( this.commonMsgDialog, req );
	}
}
