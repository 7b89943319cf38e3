/*
 * Scene controller behind debug buttons that reset or alter raid, visitor, table, stamina and
 * lucky-chance state through DebugFloorService. After base loading it shows the user's tables.
 * Most actions start a service coroutine without waiting for it and then immediately drop the
 * cached Floor scene and the floor sale cache, so the floor is rebuilt on its next load. Numeric
 * actions parse an InputField and do nothing when the text is not an integer.
 */
using System.Collections;
using App.Model;
using App.Model.Floor;
using App.Service;
using UnityEngine;
using App.Controller.Floor;

namespace App.Controller.DebugTool
{
    public class DebugRaidController : SceneController
    {

        protected DebugFloorService dService;

        /// <summary>
        /// Last table list read from the own user; refreshed only by OnLoad and UpdateTable.
        /// </summary>
        protected Table[] tables;

    	protected App.Service.DebugGachaService se;

    	public DebugTablesView tablesView;
    	

    	/// <summary>
    	/// Base loading runs to completion before the service is created and the tables are drawn.
    	/// </summary>
    	public override IEnumerator OnLoad(ControllerRequest request) {
            
            yield return StartCoroutine(base.OnLoad(request));

            dService = new DebugFloorService();

            
            tables = Global.UserService.OwnUser.tables;
            tablesView.UpdateView(tables);

        }

        /// <summary>
        /// Both caches are cleared together so the next floor visit loads fresh data.
        /// </summary>
        public void ClearFloorCache()
        {
            Global.SceneManager.ReleaseCacheByKey("Floor");
            App.Controller.Floor.FloorController.DeleteSaleCache();
        }

        public void VisitorReset() {
            StartCoroutine(dService.RequestVisitorReset());
            ClearFloorCache();
        }

        public void VisitorSatis() {
            StartCoroutine(dService.RequestVisitorSatis());
            ClearFloorCache();
        }

        /// <summary>
        /// Non-integer text returns silently with no request and no cache clear.
        /// </summary>
        public void RaidAppear(UnityEngine.UI.InputField input)
        {
            int l = 0;
            if (!int.TryParse(input.text, out l))
            {
                return;
            }
    
            StartCoroutine(dService.RequestRaidAppear(l));
            ClearFloorCache();
        }

        /// <summary>
        /// Unlike RaidAppear, this leaves the floor caches untouched.
        /// </summary>
        public void RaidStatsReset(UnityEngine.UI.InputField input)
        {
            int l = 0;
            if (!int.TryParse(input.text, out l))
            {
                return;
            }

            StartCoroutine(dService.RequestRaidStatsReset(l));
        }

        public void RaidReset() {
            StartCoroutine(dService.RequestRaidReset());
        }
        
        public void BackToDebugScene()
        {
            Global.SceneManager.LoadScene("DebugTool");
        }

        public void TableReset(DebugTableView table) {
            StartCoroutine(dService.RequestResetTable(table.TableId));
            ClearFloorCache();
        }

        public void TableResetAll() {
            // Passes 0 in place of a table ID; TableAddNumAll does the same.
            StartCoroutine(dService.RequestResetTable(0));
            ClearFloorCache();
        }

        public void TableAddNum(DebugTableView table) {
            // Always sends the fixed amount 9999.
            StartCoroutine(dService.RequestAddTableNum(table.TableId, 9999));
            ClearFloorCache();
        }

        public void TableAddNumAll() {
            StartCoroutine(dService.RequestAddTableNum(0, 9999));
            ClearFloorCache();
        }

        public void WaitCountReset() {
            StartCoroutine(dService.RequestResetWaitcount());
        }

        /// <summary>
        /// The cache clear happens at once, while the user refetch in UpdateTable is still running.
        /// </summary>
        public void ReloadTable() {
            StartCoroutine(UpdateTable());
            ClearFloorCache();
        }

        /// <summary>
        /// Waits for the own-user refetch before reading tables, so the view shows the refreshed
        /// list.
        /// </summary>
        public IEnumerator UpdateTable()
        {
            yield return StartCoroutine(Global.UserService.RequestOwnUser());
            tables = Global.UserService.OwnUser.tables;
            tablesView.UpdateView(tables);
        }

        public void StaminaRecover()
        {
            // The stamina request and the user refetch run side by side; neither waits for the
            // other.
            StartCoroutine(dService.RequestStaminaRecover());
            StartCoroutine(Global.UserService.RequestOwnUser());
            ClearFloorCache();
        }

        public void StaminaOut()
        {
            StartCoroutine(dService.RequestStaminaOut());
            StartCoroutine(Global.UserService.RequestOwnUser());
            ClearFloorCache();
        }

        public void LuckyChance()
        {
            StartCoroutine(dService.RequestLuckyChance());
            ClearFloorCache();
        }

        public void UnLuckyChance()
        {
            StartCoroutine(dService.RequestUnLuckyChance());
            ClearFloorCache();
        }

    }
}
