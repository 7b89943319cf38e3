/*
 * Builds a reward list by instantiating one prefab per Reward under ListParent, then repositions
 * it with an optional UIGrid and ListPositionOnCenter. The list comes from SetRewardList or, when
 * none was set, from the bound model at BindPath. It is built once, until SetRewardList clears the
 * cache.
 */
using System.Collections.Generic;
using App.Model.Common;
using App.View.Common;
using App.View.Common.Bind;
using UnityEngine;

/// <summary>
/// 報酬リスト
/// </summary>
public class RaidRewardView : BindSingleView
{
    /** ビュー */

    /** リスト親 */
    [SerializeField]
    protected GameObject ListParent;
    /** 報酬プレハブ */
    [SerializeField]
    protected GameObject Prefab;

    /// グリッド：リストの自動整列を行う
    [SerializeField]
    protected UIGrid grid;

    [SerializeField]
    protected ListPositionOnCenter positionMng;

    /** モデル **/
    private List<Reward> RewardList;

    /** キャッシュ：リストを一度作ったら、再度作らない */
    private bool IsCached;

    public override void UpdateView()
    {
        if (IsCached)
        {
            return;
        }

        CreateList();
    }

    protected void CreateList()
    {

        // A list given through SetRewardList takes priority, and the bound Reward array is read
        // only while RewardList is null. On failure, IsCached stays false, so the next UpdateView
        // tries again.
        if ( RewardList == null && !tryGetBindModel() )
        {
            Debug.Log("not list");
            return;
        }

        // リストの子を全部、ExitOutしておく
        if (ListParent.transform.childCount > 0)
        {
            ClearChild(ListParent.transform);
        }

        // リストを作成します。
        foreach ( var reward in RewardList )
        {
            // 子供をGet
            var child = NGUITools.AddChild( ListParent, Prefab );

            // 渡す、ちなみにcountとかは向こうで見る
            var costListItem = child.GetComponent<RewardImageView>();
            costListItem.UpdateView( reward, false );
        }

        // gridが存在しているなら再配置！
        if( grid != null )
        {
            grid.Reposition();
        }

        // Runs after the grid has laid out the items.
        if( positionMng != null )
        {
            positionMng.Reposition();
        }

        // An empty list is cached too, which leaves ListParent with no children.
        IsCached = true;
    }

    /// <summary>
    /// 報酬リスト
    /// </summary>
    /// <param name="rewards"></param>
    public void SetRewardList( List<Reward> rewards )
    {
        RewardList = rewards;
        IsCached = false;
    }

    public override void Start()
    {
        // An unassigned grid is looked up on this same GameObject.
        if( grid == null )
        {
            UIGrid _grid = GetComponent<UIGrid>();
            if( _grid != null )
            {
                grid = _grid;
                return;
            }
        }

        if( positionMng == null )
        {
            ListPositionOnCenter _positionMng = GetComponent<ListPositionOnCenter>();
            if ( _positionMng != null )
            {
                positionMng = _positionMng;
                return;
            }

        }

    }


    public bool tryGetBindModel()
    {
        var model = Get(BindPath) as Reward[] ;
        if ( model != null)
        {
	        // The array's elements are copied into a new list, so later changes to the list do not
	        // alter the bound array.
	        RewardList = new List<Reward>(model);
	        return true;
        }
        
        return false;
    }
}
