/*
 * Coordinates the table objects under this transform while they are served and eaten from. It
 * fades empty tables in and out, drives each TableAnimation's cloche and eat sequence, and queries
 * tables by food, index or state. Most methods walk the direct children, taking TableContainerView
 * from the child itself and TableAnimation or TableStatusBaseView from anywhere beneath it, and
 * skip children that lack them. Each eat animation reports to EatEnd, which ends the round through
 * onEatFinish.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using App.View.Floor;
using App.View.Common.Bind;
using App.Controller;
using App.View;

public class TableListManager : App.View.ViewBase {

	public enum FEAD_ANIMATION {
		NONE,
		FEADIN,
		FEADOUT,
	}
	
	#region  Events
	public event Action onEatFinish;
	public event Action onAppearRareClosh;
	#endregion	

	List<TableContainerView> feadTables;
	List<TableStatusBaseView> tables;
	BindContainerListView listView;

	public float feadInDulation= 1.0f;
	public float feadOutDulation= 1.0f;

	protected float mStart			= 0.0f;

	bool isAppearRareClosh = false;

	public override void Awake(){
		feadTables = new List<TableContainerView>();
		listView = GetComponent<BindContainerListView>();
	}

	protected void FeadIn() {
		foreach (TableContainerView table in feadTables) {
			table.FadeIn();
		}
	}

	protected void FeadOut() {
		foreach (TableContainerView table in feadTables) {
			table.FadeOut();
		}
	}

	/// <summary>
	/// Returns the first direct child, in order, whose TableContainerView reports food_id, or null
	/// when none matches.
	/// </summary>
	public TableContainerView GetFoodMatchTable (int food_id) {
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			
			TableContainerView table = child.GetComponent<TableContainerView>();
			
			if(table == null)
				continue;
			
			if(table.GetFoodId() == food_id)
			{
				return table;
			}
			
		}
		
		return null;
	}

    public TableContainerView GetTable(int table_id)
    {
        // table_id is used as a child index; an index at or beyond the child count, or a child
        // without TableContainerView, yields null.
        if (table_id < transform.childCount)
        {
            Transform child = transform.GetChild(table_id);

            TableContainerView table = child.GetComponent<TableContainerView>();

            if (table != null)
            {
                return table;
            }          
        }
        return null;

    }

    public bool HasFreeTable()
    {
        // Returns true as soon as one table holds no food, and false when all tables hold food or
        // there are none.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            TableContainerView table = child.GetComponent<TableContainerView>();

            if (table == null)
                continue;

            if (!table.isOnFood())
            {
                return true;
            }
        }
        return false;
    }
	
	
	/// <summary>
	/// Returns true unless some table holding food has a cloche animation that is not in CLOSE.
	/// Children without an animation or a container are ignored, so having no children gives true.
	/// </summary>
	public bool AllCloshClosed()
	{
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
				
			TableAnimation anime = child.GetComponentInChildren<TableAnimation>();
			if(anime == null) //空テーブル
				continue;
			
			TableAnimation.AnimationStatus state = anime.AnimeState;

			TableContainerView table = child.GetComponent<TableContainerView>();

			if(table == null)
				continue;
			
			if(table.isOnFood() && state != TableAnimation.AnimationStatus.CLOSE)
			{
                return false;
			}											
		}
        return true;
	}

	public void FeadoutEmptyTable () {
		TableContainerView table;
		foreach (Transform child in transform) {

			table = child.GetComponent<TableContainerView>();

			if (table == null)
				continue;

			// Every table gets the close-cloche state and serve start, whether it holds food or
			// not; only tables without food then have their tweens stopped and are queued for
			// fading.
			table.SetEatAnimation(TableContainerView.AnimationState.CLOSE_CLOSH);
			table.OnServeStart();

			if (!table.isOnFood()) {
				UITweener[] tweens =table.GetComponentsInChildren<UITweener>();

				foreach( UITweener tween in tweens)
				{
					tween.enabled = false;
				}

				// Entries accumulate across calls and only Clear empties feadTables, so tables
				// queued earlier are faded again.
				feadTables.Add(table);
			}
		}
		
		// mStart records the real time the fade began, unaffected by time scale.
		if (feadTables.Count > 0) {
			mStart = Time.realtimeSinceStartup;
			FeadOut();
		}
	}

	public void FeadinEmptyTable () {
		TableContainerView table;
		foreach (Transform child in transform) {

			table = child.GetComponent<TableContainerView>();

			if(table == null)
				continue;

			// Queues tables the same way as the fade-out, but without changing animation state or
			// tweens.
			if (!table.isOnFood()) {
				feadTables.Add(table);
			}
		}
		
		if (feadTables.Count > 0) {
			mStart = Time.realtimeSinceStartup;
			FeadIn();
		}
	}
	
	public IEnumerator StandbyClocheAll()
	{
		
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			
			TableAnimation tableAnime = child.GetComponentInChildren<TableAnimation>();
			if(tableAnime == null) //空テーブル
				continue;
			
			tableAnime.StandbyCloche(0.3f);											
		}
		
		// The coroutine finishes one second after starting every standby, so a caller that yields
		// on it resumes one second later.
		yield return new WaitForSeconds(1.0f);
	}

    public IEnumerator OpenClocheAll()
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            TableAnimation tableAnime = child.GetComponentInChildren<TableAnimation>();
            if (tableAnime == null) //空テーブル
                continue;

            tableAnime.OpenCloche();
        }

        yield return 0;
    }

    public IEnumerator EatToVisitor(Action timeEventCallback)
    {
       
        float delay = 0.0f;

        ControllerBase controller = GetController();

        TableAnimation[] tableAnimations = GetComponentsInChildren<TableAnimation>();
        int animeCount = 0;
        foreach (TableAnimation tableAnime in tableAnimations)
        {
            //ペコ、EP増減
            tableAnime.SetTimeEvent(0.05f, ((anime) =>
            {
                // Each animation's time event, set at 0.05, runs the caller's callback and, while
                // the controller's object is active, sends it DropPeco, DropEp, DropGWDamage and
                // DropFeatureDamage for that animation.
                timeEventCallback();

                if (controller.gameObject.activeSelf)
                {

                    //peco
                    controller.SendMessage("DropPeco", anime);
                    //exp
                    controller.SendMessage("DropEp", anime);

                    //gw
                    controller.SendMessage("DropGWDamage", anime);
                    //feature
                    controller.SendMessage("DropFeatureDamage", anime);
                }
            }));

            animeCount++;

            // Only the final animation in GetComponentsInChildren order is flagged as last; with
            // three tables the flags are false, false, true.
            bool isLast = (animeCount == tableAnimations.Length) ? true : false;

            tableAnime.EatToCustemer(delay, isLast, EatEnd);

            // Starts are staggered by 0.2: the first at 0, the second at 0.2 and the third at 0.4.
            delay += 0.2f;
        }
        yield return 0;

    }

    public void EatEnd(TweenEvent e)
    {

        // The TableAnimation arrives as the first element of the tween event's parameter array.
        TableAnimation anime = (e.parms as object[])[0] as TableAnimation;

        // Only the last table's callback sends DropExp and ends eating; callbacks from earlier
        // tables do nothing here.
        if (anime.isLast)
        {
            ControllerBase controller = GetController();
            //exp
            if (controller.gameObject.activeSelf)
            {
                controller.SendMessage("DropExp", anime.gameObject);
            }
        }

        if (anime.isLast)
        {

            // Resetting the flag lets onAppearRareClosh fire again in the next eating round.
            isAppearRareClosh = false;
            onEatFinish();
        }
    }

    public void RepopAllTable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            TableStatusBaseView tableView = child.GetComponentInChildren<TableStatusBaseView>();
            if (tableView == null) //空テーブル
                continue;

            // Each table's status view is re-initialised with its current model and redrawn before
            // its animation repops; a child without a status view skips its animation as well.
            tableView.Initialize(tableView.table);
            tableView.Draw();

			TableAnimation tableAnime = child.GetComponentInChildren<TableAnimation>();
			if(tableAnime == null) //空テーブル
				continue;
			
			tableAnime.Repop();
		}
	}

	public void StartCloseClosh()
	{
		FeadoutEmptyTable();
	}
		
	public void SetEatAnimation(bool enable)
	{
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
				
			TableContainerView tableView = child.GetComponent<TableContainerView>();
			if(tableView == null) //空テーブル
				continue;
			
			// An enable value of true maps to EAT_START and false maps to EAT_END.
			TableContainerView.AnimationState state = enable == false? TableContainerView.AnimationState.EAT_END: TableContainerView.AnimationState.EAT_START;
			tableView.SetEatAnimation(state);
		}		
	}
	
	public bool tryTableSoldout()
	{
		bool ret = false;
		
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			
			TableStatusBaseView tableView = child.GetComponentInChildren<TableStatusBaseView>();
			if(tableView == null) //空テーブル
				continue;

			bool retTable = tableView.TryTableSoldout();
			// This acts as an OR without short-circuit: TryTableSoldout runs on every table, and
			// the result is true if any call returned true.
			ret = ret? true: retTable;	
		}
		
		return ret;
	}

	public void OnAppearRareClosh() {
		// Raises the event only on the first call after a reset; later calls do nothing until
		// Clear or EatEnd clears the flag.
		if(isAppearRareClosh == false) {
			isAppearRareClosh = true;
			onAppearRareClosh();
		} 
	}

	public void Clear() {

		isAppearRareClosh = false;
		listView.Clear();

		feadTables.Clear();
	}

	public void HideAllTable() {
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			TableContainerView tableView = child.GetComponent<TableContainerView>();
			if(tableView == null) 
				continue;

			// Only children that carry TableContainerView themselves are hidden; hidden children
			// stay in the transform, so index lookups such as GetTable keep their positions.
			tableView.gameObject.SetActive(false);
		}
	}

	public void ShowAllTable() {
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			TableContainerView tableView = child.GetComponent<TableContainerView>();
			if(tableView == null) 
				continue;
			
			tableView.gameObject.SetActive(true);
		}
	}

	public void HideAllCloche() {
		for(int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			
			TableAnimation anime = child.GetComponentInChildren<TableAnimation>();
			if(anime == null) 
				continue;
			
			anime.HideCloche();
		}	
	}
}
