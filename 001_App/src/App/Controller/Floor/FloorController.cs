using System.Collections;
using System.Collections.Generic;
using System;
using Sy.Util;
using UnityEngine;
namespace App.Controller.Floor
{
public class FloorController : FloorSaleController
{
/// <summary>
/// Shared by all instances. ReserveReload sets it, and TryReservedReloadWithDeleteSaleCache
/// consumes it by clearing it, dropping the sale cache and reloading the scene.
/// </summary>
private static bool reserveReload;
[SerializeField]
protected TableListManager tableListManager;
[SerializeField]
protected App.View.Common.Bind.AvatarAnimation[] myAvatarPreloadAnimations;
[SerializeField]
protected App.View.Common.Bind.AvatarAnimation[] visitorAvatarPreloadAnimations;
[SerializeField]
protected float hideTableSeWaitTime = 0.7f;
[SerializeField]
protected UnityEngine.GameObject shortStaminaAnime;
[SerializeField]
protected UnityEngine.GameObject rouletteNoticePrefab;
[SerializeField]
protected UITweener fadeTweenTexture;
[SerializeField]
protected UnityEngine.GameObject rouletteNoticeParticle;
[SerializeField]
protected UnityEngine.GameObject topPanel;
[SerializeField]
protected App.View.Feature.Recipe.RecipeQuestBoard recipeQuestBoard;
[SerializeField]
protected UnityEngine.BoxCollider[] rouletteColliders;
[SerializeField]
protected App.View.Common.Button.MenuButton m_FooterMenu;
/// <summary>
/// Replaced on each InitFloor from response.first_view.tables and also written to the user model.
/// Sale and InitFloor index it by table_id minus one.
/// </summary>
protected App.Model.Floor.Table[] tables;
/// <summary>
/// Sale steps of the current response, walked by saleIndex. Sale and SaleSettlement read
/// sales[saleIndex], so saleIndex must stay below Length when they run.
/// </summary>
protected App.Model.Floor.Sale[] sales;
/// <summary>
/// Filled in OnLoad with every downloaded asset path under "Audio/CV", with the folder prefix
/// removed. EatResult plays one entry at random when isEventAvatarComing is set and the list is not
/// empty.
/// </summary>
private List<string> additionalCVList = new List<string>();
[SerializeField]
protected PushConfirmDialogController pushConfirmDialog;
[SerializeField]
private App.Util.DirectiveTutorialManager tableAddDTManager;
[SerializeField]
private App.Util.DirectiveTutorialManager tableLevelupDTManager;
[SerializeField]
protected UnityEngine.GameObject spCustomerAppear;
/// <summary>
/// The Drop* methods fill these view lists while a sale runs, and the Move* coroutines play and
/// then empty them.
/// </summary>
protected List<App.View.Common.GainPeco> pecoList;
protected List<App.View.Common.GainChefExp> expList;
protected List<App.View.Common.GainEp> epList;
protected List<App.View.Common.GainDamage> damageList;
protected List<App.View.Common.GainEp> featureDamageList;
/// <summary>
/// Live animation objects by key. StartStaminaoutAnimation uses the ANIMATION_STAMINAOUT key so
/// that only one stamina-out animation exists at a time.
/// </summary>
protected Dictionary<string, UnityEngine.GameObject> animations;
/// <summary>
/// Set by InitializeSaleAnimation on the first tap of a round and cleared by FinishedSaleAnimation
/// and OnActiveCacheScene. While it is set, OnFinishRaidTimer only records the timeout.
/// </summary>
protected bool isSeleAnimation;
/// <summary>
/// False while a sale round cannot start. InitFloor and the end of Sale set it,
/// FinishedSaleAnimation clears it, and IsWorking returns true while it is false.
/// </summary>
protected bool canSaleAnimation;
protected bool isShortStamina;
protected bool isAppearRouletteNotice;
/// <summary>
/// Stamina still missing for the pending sale. InitFloor sets it and WatchUpdateStamina lowers it
/// on every header update.
/// </summary>
protected int staminaShortAmount;
protected UnityEngine.GameObject rouletteParticle;
protected bool isRouletteMode;
/// <summary>
/// Number of cloches tapped in the current round. InitFloor resets it to 0. A value of 1 marks the
/// first tap, which starts Commit, and Update only allows the kitchen flick at 0.
/// </summary>
protected int clocheCount;
protected UnityEngine.GameObject spCustomerObj;
private bool m_IsCachedScene;
private bool isEventAvatarComing;
private float m_ScrollStartTime;
private bool m_SceneChangeScrollStart;
private const string GW_FIRST_REWARD_LABEL_LOC_KEY = "Gourmetwriter_Reward_Label_First";
protected GWReserchView reserchViewObj;
protected UnityEngine.GameObject gwAppearAnimationObj;
protected UnityEngine.GameObject reserchAnimationObj;
protected GWCardView cardAnimationObj;
protected GWRewardDialogController gwRewardDialogObj;
[SerializeField]
protected UITexture tableBGTexture;
[SerializeField]
protected UITexture backgroundTexture;
[SerializeField]
protected RaidResultDialogController raidResultDialog;
[SerializeField]
protected ConfirmDialogController raidConfirmDialog;
[SerializeField]
protected UnityEngine.GameObject gwAppearPrefab;
[SerializeField]
protected UnityEngine.GameObject gwReserchGauge;
[SerializeField]
protected UnityEngine.GameObject gwMsgDialog;
[SerializeField]
protected UnityEngine.GameObject gwStartAnimation;
[SerializeField]
protected App.View.Common.GainDamage gwDamageView;
[SerializeField]
protected UnityEngine.GameObject gwCardAnimation;
[SerializeField]
protected UnityEngine.GameObject gwRewardDialog;
[SerializeField]
protected App.View.Kitchen.HoldingFoodsView subTable;
[SerializeField]
protected UIPlayTween subTableAnimation;
/// <summary>
/// Static, so it outlives scene instances. Setting it to null through SetSaleCache forces the next
/// InitFloor to request a new sale from the server.
/// </summary>
protected static App.Model.Floor.SaleResponse m_CachedSale;
[SerializeField]
protected UnityEngine.GameObject visitorMsgPrefab;
/// <summary>
/// A counter rather than a flag, because InitFloor runs can overlap. Each run increments it on
/// entry and decrements it on its finishing paths. A value above zero makes IsWorking true, and
/// Sale waits on it during stamina recovery.
/// </summary>
protected int isFloorInit;
private KitchenFloorFlickInput m_Flick = new KitchenFloorFlickInput();
[SerializeField]
protected FeatureTeamIconView featureTeamInfoIcon;
[SerializeField]
protected FeatureTeamIconView featureTeamPanelIcon;
private string currentBGM = "BGM_002";
[SerializeField]
protected FeatureBonusItemView featureBonusItemView;
[SerializeField]
protected App.View.Floor.Feature.FeatureRaidIconVIew featureRaidSwitchIcon;
[SerializeField]
protected App.View.Floor.Feature.FeatureRaidIconVIew featureRaidHelpIcon;
[SerializeField]
protected App.View.Floor.Feature.FeatureRaidTitleView featureRaidTitleView;
[SerializeField]
protected FeatureRaidResultDialogController featureRaidResultDialogPrefab;
[SerializeField]
protected TextDialogController textDialogPrefab;
[SerializeField]
protected AlertDialogController alertDialogPrefab;
[Range(0f, 16f)]
public float DebugTimeScale = 1f;
protected App.Service.FloorService floorService = new App.Service.FloorService();
protected App.Service.RaidService raidService = new App.Service.RaidService();
protected bool isRaid;
protected bool isRaidAppeard;
protected bool isRaidTimeover;
protected App.Model.Raid.Raid tmpRaidData;
protected string backgroundImgName = string.Empty;
protected string tableImgName = string.Empty;
private const string RESOURCE_PATH_BASE = "Images/{0}";
private const string DEFAULT_FLOOR_BG_NAME = "floor_back";
private const string DEFAULT_FLOOR_TABLE_NAME = "floor_table";
protected float settlementTime;
protected const bool IsReleaseUnuseTextures = true;
[SerializeField]
private UnityEngine.GameObject footerButtonFloor;
[SerializeField]
private App.View.Common.TargetControllerEventButton footerButtonFloorIceBox;
[SerializeField]
private App.Controller.Recipe.IceBox.PagedIceBoxDialogController iceBoxDialogPrefab;
/// <summary>
/// Becomes true after the first InitFloor completes. From then on, a change between having and not
/// having featureData reloads the whole scene.
/// </summary>
private bool isInitedFloor;
/// <summary>
/// Set when a food tap is handled and cleared in OnLoad and at the end of Sale. While it is set,
/// OnIceBoxShow opens nothing, so the icebox dialog cannot open during a sale round.
/// </summary>
private bool lockIceBoxOpen;
protected bool iceboxSetuped;
/// <summary>
/// Picks the background track, stores it in currentBGM and returns it. The branches are checked in
/// order and the first match wins: special visitor, active raid, feature with its own BGM, then the
/// default. For example, a featureData.bgmNo of 7 becomes "BGM_007" through PadLeft(3, '0').
/// </summary>
protected string GetNewestBgm()
{
if (this.visitor != null && this.visitor.is_special)
{
this.currentBGM = this.visitor.bgm;
}
else if (this.events != null && this.events.raidAppear == null && this.raidData != null)
{
this.currentBGM = "BGM_015";
}
else if (this.featureData != null && this.featureData.HasBgm() && !this.IsFeatureAndRecipe())
{
this.currentBGM = string.Format("BGM_{0}", this.featureData.bgmNo.ToString().PadLeft(3, '0'));
}
else
{
this.currentBGM = "BGM_002";
}
return this.currentBGM;
}
public override IEnumerator OnLoad(ControllerRequest request)
{
this.lockIceBoxOpen = false;
Global.SceneManager.AddEventHundler(global::App.Util.SceneManager.EventType.OnLevelUp, new Action<ControllerRequest>(this.OnChefLevelUp));
// The icebox footer button is swapped before the rest of the load. The coroutine returns at once
// when the icebox is locked or already set up.
yield return base.StartCoroutine(this.SetupIcebox());
// The feature views are reset and hidden only when they are not already on screen. This lets a
// bonus view or raid title that is still shown keep its state across a load.
if (this.featureBonusItemView.GetStatus() != FeatureBonusItemView.State.show)
{
this.featureBonusItemView.FadeReset();
this.featureTeamInfoIcon.gameObject.SetActive(false);
this.featureTeamPanelIcon.gameObject.SetActive(false);
}
if (!this.featureRaidTitleView.IsShow())
{
this.featureRaidTitleView.FadeReset();
this.featureRaidTitleView.gameObject.SetActive(false);
this.featureRaidSwitchIcon.gameObject.SetActive(false);
this.featureRaidHelpIcon.gameObject.SetActive(false);
}
this.isFloorInit = 0;
this.m_Flick.Init();
// During a scene slide-in, the background starts one full width to the side, and Update moves
// relativeOffset back to zero.
if (this.m_IsSceneSlidInStart)
{
this.m_FloorBGCenter.relativeOffset = new UnityEngine.Vector2(1f, 0f);
}
else
{
this.m_FloorBGCenter.relativeOffset = new UnityEngine.Vector2(0f, 0f);
}
this.m_SceneChangeScrollStart = false;
this.canSaleAnimation = false;
this.isShortStamina = false;
this.currentBGM = this.GetNewestBgm();
if (Debug.isDebugBuild)
{
Time.timeScale = this.DebugTimeScale;
}
// Each OnLoad appends to additionalCVList from the full asset table.
foreach (Sy.AssetDefinition assetDefinition in Sy.AssetDownloader.Instance.AssetDefinitions.Values)
{
if (assetDefinition.Path.Contains("Audio/CV"))
{
this.additionalCVList.Add(assetDefinition.Path.Replace("Audio/CV/", string.Empty));
}
}
// A fresh load only fetches the header and footer singletons. A scene reused from the cache
// instead reloads the footer it already holds and turns its menu button back on.
if (!this.m_IsCachedScene)
{
if (this.header == null)
{
this.header = global::App.View.Navi.HeaderNavi.GetInstance();
}
if (this.footer == null)
{
this.footer = App.Controller.Common.CommonFooterController.GetCommonFooterController();
}
}
else
{
yield return this.footer.Load(null, true, false);
this.footer.SetEnabledMenuButton(true);
}
this.isAppear = true;
this.pecoList = new List<global::App.View.Common.GainPeco>();
this.expList = new List<global::App.View.Common.GainChefExp>();
this.epList = new List<global::App.View.Common.GainEp>();
this.damageList = new List<global::App.View.Common.GainDamage>();
this.featureDamageList = new List<global::App.View.Common.GainEp>();
this.animations = new Dictionary<string, UnityEngine.GameObject>();
this.spCustomerObj = null;
// The handlers are added only on a fresh load. A reactivated cached scene keeps the subscriptions
// from before, so they are not added a second time.
if (!this.m_IsCachedScene)
{
this.tableListManager.onAppearRareClosh += new Action(this.OnAppearRareClosh);
this.floorVisitorView.onAppearComplete += new global::App.View.Floor.FloorVisitorView.OnAppearComplete(this.VisitorAppearAnimation);
}
// Roulette colliders start disabled, and only SetRouletteMode(true) turns them on.
this.SetRouletteCollider(false);
yield return base.StartCoroutine(base.OnLoad(request));
// Runs after the base load finishes, so it uses whatever texture names and featureData exist at
// that point.
this.SetupBackgroundTexture();
this.SetupFeatureParts();
yield break;
}
/// <summary>
/// Swaps the plain floor footer button for the icebox button, which opens OnIceBoxShow. It does
/// nothing while the icebox is locked or after a run has already succeeded, and it fetches the
/// icebox list first when none is loaded. OnChefLevelUp and OnActiveCacheScene call it again, so an
/// unlock gained later still shows the button.
/// </summary>
public IEnumerator SetupIcebox()
{
if (!Global.IceBoxService.master.IsUnlocked() || this.iceboxSetuped)
{
yield break;
}
if (Global.IceBoxService.list == null)
{
yield return base.StartCoroutine(Global.IceBoxService.RequestGetList(null));
}
if (this.footerButtonFloor != null && this.footerButtonFloorIceBox != null)
{
this.footerButtonFloor.SetActive(false);
this.footerButtonFloorIceBox.gameObject.SetActive(true);
this.footerButtonFloorIceBox.SetTargetController(this);
List<Action> clickEvents = new List<Action>
{
delegate()
{
this.OnIceBoxShow();
}
};
this.footerButtonFloorIceBox.SetClickEvent(clickEvents);
}
this.iceboxSetuped = true;
yield break;
}
/// <summary>
/// Shows or hides the feature views for the current featureData. With no feature, all six views are
/// hidden. A type other than recipe, castle or raid leaves every view as it was.
/// </summary>
public void SetupFeatureParts()
{
if (this.featureData == null)
{
this.featureTeamInfoIcon.gameObject.SetActive(false);
this.featureTeamPanelIcon.gameObject.SetActive(false);
this.featureBonusItemView.gameObject.SetActive(false);
this.featureRaidSwitchIcon.gameObject.SetActive(false);
this.featureRaidHelpIcon.gameObject.SetActive(false);
this.featureRaidTitleView.gameObject.SetActive(false);
return;
}
string type = this.featureData.type;
switch (type)
{
case "recipe":
if (this.featureBonusItemView.GetStatus() != FeatureBonusItemView.State.show)
{
this.featureBonusItemView.SetLabel(this.featureData.bonusItemLabel);
this.featureBonusItemView.SetUrl(this.featureData.ruleUrl);
this.featureBonusItemView.Show();
}
this.featureTeamInfoIcon.gameObject.SetActive(false);
this.featureTeamPanelIcon.gameObject.SetActive(false);
this.featureRaidSwitchIcon.gameObject.SetActive(false);
this.featureRaidHelpIcon.gameObject.SetActive(false);
this.featureRaidTitleView.gameObject.SetActive(false);
break;
case "castle":
if (this.featureBonusItemView.GetStatus() != FeatureBonusItemView.State.show)
{
this.featureBonusItemView.SetLabel(this.featureData.bonusItemLabel);
this.featureBonusItemView.SetUrl(this.featureData.ruleUrl);
this.featureBonusItemView.Show();
}
this.featureTeamInfoIcon.gameObject.SetActive(true);
// The team panel icon is turned on only when showPanel is set. Otherwise it keeps its earlier
// active state.
if (this.featureData.showPanel)
{
this.featureTeamPanelIcon.gameObject.SetActive(true);
this.featureTeamPanelIcon.Show();
}
this.featureRaidSwitchIcon.gameObject.SetActive(false);
this.featureRaidHelpIcon.gameObject.SetActive(false);
this.featureRaidTitleView.gameObject.SetActive(false);
break;
case "raid":
this.featureRaidTitleView.SetLabel(this.featureData.raidTitle);
this.featureRaidTitleView.SetUrl(this.GetFeatureRaidDetailWebViewPath(this.featureData.raidId));
this.featureRaidTitleView.Show();
this.featureRaidSwitchIcon.gameObject.SetActive(true);
this.featureRaidSwitchIcon.Show();
this.featureRaidHelpIcon.SetUrl(this.GetFeatureRaidDetailWebViewPath(this.featureData.raidId));
// The help icon is enabled only when the raid allows SOS. Its URL is set in either case.
if (this.featureData.raidCanSos)
{
this.featureRaidHelpIcon.gameObject.SetActive(true);
this.featureRaidHelpIcon.Show();
this.featureRaidHelpIcon.EnableButton();
}
this.featureTeamInfoIcon.gameObject.SetActive(false);
this.featureTeamPanelIcon.gameObject.SetActive(false);
this.featureBonusItemView.gameObject.SetActive(false);
break;
}
}
public TableListManager GetTableListManager()
{
return this.tableListManager;
}
/// <summary>
/// Called from OnClickFood when a sale round starts, to block the feature buttons.
/// TryResetFeaturePartsForSale reverses it at the end of Sale. The three checks are independent,
/// but IsFeatureAndJoin* matches at most one type.
/// </summary>
public void TryDisableFeaturePartsForSale()
{
if (!this.IsFeature())
{
return;
}
if (this.IsFeatureAndJoinRecipe())
{
this.featureBonusItemView.DisableButton();
}
if (this.IsFeatureAndJoinCastle())
{
this.featureTeamInfoIcon.Hide();
this.featureTeamPanelIcon.DisableButton();
this.featureBonusItemView.DisableButton();
}
if (this.IsFeatureAndJoinRaid())
{
this.featureRaidTitleView.DisableButton();
this.featureRaidSwitchIcon.Hide();
this.featureRaidHelpIcon.Hide();
}
}
public void TryResetFeaturePartsForSale()
{
if (!this.IsFeature())
{
return;
}
if (this.IsFeatureAndJoinRecipe())
{
this.featureBonusItemView.EnableButton();
}
if (this.IsFeatureAndJoinCastle())
{
this.featureTeamInfoIcon.Show();
this.featureTeamPanelIcon.EnableButton();
this.featureBonusItemView.EnableButton();
}
if (this.IsFeatureAndJoinRaid())
{
this.featureRaidTitleView.EnableButton();
this.featureRaidSwitchIcon.Show();
this.featureRaidHelpIcon.Show();
}
}
public void SetupBackgroundTexture()
{
this.SetupTexture(this.tableBGTexture, this.tableImgName);
this.SetupTexture(this.backgroundTexture, this.backgroundImgName);
}
/// <summary>
/// A null texture widget is ignored. A widget that already shows a texture goes through
/// ReplaceTexture, so the old asset is released before the new one is loaded.
/// </summary>
public void SetupTexture(UITexture tex, string name)
{
if (tex == null)
{
return;
}
if (tex.mainTexture != null)
{
this.ReplaceTexture(tex, name);
}
else
{
this.SetTexture(tex, name);
}
}
/// <summary>
/// Returns without change when the current texture's name equals the requested name. Otherwise it
/// destroys the material, unloads the old texture asset and loads the new one.
/// </summary>
protected void ReplaceTexture(UITexture tex, string name)
{
if (tex.mainTexture.name == name)
{
return;
}
if (tex.material != null)
{
global::UnityEngine.Object.Destroy(tex.material);
}
Resources.UnloadAsset(tex.mainTexture);
tex.mainTexture = null;
this.SetTexture(tex, name);
}
/// <summary>
/// Loads the texture from Resources. If the resource is missing, texObj keeps whatever it had,
/// which after ReplaceTexture is no texture.
/// </summary>
public void SetTexture(UITexture texObj, string name)
{
Texture texture = (Texture)Resources.Load(name);
if (texture == null)
{
return;
}
texObj.mainTexture = texture;
}
/// <summary>
/// Runs when the scene is reactivated from the scene cache. New service instances drop the previous
/// visit's responses, and the sale and event flags are cleared so a half-finished round is not
/// carried over.
/// </summary>
public override void OnActiveCacheScene()
{
base.OnActiveCacheScene();
this.m_IsCachedScene = true;
this.activatedFromCache = true;
this.DisableCachedObjects();
this.footer.OnActiveCacheScene();
this.HideSubTable(false);
if (this.rouletteParticle != null)
{
global::UnityEngine.Object.Destroy(this.rouletteParticle);
this.rouletteParticle = null;
}
this.floorService = new App.Service.FloorService();
this.raidService = new App.Service.RaidService();
this.isSeleAnimation = false;
this.isAppearRouletteNotice = false;
this.eventDoing = false;
this.eventRequestDoing = false;
// A raid-appear event that was never shown starts its dialog flow again now.
this.TryShowRaidAppearDialog();
base.StartCoroutine(this.SetupIcebox());
}
/// <summary>
/// Hides the raid gauge, appear, research and card animations and the reward dialog, if they exist,
/// so a reused scene does not show them at activation.
/// </summary>
protected void DisableCachedObjects()
{
UnityEngine.GameObject[] array = new UnityEngine.GameObject[]
{
(this.reserchViewObj != null) ? this.reserchViewObj.gameObject : null,
this.gwAppearAnimationObj,
this.reserchAnimationObj,
(this.cardAnimationObj != null) ? this.cardAnimationObj.gameObject : null,
(this.gwRewardDialogObj != null) ? this.gwRewardDialogObj.gameObject : null
};
for (int i = 0; i < array.Length; i++)
{
if (array[i] != null)
{
array[i].SetActive(false);
}
}
}
public override void OnDeactiveCacheScene()
{
// A pending visitor satisfaction event starts its leave animation before deactivation, and
// isAppear is set so the next init treats the visitor as new.
if (this.events.visitor_satis != null)
{
this.isAppear = true;
base.StartCoroutine(this.SatisfiyAnimation(new global::App.Model.Floor.Events.VisitorSatisfaction()));
}
base.OnDeactiveCacheScene();
// The table background material and texture are released here. SetupTexture then sees an empty
// texture next time and loads it fresh.
if (this.tableBGTexture != null)
{
global::UnityEngine.Object.Destroy(this.tableBGTexture.material);
Resources.UnloadAsset(this.tableBGTexture.mainTexture);
this.tableBGTexture.mainTexture = null;
}
this.floorVisitorView.AvatarView.ReleaseTexture();
this.floorMyView.AvatarView.ReleaseTexture();
// The stamina handler is removed only when isShortStamina shows that InitFloor added it.
if (this.isShortStamina)
{
this.header.onUpdateStamina -= new Action<int>(this.WatchUpdateStamina);
}
this.tableListManager.Clear();
if (this.reserchAnimationObj != null)
{
global::UnityEngine.Object.Destroy(this.reserchAnimationObj.gameObject);
this.reserchAnimationObj = null;
}
if (this.gwAppearAnimationObj != null)
{
global::UnityEngine.Object.Destroy(this.gwAppearAnimationObj.gameObject);
this.gwAppearAnimationObj = null;
}
// Raid data kept from the last settlement replaces raidData, so the next activation starts from
// the settled state.
if (this.tmpRaidData != null)
{
this.raidData = this.tmpRaidData;
}
}
/// <summary>
/// Runs after the base entry animation. It shows the table and icebox tutorials, then handles a
/// raid timeout, a feature raid suspension or a team suspension carried in the loaded events. Each
/// handler re-inits the floor itself.
/// </summary>
protected override IEnumerator OnAnimationCompleted()
{
yield return base.StartCoroutine(base.OnAnimationCompleted());
yield return base.StartCoroutine(this.TryTableTutorialDialog());
if (Global.IceBoxService.master.IsUnlocked())
{
yield return base.StartCoroutine(this.TryIceBoxFuncTutorial());
}
if (this.events.raidTimeover != null)
{
yield return base.StartCoroutine(this.RaidTimeover(true));
}
if (this.events.featureRaidSuspend != null)
{
yield return base.StartCoroutine(this.FeatureRaidSuspend());
}
if (this.events.featureTeamSuspend != null)
{
yield return base.StartCoroutine(this.FeatureTeamSuspend());
}
yield break;
}
/// <summary>
/// Shows the suspension message in an alert dialog when there is one, plays the visitor leave
/// animation, then clears the sale cache so InitFloor requests a new sale.
/// </summary>
public IEnumerator FeatureTeamSuspend()
{
string msg = (this.events.featureTeamSuspend == null) ? string.Empty : this.events.featureTeamSuspend.GetMessage();
if (!string.IsNullOrEmpty(msg))
{
ControllerRequest req = ControllerRequest.Create(new object[]
{
"Text",
msg,
"TextPivot",
UIWidget.Pivot.Left
});
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.alertDialogPrefab.gameObject, req, null, null, null));
}
yield return base.StartCoroutine(this.SatisfiyAnimation(new global::App.Model.Floor.Events.VisitorSatisfaction()));
this.isAppear = true;
global::App.Controller.Floor.FloorController.SetSaleCache(null);
yield return base.StartCoroutine(this.InitFloor());
yield break;
}
/// <summary>
/// Subscribed in OnLoad to tableListManager.onAppearRareClosh. The flag is set before the notice
/// starts, so IsWorking blocks taps and OnClickFood holds the sale until RouletteNotice clears it.
/// </summary>
public void OnAppearRareClosh()
{
this.isAppearRouletteNotice = true;
base.StartCoroutine(this.RouletteNotice());
}
public void ShowSubTable(bool hasAnimation = true)
{
this.subTable.gameObject.SetActive(true);
if (hasAnimation)
{
this.subTableAnimation.Play(true);
}
}
/// <summary>
/// Empties the sub-table at once. With animation, the panel plays its tween backwards and a sound
/// follows. Without animation, it is simply deactivated.
/// </summary>
public void HideSubTable(bool hasAnimation = true)
{
this.subTable.CleanUp();
if (hasAnimation)
{
base.StartCoroutine(this.HideSubTableAnimation());
}
else
{
this.subTable.gameObject.SetActive(false);
}
}
public IEnumerator HideSubTableAnimation()
{
this.subTable.gameObject.SetActive(true);
// The tween is not reset before playing, so the reverse play starts from the shown state.
this.subTableAnimation.resetOnPlay = false;
this.subTableAnimation.Play(false);
yield return new WaitForSeconds(this.hideTableSeWaitTime);
SyAudio.PlaySE("SE_012");
yield break;
}
/// <summary>
/// Starts the raid-appear flow once per event, because RaidConfirm marks the event shown.
/// isRaidAppeard is set before the coroutine starts so IsWorking blocks taps for the whole flow.
/// </summary>
public void TryShowRaidAppearDialog()
{
if (this.events.raidAppear != null && !this.events.raidAppear.IsShown)
{
this.isRaidAppeard = true;
base.StartCoroutine(this.RaidConfirm());
}
}
/// <summary>
/// Reports the timeout for the current raid when there is one, then plays the lose sequence unless
/// a network error is already changing the scene. Pass false when the caller refreshes the tables
/// itself, as StartEvent does.
/// </summary>
public IEnumerator RaidTimeover(bool initFloorFlg)
{
if (this.raidData != null)
{
yield return base.StartCoroutine(this.raidService.RequestTimeover(this.raidData.raid_id));
}
if (!Global.SceneManager.IsErrorChangeScene)
{
yield return base.StartCoroutine(this.RaidDisapperWithLose());
this.isRaidTimeover = false;
if (initFloorFlg)
{
global::App.Controller.Floor.FloorController.SetSaleCache(null);
yield return base.StartCoroutine(this.InitFloor());
}
}
yield break;
}
/// <summary>
/// A cleared suspension shows a result dialog first, and a reserved reload may end the flow there.
/// An info dialog follows when the raid was not cleared or when it awarded points. For example,
/// cleared with an award shows both dialogs, and cleared without an award shows only the result
/// dialog. The floor is then re-initialised from a new server sale.
/// </summary>
public IEnumerator FeatureRaidSuspend()
{
if (this.events.featureRaidSuspend.IsCleared())
{
ControllerRequest req = ControllerRequest.Create(new object[]
{
"Text",
this.events.featureRaidSuspend.GetClearedMessage(),
"TextPivot",
UIWidget.Pivot.Left,
"IsSuccess",
this.events.featureRaidSuspend.IsAwardEp(),
"Url",
this.events.featureRaidSuspend.url
});
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.featureRaidResultDialogPrefab.gameObject, req, null, null, null));
if (global::App.Controller.Floor.FloorController.TryReservedReloadWithDeleteSaleCache())
{
yield break;
}
}
if (!this.events.featureRaidSuspend.IsCleared() || this.events.featureRaidSuspend.IsAwardEp())
{
ControllerRequest reqText = ControllerRequest.Create(new object[]
{
"Text",
this.events.featureRaidSuspend.GetInfoMessage()
});
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.textDialogPrefab.gameObject, reqText, null, null, null));
}
yield return base.StartCoroutine(this.SatisfiyAnimation(new global::App.Model.Floor.Events.VisitorSatisfaction()));
this.isAppear = true;
global::App.Controller.Floor.FloorController.SetSaleCache(null);
yield return base.StartCoroutine(this.InitFloor());
yield break;
}
/// <summary>
/// Reads raidData.loseMsg, so raidData must be set before this runs.
/// </summary>
public IEnumerator RaidDisapperWithLose()
{
this.HideReserchGauge();
yield return new WaitForSeconds(0.7f);
yield return base.StartCoroutine(this.ShowRaidMsg(this.raidData.loseMsg));
yield return base.StartCoroutine(this.SatisfiyAnimation(new global::App.Model.Floor.Events.VisitorSatisfaction()));
this.isAppear = true;
yield break;
}
/// <summary>
/// Plays the raid appear effect with fixed sound and delays, shows the tutorial, waits until the
/// visitor has appeared, plays the card animation, then asks the player to accept in a confirm
/// dialog. The dialog callback writes confirmResult before the modal coroutine returns.
/// </summary>
public IEnumerator RaidConfirm()
{
bool confirmResult = false;
yield return new WaitForSeconds(0.5f);
if (this.gwAppearAnimationObj == null)
{
this.gwAppearAnimationObj = NGUITools.AddChild(UnityEngine.Camera.main.gameObject, this.gwAppearPrefab);
}
this.gwAppearAnimationObj.SetActive(true);
yield return new WaitForSeconds(0.7f);
SyAudio.PlaySE("SE_007");
yield return new WaitForSeconds(2.8f);
this.gwAppearAnimationObj.SetActive(false);
yield return base.StartCoroutine(this.TryGourmetwriterFuncTutorial());
// Yields each frame until the visitor view reports that it has finished appearing.
while (!this.floorVisitorView.IsAppeard())
{
yield return true;
}
yield return base.StartCoroutine(this.ShowGWCardAnimation());
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.raidConfirmDialog.gameObject, ControllerRequest.Create(new object[]
{
"RaidAppear",
this.events.raidAppear
}), UnityEngine.Camera.main.gameObject, delegate(DialogController dialog)
{
ConfirmDialogController confirmDialogController = dialog as ConfirmDialogController;
confirmResult = confirmDialogController.IsOk();
}, "Dialog2"));
this.HideGWCardAnimation();
global::App.Model.Floor.FloorRaidVisitor raid = this.events.raidAppear.visitor;
// Accepting opens the raid, plays the start animation, switches to the raid track and shows any
// first-time rewards. Declining cancels the raid and plays the lose sequence.
if (confirmResult)
{
SyAudio.PlaySE("SE_054");
// Open and cancel requests are awaited, so the error check right after sees their failure.
yield return base.StartCoroutine(this.raidService.RequestOpen(raid.raidId));
if (Global.SceneManager.IsErrorChangeScene)
{
yield break;
}
yield return base.StartCoroutine(this.ShowReserchAnimation());
this.currentBGM = "BGM_015";
SyAudio.PlayBGM(this.currentBGM);
if (this.raidService.responseOpen.firstRewards != null && this.raidService.responseOpen.firstRewards.Length > 0)
{
yield return base.StartCoroutine(this.ShowFirstRewardDialog(this.raidService.responseOpen.firstRewards));
}
}
else
{
yield return base.StartCoroutine(this.raidService.RequestCancel(raid.raidId));
if (Global.SceneManager.IsErrorChangeScene)
{
yield break;
}
yield return base.StartCoroutine(this.RaidDisapperWithLose());
}
// The event is marked shown and the floor is re-initialised before isRaidAppeard is cleared, so
// taps stay blocked until the new floor data is in place.
this.events.raidAppear.SetShown();
global::App.Controller.Floor.FloorController.SetSaleCache(null);
yield return base.StartCoroutine(this.InitFloor());
this.isRaidAppeard = false;
yield break;
}
public IEnumerator ShowFirstRewardDialog(global::App.Model.Common.Reward[] rewards)
{
ControllerRequest req = ControllerRequest.Create(new object[]
{
"Rewards",
rewards
});
string labelBase = Localization.Localize("Gourmetwriter_Reward_Label_First");
req.Set("Label", string.Format(labelBase, this.visitor.nickname));
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.gwRewardDialog, req, null, null, null));
yield break;
}
public IEnumerator ShowReserchAnimation()
{
if (this.reserchAnimationObj == null)
{
this.reserchAnimationObj = NGUITools.AddChild(UnityEngine.Camera.main.gameObject, this.gwStartAnimation);
}
this.reserchAnimationObj.SetActive(true);
yield return new WaitForSeconds(3f);
this.reserchAnimationObj.SetActive(false);
yield break;
}
public IEnumerator ShowGWCardAnimation()
{
// The card object is created under the main camera once and then reused. The coroutine waits until
// its legacy animation stops, plus 0.25 s.
if (this.cardAnimationObj == null)
{
UnityEngine.GameObject cardObj = NGUITools.AddChild(UnityEngine.Camera.main.gameObject, this.gwCardAnimation);
this.cardAnimationObj = cardObj.GetComponent<GWCardView>();
}
this.cardAnimationObj.gameObject.SetActive(true);
this.cardAnimationObj.UpdateView(this.events.raidAppear.visitor, this.events.raidAppear.clearCount);
while (this.cardAnimationObj.animation.isPlaying)
{
yield return new WaitForEndOfFrame();
}
yield return new WaitForSeconds(0.25f);
yield break;
}
/// <summary>
/// Expects ShowGWCardAnimation to have run first, because cardAnimationObj is only created there.
/// </summary>
public void HideGWCardAnimation()
{
this.cardAnimationObj.gameObject.SetActive(false);
}
public IEnumerator ShowRaidMsg(string msg)
{
// The dialog closes by itself after 2 seconds through its AutoCloseTime value.
ControllerRequest req = ControllerRequest.Create(new object[]
{
"Msg",
msg
});
req.Set("AutoCloseTime", 2f);
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.gwMsgDialog, req, UnityEngine.Camera.main.gameObject, null, null));
yield break;
}
public IEnumerator TryTableTutorialDialog()
{
yield return base.StartCoroutine(this.TryExpandFuncTutorial());
yield return base.StartCoroutine(this.TryLevelupFuncTutorial());
yield break;
}
public IEnumerator TryExpandFuncTutorial()
{
yield break;
}
public IEnumerator TryLevelupFuncTutorial()
{
yield break;
}
public IEnumerator TryRouletteFuncTutorial()
{
yield return base.StartCoroutine(global::App.Util.TutorialFuncManager.TryLoadDialogModalById(5));
yield break;
}
public IEnumerator TryGourmetwriterFuncTutorial()
{
yield return base.StartCoroutine(global::App.Util.TutorialFuncManager.TryLoadDialogModalById(14));
yield break;
}
public IEnumerator TryIceBoxFuncTutorial()
{
yield return base.StartCoroutine(global::App.Util.TutorialFuncManager.TryLoadDialogModalById(15));
yield break;
}
/// <summary>
/// Handler for floorVisitorView.onAppearComplete, added in OnLoad. The greeting, BGM and new
/// special-customer effect run only while this object is active. The feature views are refreshed in
/// either case.
/// </summary>
public void VisitorAppearAnimation()
{
if (base.gameObject.activeSelf)
{
base.StartCoroutine(this.floorMyView.Welcome());
SyAudio.PlayBGM(this.GetNewestBgm());
if (this.visitor.IsNewSpCustomer())
{
this.spCustomerObj = NGUITools.AddChild(UnityEngine.Camera.main.gameObject, this.spCustomerAppear);
}
}
this.SetupFeatureParts();
}
protected bool IsSpCustomerAppearing()
{
// True only for a new special customer whose appearance is running or whose appear object still
// exists. The Unity object-to-bool conversion is false once that object is destroyed.
return this.visitor.IsNewSpCustomer() && (this.isCustomerAppearing || this.spCustomerObj);
}
public override IEnumerator OnUnload()
{
yield return base.StartCoroutine(base.OnUnload());
if (this.isShortStamina)
{
this.header.onUpdateStamina -= new Action<int>(this.WatchUpdateStamina);
}
yield break;
}
/// <summary>
/// Forces a server sale without setting dispatcher values, then pushes only the tables. It stops
/// early when the request left no cached sale.
/// </summary>
private IEnumerator LoadTables()
{
global::App.Controller.Floor.FloorController.SetSaleCache(null);
yield return base.StartCoroutine(this.InitFloor(false));
if (global::App.Controller.Floor.FloorController.m_CachedSale == null)
{
yield break;
}
this.tableListManager.Clear();
this.dispatcher.Set("Tables", this.tables);
this.dispatcher.Notify();
yield break;
}
/// <summary>
/// Without flash, the reload runs in the background and taps are released after 0.2 s, whether or
/// not it has finished. With flash, the screen is masked, the reload is awaited and notified, and
/// the mask is lifted.
/// </summary>
public IEnumerator OnLoadTables(bool flash)
{
this.OnTapGirdGlobal(true);
if (!flash)
{
base.StartCoroutine("LoadTables");
yield return new WaitForSeconds(0.2f);
this.OnTapGirdGlobal(false);
}
else
{
this.PlayMask(0f, 1f, null);
yield return new WaitForSeconds(0.2f);
yield return base.StartCoroutine("LoadTables");
this.dispatcher.Notify();
this.PlayMask(1f, 0f, null);
this.OnTapGirdGlobal(false);
}
yield break;
}
/// <summary>
/// Header stamina increases count down the shortfall. For example, a shortfall of 5 followed by
/// updates of 3 and 2 reaches 0. The handler then clears the cache, re-inits the floor and
/// unsubscribes itself.
/// </summary>
public void WatchUpdateStamina(int updateStamina)
{
this.staminaShortAmount -= updateStamina;
if (this.staminaShortAmount <= 0)
{
this.isShortStamina = false;
global::App.Controller.Floor.FloorController.SetSaleCache(null);
base.StartCoroutine(this.InitFloor());
this.header.onUpdateStamina -= new Action<int>(this.WatchUpdateStamina);
}
}
protected override IEnumerator InitFloor()
{
yield return base.StartCoroutine(this.InitFloor(true));
yield break;
}
/// <summary>
/// Loads and applies one sale response. viewUpdate false skips the dispatcher values but still runs
/// NotifyAsync. The run counts in isFloorInit until its end.
/// </summary>
protected IEnumerator InitFloor(bool viewUpdate)
{
this.isFloorInit++;
this.clocheCount = 0;
this.SetRouletteMode(false);
global::App.Model.Floor.SaleResponse response = global::App.Controller.Floor.FloorController.m_CachedSale;
bool isRequestSale = false;
// The server is asked again when nothing is cached, or when the cached response was a stamina
// shortage that current stamina now covers. For example, consume_stamina 10 with stamina 12
// triggers a new request.
if (response == null)
{
yield return base.StartCoroutine(this.floorService.RequestSale());
isRequestSale = true;
response = this.floorService.SaleResponse;
global::App.Controller.Floor.FloorController.m_CachedSale = this.floorService.SaleResponse;
}
else if (response != null && response.events.no_stamina != null && response.events.no_stamina.consume_stamina <= Global.UserService.OwnUser.stamina)
{
yield return base.StartCoroutine(this.floorService.RequestSale());
isRequestSale = true;
response = this.floorService.SaleResponse;
global::App.Controller.Floor.FloorController.m_CachedSale = this.floorService.SaleResponse;
}
// Stops when this object was deactivated during the request.
if (!base.gameObject.activeSelf)
{
yield break;
}
// A failed request leaves the response null. The counter is undone and nothing is applied.
if (response == null)
{
this.isFloorInit--;
isRequestSale = false;
yield break;
}
// Each table of a new response is stamped with the same realtime value as its state-check start.
if (isRequestSale)
{
float t = Time.realtimeSinceStartup;
foreach (global::App.Model.Floor.Table table in global::App.Controller.Floor.FloorController.m_CachedSale.first_view.tables)
{
table.SetCurrentStateCheckTime(t);
}
response = global::App.Controller.Floor.FloorController.m_CachedSale;
}
// When the visitor changed while no appearance is running, the old visitor first plays the leave
// animation, and isAppear is set so the new one appears.
if (!this.isAppear && this.visitor != null && this.visitor.chara_id != response.first_view.visitor.chara_id)
{
yield return base.StartCoroutine(this.SatisfiyAnimation(new global::App.Model.Floor.Events.VisitorSatisfaction()));
this.isAppear = true;
}
this.tables = response.first_view.tables;
Global.UserService.OwnUser.tables = this.tables;
this.sales = response.sales;
this.saleIndex = 0;
this.visitor = response.first_view.visitor;
this.events = response.events;
this.raidData = response.first_view.raid;
// Remembers whether a feature was active before this response, for the reload check at the end.
bool isFeature = this.featureData != null;
this.featureData = response.first_view.feature;
if (this.events.raidResult != null)
{
this.events.raidResult.setClearDate(DateTime.Now);
}
// The research gauge shows only for an OPEN raid with time left, placed 185 units below the
// header's origin. Any other state hides it.
if (this.raidData != null && this.raidData.getStatus() == global::App.Model.Raid.RaidStatus.OPEN && this.raidData.remainTime > 0)
{
this.isRaid = true;
this.ShowReserchGauge(this.raidData.getProgress(), this.raidData.remainTime, this.header.gameObject, new UnityEngine.Vector2(0f, -185f));
}
else
{
this.isRaid = false;
this.HideReserchGauge();
}
// When a visitor appearance is due, the run waits for the visitor avatar's dress-up callback. The
// handler is nulled first so earlier subscriptions do not stay attached.
bool dressupDone = true;
if (this.isAppear)
{
dressupDone = false;
this.floorVisitorView.AvatarView._onDressUpDone = null;
this.floorVisitorView.AvatarView._onDressUpDone += delegate(global::App.View.Common.Bind.AvatarViewBase avatarView)
{
dressupDone = true;
};
}
if (this.events.no_stamina != null)
{
if (!this.isShortStamina)
{
// Shortfall is the sale cost minus current stamina. For example, 10 minus 4 leaves 6 for
// WatchUpdateStamina to count down. The handler is added only once while the shortage lasts.
this.staminaShortAmount = this.events.no_stamina.consume_stamina - Global.UserService.OwnUser.Stamina;
this.isShortStamina = true;
this.header.onUpdateStamina += new Action<int>(this.WatchUpdateStamina);
}
}
else
{
this.isShortStamina = false;
this.ShowConsumeStamina();
}
// Copies the gold and damage flags of the first sale onto the floor tables before they are shown.
if (this.sales.Length > this.saleIndex)
{
global::App.Model.Floor.Sale currentSale = this.sales[this.saleIndex];
for (int i = 0; i < currentSale.tables.Length; i++)
{
// table_id is one-based. For example, table_id 3 writes tables[2], and ids of 0 or less are
// clamped to index 0.
int num = currentSale.tables[i].table_id - 1;
num = ((num < 0) ? 0 : num);
this.tables[num].is_gold = currentSale.tables[i].is_gold;
this.tables[num].damage = currentSale.tables[i].damage;
}
}
if (viewUpdate)
{
this.Dispatcher.Set("Tables", this.tables);
this.Dispatcher.Set("VisitorAvatar", this.visitor.avatar);
this.Dispatcher.Set("FeatureQuests", response.first_view.feature_quests);
}
yield return base.StartCoroutine(this.dispatcher.NotifyAsync());
// During a slide-in the tables are hidden, and Update shows them again when the slide ends.
if (this.m_IsSceneSlidInStart)
{
this.tableListManager.HideAllTable();
yield return true;
}
// Yields each frame until the dress-up callback sets dressupDone, which is immediate when no
// appearance was due.
while (!dressupDone)
{
yield return true;
}
this.NewAppear(null);
this.TryShowRaidAppearDialog();
this.floorMyView.AvatarView.Unlock();
this.floorMyView.AvatarView.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.STAND);
this.saleDoing = false;
this.canSaleAnimation = true;
this.SetBgImageBySale(response);
MyAvatarCacheObj.CachePlayerAvater(this.floorMyView.AvatarView.GetUseTexture());
this.isFloorInit--;
// A feature that started or ended between two completed inits reloads the whole scene. For
// example, no featureData before and featureData now triggers ReloadFloor.
if (this.isInitedFloor && ((!isFeature && this.featureData != null) || (isFeature && this.featureData == null)))
{
this.ReloadFloor();
}
this.isInitedFloor = true;
yield break;
}
public void ReloadFloor()
{
Global.SceneManager.ReloadScene();
}
/// <summary>
/// Picks the background and table image paths under "Images/". The feature's own images are used
/// when the response has a feature, and the default names otherwise.
/// </summary>
protected void SetBgImageBySale(global::App.Model.Floor.SaleResponse response)
{
if (response.first_view != null && response.first_view.feature != null)
{
this.backgroundImgName = string.Format("Images/{0}", response.first_view.feature.backgroundName);
this.tableImgName = string.Format("Images/{0}", response.first_view.feature.tableName);
return;
}
this.backgroundImgName = string.Format("Images/{0}", "floor_back");
this.tableImgName = string.Format("Images/{0}", "floor_table");
}
/// <summary>
/// Plays one sale step and advances saleIndex. saleDoing keeps overlapping calls from running, and
/// it is cleared only at the normal end or through InitFloor.
/// </summary>
public IEnumerator Sale()
{
if (this.saleDoing)
{
yield break;
}
this.saleDoing = true;
if (this.sales.Length > this.saleIndex)
{
global::App.Model.Floor.Sale currentSale = this.sales[this.saleIndex];
for (int i = 0; i < currentSale.tables.Length; i++)
{
// Tables are matched to the sale entries by one-based table_id, with the same clamping as in
// InitFloor.
int num = currentSale.tables[i].table_id - 1;
num = ((num < 0) ? 0 : num);
this.tables[num].Replace(currentSale.tables[i]);
}
this.tableListManager.SetEatAnimation(true);
yield return base.StartCoroutine(this.SaleAnimation(currentSale));
}
if (!base.gameObject.activeSelf)
{
yield break;
}
// After the last step, events run and the floor is re-initialised. Otherwise the next step's table
// data is copied in and the tables are repopped.
this.saleIndex++;
if (this.saleIndex >= this.sales.Length)
{
yield return base.StartCoroutine(this.StartEvent());
if (!base.gameObject.activeSelf)
{
yield break;
}
// If stamina now covers a pending shortage, the InitFloor started by WatchUpdateStamina is awaited
// through isFloorInit instead of starting a second one.
bool isStaminaShortRecovery = false;
if (this.events.no_stamina != null && Global.UserService.OwnUser.Stamina >= this.events.no_stamina.consume_stamina)
{
isStaminaShortRecovery = true;
}
if (isStaminaShortRecovery)
{
while (this.isFloorInit > 0)
{
yield return 0;
}
}
else
{
yield return base.StartCoroutine(this.InitFloor());
if (global::App.Controller.Floor.FloorController.m_CachedSale == null)
{
yield break;
}
}
}
else
{
// Here the next sale's tables are copied by position, not by table_id.
global::App.Model.Floor.Sale nextSale = this.sales[this.saleIndex];
for (int i = 0; i < nextSale.tables.Length; i++)
{
this.tables[i].Replace(nextSale.tables[i]);
}
this.ResetTables();
}
this.footer.SetEnabledMenuButton(true);
this.tableListManager.SetEatAnimation(false);
this.TryResetFeaturePartsForSale();
this.saleDoing = false;
this.canSaleAnimation = true;
// The research gauge is hidden once the raid is no longer OPEN.
if (this.raidData != null)
{
global::App.Model.Raid.RaidStatus raidStatus = this.raidData.getStatus();
if (raidStatus != global::App.Model.Raid.RaidStatus.OPEN)
{
this.HideReserchGauge();
}
}
// Raid data from the last settlement replaces raidData, and it may be null.
this.raidData = this.tmpRaidData;
this.settlementTime = 0f;
this.lockIceBoxOpen = false;
this.OnTapGirdGlobal(false);
yield break;
}
private void ShowConsumeStamina()
{
}
/// <summary>
/// Runs the eating and result stages in order. It stops when the object is deactivated in between,
/// and only a full run resets the sale flags through FinishedSaleAnimation.
/// </summary>
private IEnumerator SaleAnimation(global::App.Model.Floor.Sale sale)
{
yield return base.StartCoroutine("EatVisitor");
if (!base.gameObject.activeSelf)
{
yield break;
}
yield return base.StartCoroutine("EatResult");
if (!base.gameObject.activeSelf)
{
yield break;
}
this.FinishedSaleAnimation();
yield break;
}
/// <summary>
/// Hides the feature raid views before the visitor leave animation when the player is in a feature
/// raid.
/// </summary>
protected override IEnumerator PreSatisfiyAnimation()
{
if (this.IsFeatureAndJoinRaid())
{
this.featureRaidTitleView.Hide();
this.featureRaidTitleView.FadeReset();
this.featureRaidSwitchIcon.Hide();
this.featureRaidHelpIcon.Hide();
}
yield break;
}
protected override IEnumerator RaidResultAnimation(global::App.Model.Floor.Events.RaidResult result)
{
// Restores the current background track before showing the raid result dialog.
this.currentBGM = this.GetNewestBgm();
SyAudio.PlayBGM(this.currentBGM);
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.raidResultDialog.gameObject, ControllerRequest.Create(new object[]
{
"RaidResult",
result
}), UnityEngine.Camera.main.gameObject, null, "Dialog1"));
yield break;
}
private void StatusAnimation(global::App.View.Floor.EffectStatusView view)
{
view.UpdateWidget();
view.StartAnimation();
}
/// <summary>
/// Runs the base event processing with the roulette particles stopped and, when the visitor is
/// leaving, the research gauge hidden.
/// </summary>
protected override IEnumerator StartEvent()
{
if (!base.gameObject.activeSelf)
{
yield break;
}
this.eventDoing = true;
if (this.rouletteParticle != null)
{
this.rouletteParticle.particleSystem.Stop();
}
if (this.events.visitor_satis != null && this.gwReserchGauge != null && this.gwReserchGauge.gameObject.activeSelf)
{
this.HideReserchGauge();
}
yield return base.StartCoroutine(base.StartEvent());
// A raid timer that ran out during the sale with no raid result is handled here. The cache is
// cleared first and the tables are left to the reset below.
if (this.isRaidTimeover && this.events.raidResult == null)
{
global::App.Controller.Floor.FloorController.SetSaleCache(null);
if (Global.SceneManager.IsErrorChangeScene)
{
yield break;
}
yield return base.StartCoroutine(this.RaidTimeover(false));
}
if (!base.gameObject.activeSelf)
{
yield break;
}
this.eventDoing = false;
yield return base.StartCoroutine(this.TryTableSoldout());
if (!base.gameObject.activeSelf)
{
yield break;
}
// Tables are repopped only when there is no stamina shortage. A shortage leaves them for
// WatchUpdateStamina's re-init.
if (this.events.no_stamina == null)
{
this.ResetTables();
}
yield return base.StartCoroutine(this.TryTableTutorialDialog());
yield break;
}
/// <summary>
/// Settles the sale at saleIndex on the server and caches the response for the next InitFloor. The
/// user's exp, money and stamina are then updated locally. Exp grows by the stamina spent, and
/// stamina is clamped at 0: for example, cost 10 with 7 left gives 0.
/// </summary>
protected override IEnumerator SaleSettlement()
{
// Feature dialogs are marked to request again and the recipe ranking cache is dropped, since the
// settlement can change them.
global::App.Controller.Feature.FeatureDialog.ForceRequest();
global::App.Controller.Feature.FeatureRecipeDialog.ClearRankingCache();
yield return base.StartCoroutine(this.floorService.RequestSaleSettlement(this.saleIndex));
this.settlementTime = Time.time;
if (this.floorService.SettlmentSaleResponse != null)
{
float t = Time.realtimeSinceStartup;
foreach (global::App.Model.Floor.Table table in this.floorService.SettlmentSaleResponse.first_view.tables)
{
table.SetCurrentStateCheckTime(t);
}
if (this.floorService.SettlmentSaleResponse.first_view != null && this.floorService.SettlmentSaleResponse.first_view.feature != null)
{
this.featureData = this.floorService.SettlmentSaleResponse.first_view.feature;
if (this.featureData.HasBonusItemInfo())
{
this.featureBonusItemView.SetLabel(this.featureData.bonusItemLabel);
this.featureBonusItemView.SetUrl(this.featureData.ruleUrl);
}
}
}
// The cache is set even when settlement failed. A null response clears it and stops before any
// local update.
global::App.Controller.Floor.FloorController.SetSaleCache(this.floorService.SettlmentSaleResponse);
if (this.floorService.SettlmentSaleResponse == null)
{
yield break;
}
this.header.TryLevelupAppoint(this.sales[this.saleIndex].consume_stamina);
global::App.Model.User user = Global.UserService.OwnUser;
user.exp += this.sales[this.saleIndex].consume_stamina;
Global.UserService.OwnUser.peco += this.sales[this.saleIndex].profit;
int stamina = Global.UserService.OwnUser.Stamina - this.sales[this.saleIndex].consume_stamina;
if (stamina < 0)
{
stamina = 0;
}
Global.UserService.OwnUser.Stamina = stamina;
if (this.events.roulette != null)
{
if (this.events.roulette.reward.bonusType == global::App.Model.Floor.Events.RouletteBonusType.Exp)
{
user = Global.UserService.OwnUser;
user.exp += this.events.roulette.reward.reward_num;
}
else if (this.events.roulette.reward.bonusType == global::App.Model.Floor.Events.RouletteBonusType.Peco)
{
user = Global.UserService.OwnUser;
user.peco += this.events.roulette.reward.reward_num;
}
else if (this.events.roulette.reward.bonusType == global::App.Model.Floor.Events.RouletteBonusType.StaminaRecover)
{
// A roulette stamina reward is capped at max_stamina. For example, 95 plus 20 with a maximum of
// 100 gives 100.
stamina = Global.UserService.OwnUser.Stamina + this.events.roulette.reward.reward_num;
if (stamina > Global.UserService.OwnUser.max_stamina)
{
stamina = Global.UserService.OwnUser.max_stamina;
}
Global.UserService.OwnUser.Stamina = stamina;
}
else if (this.events.roulette.reward.bonusType == global::App.Model.Floor.Events.RouletteBonusType.Diamond)
{
user = Global.UserService.OwnUser;
user.diamond += this.events.roulette.reward.reward_num;
}
}
Global.UserService.OwnUser.TryLevelup();
// Raid data is kept aside in tmpRaidData. Sale and OnDeactiveCacheScene copy it into raidData
// later.
if (this.floorService.SettlmentSaleResponse.first_view.raid != null)
{
this.tmpRaidData = this.floorService.SettlmentSaleResponse.first_view.raid;
}
else
{
this.tmpRaidData = null;
}
yield break;
}
private void UpdateHeader()
{
}
private void UpdateTable()
{
base.StartCoroutine(this.InitFloor());
}
/// <summary>
/// Debug-only buttons, shown when Global.CanDisplayDebugObject is set.
/// </summary>
private void OnGUI()
{
if (!Global.CanDisplayDebugObject)
{
return;
}
if (GUI.Button(new Rect(20f, 30f, 75f, 40f), "Init"))
{
this.featureTeamPanelIcon.Show();
}
if (GUI.Button(new Rect(130f, 30f, 110f, 40f), "Timescale\n*" + Time.timeScale))
{
// Each press adds 1 to the time scale, up to 100.
float num = Time.timeScale + 1f;
Time.timeScale = num;
float num2 = num;
Time.timeScale = ((num2 > 100f) ? 100f : num2);
}
if (GUI.Button(new Rect(240f, 30f, 75f, 40f), "Speed\nReset"))
{
Time.timeScale = 1f;
}
if (GUI.Button(new Rect(320f, 30f, 75f, 40f), "Roulette"))
{
base.StartCoroutine("DebugRoulette");
}
if (GUI.Button(new Rect(395f, 30f, 75f, 40f), "Roulette\nNotice"))
{
base.StartCoroutine(this.RouletteNotice());
}
this.ShowGUIDebugButton();
}
private void AvatarAnimationPreload()
{
foreach (global::App.View.Common.Bind.AvatarAnimation anime in this.myAvatarPreloadAnimations)
{
this.floorMyView.AvatarView.PreloadAnimation(anime);
}
foreach (global::App.View.Common.Bind.AvatarAnimation anime2 in this.visitorAvatarPreloadAnimations)
{
this.floorVisitorView.AvatarView.PreloadAnimation(anime2);
}
}
private IEnumerator AvatarAnimationPreloadSequence()
{
global::App.View.Common.Bind.AvatarAnimation[] myAnimations = this.myAvatarPreloadAnimations;
foreach (global::App.View.Common.Bind.AvatarAnimation anime in myAnimations)
{
this.floorMyView.AvatarView.PlayAnimation(anime);
}
global::App.View.Common.Bind.AvatarAnimation[] visiotrAnimations = this.visitorAvatarPreloadAnimations;
foreach (global::App.View.Common.Bind.AvatarAnimation anime2 in visiotrAnimations)
{
this.floorVisitorView.AvatarView.PlayAnimation(anime2);
}
yield return 0;
yield break;
}
/// <summary>
/// Shows the roulette tutorial first if it is unread, then the notice effect, and enters roulette
/// mode. After 2.5 s it clears isAppearRouletteNotice, which lets a waiting OnClickFood start the
/// sale.
/// </summary>
public virtual IEnumerator RouletteNotice()
{
if (global::App.Util.TutorialFuncManager.IsUnread(5))
{
yield return new WaitForSeconds(1.2f);
yield return base.StartCoroutine(this.TryRouletteFuncTutorial());
}
UnityEngine.GameObject appearAnime = NGUITools.AddChild(UnityEngine.Camera.main.gameObject, this.rouletteNoticePrefab);
appearAnime.SetActive(true);
this.SetRouletteMode(true);
yield return new WaitForSeconds(2.5f);
this.isAppearRouletteNotice = false;
yield break;
}
/// <summary>
/// Turning on sets the roulette flags, fades the BGM down before the notice jingle, enables the
/// colliders and creates one particle effect. Turning off clears isRouletteMode and restores
/// currentBGM only when the last played BGM differs from it. The fade tween runs in both
/// directions.
/// </summary>
protected void SetRouletteMode(bool enable)
{
if (this.fadeTweenTexture != null)
{
this.fadeTweenTexture.Play(enable);
}
if (enable)
{
this.isAppearRouletteNotice = true;
this.isRouletteMode = true;
SyAudio.FadeBgmVolume(0.3f, 2f, delegate
{
base.StartCoroutine(this.PlayRouletteNoticeBGM());
});
}
else if (SyAudio.LastBgm != this.currentBGM)
{
this.isRouletteMode = false;
SyAudio.FadeBgmVolume(0.3f, 0f, delegate
{
SyAudio.PlayBGM(this.currentBGM);
});
}
this.SetRouletteCollider(enable);
if (enable)
{
if (this.rouletteParticle != null)
{
global::UnityEngine.Object.Destroy(this.rouletteParticle);
this.rouletteParticle = null;
}
// Any earlier particle object is destroyed first, so only one exists under topPanel.
this.rouletteParticle = NGUITools.AddChild(this.topPanel.gameObject, this.rouletteNoticeParticle);
}
}
protected void SetRouletteCollider(bool enable)
{
if (this.rouletteColliders != null)
{
foreach (BoxCollider boxCollider in this.rouletteColliders)
{
boxCollider.enabled = enable;
}
}
}
/// <summary>
/// Fades the music out, plays the voice and a timed set of effects, then starts the notice track
/// about 2.45 s later.
/// </summary>
public IEnumerator PlayRouletteNoticeBGM()
{
SyAudio.FadeBgmVolume(0.3f, 0f);
SyAudio.PlayCV("VC_005");
SyAudio.PlaySE("SE_028");
yield return new WaitForSeconds(1.8f);
SyAudio.PlaySE("SE_029");
yield return new WaitForSeconds(0.25f);
SyAudio.PlaySE("SE_029");
yield return new WaitForSeconds(0.4f);
SyAudio.PlayBGM("BGM_004");
yield break;
}
/// <summary>
/// Handles a tap on a covered food table. Taps are ignored while taps are globally blocked or while
/// IsWorking is true. Pending suspension events take over the tap, and a stamina shortage skips the
/// cloche flow for the stamina-out path.
/// </summary>
public IEnumerator OnClickFood(UnityEngine.GameObject sender)
{
if (!this.tapGirdGlobal)
{
yield break;
}
// Set before the IsWorking check, so even a rejected tap locks the icebox until Sale finishes.
this.lockIceBoxOpen = true;
if (this.IsWorking())
{
yield break;
}
if (this.events.featureRaidSuspend != null)
{
yield return base.StartCoroutine(this.FeatureRaidSuspend());
yield break;
}
if (this.events.featureTeamSuspend != null)
{
yield return base.StartCoroutine(this.FeatureTeamSuspend());
yield break;
}
if (!this.isShortStamina)
{
// A raid timeout is handled only before the first cloche of a round is closed.
if (this.isRaidTimeover && this.clocheCount == 0)
{
yield return base.StartCoroutine(this.RaidTimeover(true));
this.isRaidTimeover = false;
yield break;
}
if (!this.isSeleAnimation)
{
this.InitializeSaleAnimation();
}
this.TryDisableFeaturePartsForSale();
// Captures this tap's order in the round. Only the first tap, with count 1, starts Commit and
// opens the sub-table.
int nowClocheCount = ++this.clocheCount;
global::App.View.Floor.TableAnimation tableAnime = sender.GetComponent<global::App.View.Floor.TableAnimation>();
// The tapped table's collider is disabled so it cannot be tapped twice.
tableAnime.collider.enabled = false;
string cvName = global::App.Util.ListHelper.GetOnItem<string>(new string[]
{
"VC_016",
"VC_017"
});
SyAudio.PlayCV(cvName);
// A gold table triggers the rare-cloche notice, which goes through OnAppearRareClosh.
if (tableAnime.GetTable().is_gold)
{
this.tableListManager.OnAppearRareClosh();
}
tableAnime.SetConsumeFood();
tableAnime.ChangeNumber();
if (nowClocheCount == 1)
{
base.StartCoroutine(this.Commit());
this.ShowSubTable(true);
}
yield return new WaitForSeconds(0.3f);
tableAnime.CloseCloche(nowClocheCount, this.isRouletteMode);
yield return base.StartCoroutine(tableAnime.MoveFood(this.subTable.gameObject));
// Stops if the scene was deactivated or the sale cache was cleared while the food was moving.
if (!base.gameObject.activeSelf || global::App.Controller.Floor.FloorController.m_CachedSale == null)
{
yield break;
}
// Sale starts once the manager reports every cloche closed, and waits until any roulette notice is
// finished.
if (this.tableListManager.AllCloshClosed())
{
while (this.isAppearRouletteNotice)
{
yield return new WaitForFixedUpdate();
}
this.footer.SetEnabledMenuButton(false);
base.StartCoroutine(this.Sale());
}
}
else
{
if (!base.gameObject.activeSelf)
{
yield break;
}
// The push-permission dialog is shown first when PushConfirmManager requires it. The stamina-out
// animation then plays on the tapped table and Sale runs.
if (global::App.Util.PushConfirmManager.IsNeedShowAppPushConfirmDialog(global::App.Util.PushConfirmManager.type.Stamina))
{
ControllerRequest request = ControllerRequest.Create(new object[]
{
"Type",
global::App.Util.PushConfirmManager.type.Stamina
});
yield return base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.pushConfirmDialog.gameObject, request, null, null, null));
}
this.StartStaminaoutAnimation(sender);
base.StartCoroutine(this.Sale());
}
yield break;
}
/// <summary>
/// True while the floor is loading or animating and taps must wait. That covers sale not ready,
/// roulette notice, special customer appearance, a running InitFloor, a raid-appear flow, or a
/// raid-appear event still loaded.
/// </summary>
public bool IsWorking()
{
return !this.canSaleAnimation || this.isAppearRouletteNotice || this.IsSpCustomerAppearing() || this.isFloorInit > 0 || this.isRaidAppeard || this.events.raidAppear != null;
}
/// <summary>
/// Creates the gauge under parent once and moves it by offset. The first show initialises it, and
/// later shows update progress and timer.
/// </summary>
public void ShowReserchGauge(float progress, int remainTime, UnityEngine.GameObject parent, UnityEngine.Vector2 offset)
{
if (this.reserchViewObj == null)
{
UnityEngine.GameObject gameObject = NGUITools.AddChild(parent, this.gwReserchGauge);
gameObject.SetActive(true);
this.reserchViewObj = gameObject.GetComponentInChildren<GWReserchView>();
UnityEngine.Vector3 localPosition = this.reserchViewObj.transform.localPosition;
localPosition.x += offset.x;
localPosition.y += offset.y;
this.reserchViewObj.transform.localPosition = localPosition;
}
else
{
this.reserchViewObj.gameObject.SetActive(true);
}
if (!this.reserchViewObj.IsInit)
{
this.reserchViewObj.Init(progress, remainTime);
return;
}
this.UpdateGWGauge(progress, false);
this.UpdateGWTimer(remainTime);
}
public void HideReserchGauge()
{
if (this.reserchViewObj != null)
{
this.reserchViewObj.Reset();
this.reserchViewObj.gameObject.SetActive(false);
}
}
public void UpdateGWGauge(float progress, bool isAnimate)
{
if (this.reserchViewObj == null || !this.reserchViewObj.gameObject.activeSelf)
{
return;
}
this.reserchViewObj.UpdateGauge(progress, isAnimate);
}
/// <summary>
/// Adds damage to the raid model and animates the gauge to the new progress. Nothing happens while
/// the gauge is missing or hidden.
/// </summary>
public void addGWGauge(int damage)
{
if (this.reserchViewObj == null || !this.reserchViewObj.gameObject.activeSelf)
{
return;
}
this.raidData.AddDamage(damage);
this.reserchViewObj.UpdateGauge(this.raidData.getProgressWithAddDamage(), true);
}
public void UpdateGWTimer(int remainTime)
{
if (this.reserchViewObj == null || !this.reserchViewObj.gameObject.activeSelf)
{
return;
}
this.reserchViewObj.UpdateTimer(remainTime);
}
public void StartStaminaoutAnimation(UnityEngine.GameObject parent)
{
// Returns early while a stamina-out animation is still alive. The entry is removed once its object
// is destroyed.
if (this.animations.ContainsKey(ANIMATION_STAMINAOUT))
{
return;
}
UnityEngine.GameObject gameObject = NGUITools.AddChild(parent, this.shortStaminaAnime);
this.animations.Add(ANIMATION_STAMINAOUT, gameObject);
base.StartCoroutine(this.WatchEnableAnimation(gameObject, delegate(UnityEngine.GameObject obj)
{
this.animations.Remove(ANIMATION_STAMINAOUT);
}));
}
public IEnumerator WatchEnableAnimation(UnityEngine.GameObject obj, Action<UnityEngine.GameObject> onDisable)
{
// Polls each frame until the Unity object is destroyed, then calls onDisable with that destroyed
// reference.
while (obj != null)
{
yield return 0;
}
if (onDisable != null)
{
onDisable(obj);
}
yield break;
}
/// <summary>
/// Readies and opens all cloches, plays a random voice line, then a single effect, or in roulette
/// mode eight effects. Each stage stops if this object is deactivated.
/// </summary>
public virtual IEnumerator OpenCloche()
{
yield return base.StartCoroutine(this.tableListManager.StandbyClocheAll());
yield return new WaitForSeconds(0.5f);
if (!base.gameObject.activeSelf)
{
yield break;
}
yield return base.StartCoroutine(this.tableListManager.OpenClocheAll());
if (!base.gameObject.activeSelf)
{
yield break;
}
string cvName = global::App.Util.ListHelper.GetOnItem<string>(new string[]
{
"VC_008",
"VC_018",
"VC_021"
});
SyAudio.PlayCV(cvName);
if (!this.isRouletteMode)
{
SyAudio.PlaySE("SE_014");
}
else
{
string seFormat = "SE_{0}";
int seBaseId = 30;
// Names are built from base 30. For example, i = 0 gives "SE_030" and i = 7 gives "SE_037", each
// 0.0625 s apart.
for (int i = 0; i < 8; i++)
{
string seName = string.Format(seFormat, (seBaseId + i).ToString("000"));
SyAudio.PlaySE(seName);
yield return new WaitForSeconds(0.0625f);
}
}
global::App.View.Common.Bind.AvatarViewBase avatar = this.floorMyView.AvatarView;
avatar.setPlayCount(1);
avatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.DOUZO);
yield break;
}
public IEnumerator EatVisitor()
{
global::App.View.Common.Bind.AvatarViewBase visitorAvatar = this.floorVisitorView.AvatarView;
// The visitor stands idle for 0.7 s, then plays the eating animation when tableListManager fires
// its callback.
visitorAvatar.setPlayCount(0);
visitorAvatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.STAND);
yield return new WaitForSeconds(0.7f);
if (!base.gameObject.activeSelf)
{
yield break;
}
this.subTable.Fadeout();
yield return base.StartCoroutine(this.tableListManager.EatToVisitor(delegate
{
visitorAvatar.setPlayCount(1);
visitorAvatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.TABERU_FLOOR);
}));
// The header shows the stamina cost of the current sale as it is spent.
this.header.DecreaseStamina(this.sales[this.saleIndex].consume_stamina);
bool eatFinish = false;
// A new completion handler is added on each call. The coroutine yields until onEatFinish raises
// it.
this.tableListManager.onEatFinish += delegate()
{
eatFinish = true;
};
while (!eatFinish)
{
yield return false;
}
this.subTable.CleanUp();
this.tableListManager.HideAllCloche();
this.HideSubTable(true);
yield return new WaitForSeconds(0.2f);
yield return 0;
yield break;
}
public IEnumerator EatResult()
{
bool animationEnd = false;
if (this.floorService.SettlementResponse != null)
{
this.rmsClient.PushNewNotify(this.floorService.SettlementResponse);
}
global::App.View.Common.Bind.AvatarViewBase visitorAvatar = this.floorVisitorView.AvatarView;
this.ShowVisitorMsgDialog();
visitorAvatar.setPlayCount(1);
// When the reaction animation finishes, the visitor returns to standing, and animationEnd lets the
// coroutine end.
visitorAvatar.setAnimationCallback(delegate(SsSprite sprite)
{
visitorAvatar.setPlayCount(0);
visitorAvatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.STAND);
animationEnd = true;
});
if (this.sales[this.saleIndex].visitor.gender == "female")
{
visitorAvatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.DELICIOUS);
}
else
{
visitorAvatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.DELICIOUS_MALE);
}
// Invoke calls Avatar by name after 1 s, so renaming that method breaks the chef's reaction.
base.Invoke("Avatar", 1f);
// The music is lowered for the length of the extra voice line.
if (this.isEventAvatarComing && this.additionalCVList.Count > 0)
{
SyAudio.PlayCV(this.additionalCVList[UnityEngine.Random.Range(0, this.additionalCVList.Count)]);
SyAudio.FadeInOutBgmVolume(0.1f, SyAudio.CurrentCVLength, 60f, 100f);
}
if (!base.gameObject.activeSelf)
{
yield break;
}
base.StartCoroutine(this.MoveDropItems());
if (!base.gameObject.activeSelf)
{
yield break;
}
// In roulette mode during a raid, it waits 0.4 s per table, capped at 2 s. For example, 3 tables
// wait 1.2 s and 6 tables wait 2 s.
if (this.isRouletteMode && this.isRaid)
{
float waitTime = Mathf.Clamp((float)this.tables.Length * 0.4f, 0f, 2f);
yield return new WaitForSeconds(waitTime);
}
while (!animationEnd)
{
yield return new WaitForFixedUpdate();
}
yield break;
}
/// <summary>
/// The chef's reaction, started by EatResult through Invoke. It plays once and then returns to
/// standing.
/// </summary>
public void Avatar()
{
global::App.View.Common.Bind.AvatarViewBase avatar = this.floorMyView.AvatarView;
avatar.setPlayCount(1);
SyAudio.PlayCV("VC_023");
avatar.setAnimationCallback(delegate(SsSprite sprite)
{
avatar.setPlayCount(0);
avatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.STAND);
});
avatar.PlayAnimation(global::App.View.Common.Bind.AvatarAnimation.FROLIC);
}
protected void ResetTables()
{
this.tableListManager.RepopAllTable();
this.tableListManager.FeadinEmptyTable();
}
public void DropPeco(global::App.View.Floor.TableAnimation parent)
{
global::App.Model.Floor.Table table = parent.GetTable();
int profit = table.profit;
// Drops a money view sized by the table's profit, 25 units below the table, to be played by
// MovePeco.
global::App.View.Common.GainPeco gainPeco = this.pecoView.DropRand<global::App.View.Common.GainPeco>(parent.gameObject, profit);
gainPeco.transform.localPosition += UnityEngine.Vector3.down * 25f;
this.pecoList.Add(gainPeco);
}
public void DropExp(UnityEngine.GameObject parent)
{
global::App.Model.Floor.Sale sale = this.sales[this.saleIndex];
int consume_stamina = sale.consume_stamina;
// The exp shown equals the stamina spent on this sale, placed at a fixed offset from the visitor.
UnityEngine.Vector3 localPosition = this.floorVisitorView.transform.localPosition + new UnityEngine.Vector3(-70f, -130f);
this.expList.Add(this.expView.Drop<global::App.View.Common.GainChefExp>(this.floorVisitorView.gameObject, consume_stamina, localPosition));
}
public void DropEp(global::App.View.Floor.TableAnimation parent)
{
// Only recipe features drop points, and tables with 0 points drop nothing. Bonus-food tables use
// the bonus view, and each drop also starts the quest board fade.
if (!this.IsFeatureAndRecipe())
{
return;
}
global::App.Model.Floor.Table table = parent.GetTable();
if (table.ep == 0)
{
return;
}
global::App.View.Common.GainEp gainEp = null;
if (table.is_bonus_food)
{
gainEp = this.epBonusView.DropRand<global::App.View.Common.GainEp>(parent.gameObject, table.ep);
}
else
{
gainEp = this.epView.DropRand<global::App.View.Common.GainEp>(parent.gameObject, table.ep);
}
gainEp.transform.localPosition += UnityEngine.Vector3.up * 25f;
gainEp.ep = table.ep;
gainEp.category = table.category;
this.epList.Add(gainEp);
base.StartCoroutine(this.recipeQuestBoard.FadeBoard());
}
public void DropGWDamage(global::App.View.Floor.TableAnimation parent)
{
// Raid damage drops only while a raid is active, and MoveDamage sends them to the gauge.
if (!this.isRaid)
{
return;
}
global::App.Model.Floor.Table table = parent.GetTable();
global::App.View.Common.GainDamage gainDamage = this.gwDamageView.DropRand<global::App.View.Common.GainDamage>(parent.gameObject, table.damage);
gainDamage.damage = table.damage;
this.damageList.Add(gainDamage);
}
public void DropFeatureDamage(global::App.View.Floor.TableAnimation parent)
{
// Feature damage drops only for a joined castle or raid feature, and it reuses the point views
// with the table's damage value.
if (!this.IsFeatureAndJoinCastle() && !this.IsFeatureAndJoinRaid())
{
return;
}
global::App.Model.Floor.Table table = parent.GetTable();
global::App.View.Common.GainEp gainEp = null;
if (table.is_bonus_food)
{
gainEp = this.epBonusView.DropRand<global::App.View.Common.GainEp>(parent.gameObject, table.damage);
}
else
{
gainEp = this.epView.DropRand<global::App.View.Common.GainEp>(parent.gameObject, table.damage);
}
gainEp.ep = table.damage;
this.featureDamageList.Add(gainEp);
}
public virtual IEnumerator MoveDropItems()
{
// After 0.7 s each drop type starts its own coroutine. None is awaited, so EatResult can end
// before they finish.
yield return new WaitForSeconds(0.7f);
base.StartCoroutine(this.MovePeco());
base.StartCoroutine(this.MoveExp());
base.StartCoroutine(this.MoveEp());
base.StartCoroutine(this.MoveDamage());
base.StartCoroutine(this.MoveFeatureDamage());
base.StartCoroutine(this.MoveFeatureDamageByPanel());
yield break;
}
public IEnumerator MovePeco()
{
// Plays each money drop 0.15 s apart, then clears the list.
for (int i = 0; i < this.pecoList.Count; i++)
{
this.pecoList[i].Play();
yield return new WaitForSeconds(0.15f);
}
this.pecoList.Clear();
yield break;
}
public IEnumerator MoveExp()
{
for (int i = 0; i < this.expList.Count; i++)
{
this.expList[i].Play();
}
this.expList.Clear();
yield break;
}
public IEnumerator MoveEp()
{
int index = 0;
for (int i = 0; i < this.epList.Count; i++)
{
// Each completion callback handles the next list entry in start order, adding its points to the
// quest board. The list is cleared after the last callback.
this.epList[i].Play(delegate()
{
this.recipeQuestBoard.AddEp(this.epList[index].ep, this.epList[index].category);
index++;
if (index >= this.epList.Count)
{
this.epList.Clear();
}
});
yield return new WaitForSeconds(0.15f);
}
yield break;
}
public IEnumerator MoveDamage()
{
// Runs only with raid data and pending drops, and needs the research gauge object as the fly-to
// target.
if (this.raidData == null)
{
yield break;
}
if (this.damageList.Count <= 0)
{
yield break;
}
int index = 0;
for (int i = 0; i < this.damageList.Count; i++)
{
// Each drop flies to the gauge, and its callback adds the damage through addGWGauge in start
// order.
this.damageList[i].SetEndTarget(this.reserchViewObj.gameObject);
this.damageList[i].Play(delegate()
{
this.addGWGauge(this.damageList[index].damage);
index++;
if (index >= this.damageList.Count)
{
this.damageList.Clear();
}
});
yield return new WaitForSeconds(0.15f);
}
yield break;
}
public IEnumerator MoveFeatureDamage()
{
if (!this.IsFeatureAndJoinRaid() && !this.IsFeatureAndJoinCastle())
{
yield break;
}
if (this.featureDamageList.Count <= 0)
{
yield break;
}
int index = 0;
for (int i = 0; i < this.featureDamageList.Count; i++)
{
this.featureDamageList[i].SetEndTarget(this.floorVisitorView.gameObject);
this.featureDamageList[i].Play(delegate()
{
index++;
if (index >= this.featureDamageList.Count)
{
this.featureDamageList.Clear();
}
});
yield return new WaitForSeconds(0.15f);
}
yield break;
}
public IEnumerator MoveFeatureDamageByPanel()
{
if (!this.IsFeatureAndJoinCastle())
{
yield break;
}
// Only a shown team panel with positive panel points sends its bonus, 1.2 s after the panel effect
// starts.
if (!this.featureData.showPanel || this.featureData.panelEp <= 0)
{
yield break;
}
this.featureTeamPanelIcon.PlayEpAnimation();
global::App.View.Common.GainEp epIcon = this.epView.Drop<global::App.View.Common.GainEp>(this.featureTeamPanelIcon.gameObject, this.featureData.panelEp, new UnityEngine.Vector3(33f, -33f, 0f));
epIcon.SetEndTarget(this.floorVisitorView.gameObject);
yield return new WaitForSeconds(1.2f);
epIcon.Play();
yield break;
}
public void InitializeSaleAnimation()
{
this.tableListManager.StartCloseClosh();
this.isSeleAnimation = true;
}
public void FinishedSaleAnimation()
{
this.isSeleAnimation = false;
this.canSaleAnimation = false;
}
public IEnumerator DebugRoulette()
{
string url = ServerConfig.ServerApiUrl + "/debug/lotroulette";
App.Service.HttpClient client = new App.Service.HttpClient();
yield return client.Execute(url, null);
global::App.Model.Floor.Events.Roulette roulette = client.GetResult<global::App.Model.Floor.Events.Roulette>();
yield return base.StartCoroutine(Global.SceneManager.LoadDialogModel(this.rouletteController, ControllerRequest.Create(new object[]
{
"Roulette",
roulette
})));
yield break;
}
public IEnumerator TryTableSoldout()
{
if (this.tableListManager.tryTableSoldout())
{
yield return new WaitForSeconds(1f);
}
yield break;
}
public void OnClickMyAvatar()
{
this.LoadMyStatusDialog();
}
public void OnFinishRaidTimer()
{
this.isRaidTimeover = true;
// During a sale round only the flag is recorded, and StartEvent or the next tap handles the
// timeout. Otherwise further sales are blocked and the timeout runs now.
if (this.isSeleAnimation || !this.canSaleAnimation)
{
return;
}
this.canSaleAnimation = false;
base.StartCoroutine(this.RaidTimeover(true));
}
/// <summary>
/// Each frame, drives one of three modes in order: the slide-in of the floor background, the
/// scroll-out toward the kitchen, or, when idle, the flick check.
/// </summary>
public void Update()
{
if (this.m_IsSlidInStart)
{
if (!this.m_SlideEnable)
{
// The slide waits 0.5 s, then restarts its timer for the move itself.
if (Time.time - this.m_SlidInStartTime >= 0.5f)
{
this.m_SlideEnable = true;
this.m_SlidInStartTime = Time.time;
}
}
else
{
// The move lasts 0.2 s. For example, 0.1 s in gives num 0.5 and an offset of 0.5.
float num = (Time.time - this.m_SlidInStartTime) / 0.2f;
if (num > 1f)
{
num = 1f;
}
this.m_FloorBGCenter.relativeOffset = new UnityEngine.Vector2(1f - num, 0f);
if (num >= 1f)
{
// If the player view is still inactive, it is activated and completion waits one more frame.
if (!this.floorMyView.gameObject.activeSelf)
{
this.floorMyView.gameObject.SetActive(true);
return;
}
this.m_IsSceneSlidInStart = false;
this.m_IsSlidInStart = false;
this.m_FloorBGCenter.relativeOffset = new UnityEngine.Vector2(0f, 0f);
this.m_FloorBGCenter.transform.localPosition = UnityEngine.Vector3.zero;
this.NewAppear(null);
this.tableListManager.ShowAllTable();
}
}
}
else if (this.m_SceneChangeScrollStart)
{
// Offset grows with time and has no cap, so it keeps moving until the scene changes.
float num2 = (Time.time - this.m_ScrollStartTime) / 0.2f;
this.m_FloorBGCenter.relativeOffset = new UnityEngine.Vector2(num2, 0f);
}
else if (!this.IsWorking() && this.clocheCount == 0)
{
// A right flick opens the Kitchen scene only when no dialog is open and the footer menu is
// inactive.
this.m_Flick.CheckUpdate();
if (this.m_Flick.GetDirection() == KitchenFloorFlickInput.FlickDirection.Right && !Global.SceneManager.IsDialogShow() && !this.m_FooterMenu.IsActive())
{
Global.SceneManager.LoadScene("Kitchen", null);
}
}
}
protected override void NewAppear(Action onAppear = null)
{
// For a joined feature raid, the title and help links switch to the raid named in the appear event
// before the base appearance runs.
if (this.IsFeatureAndJoinRaid() && this.events.featureRaidAppear != null)
{
this.featureRaidTitleView.SetUrl(this.GetFeatureRaidDetailWebViewPath(this.events.featureRaidAppear.raidID));
this.featureRaidHelpIcon.SetUrl(this.GetFeatureRaidDetailWebViewPath(this.events.featureRaidAppear.raidID));
}
// An appearing visitor with an arrival message shows it for 2 s.
if (this.isAppear && this.visitor != null && !string.IsNullOrEmpty(this.visitor.msg_appear))
{
this.ShowMsgDialog(this.visitor.msg_appear, 2f);
}
base.NewAppear(onAppear);
}
public void StartKitchenMoveAnimation()
{
this.m_SceneChangeScrollStart = true;
this.m_ScrollStartTime = Time.time;
}
public static void SetSaleCache(global::App.Model.Floor.SaleResponse s)
{
global::App.Controller.Floor.FloorController.m_CachedSale = s;
}
private void OnTryShowTableAddDirectiveTutorial()
{
// The table-add hint applies only when exactly two tables exist. The level-up hint below has no
// such condition.
Func<bool> hasShow = () => this.tables.Length == 2;
if (this.tableAddDTManager.IsShow(hasShow))
{
this.tableAddDTManager.Show(null);
}
}
private void OnTryShowTableLevelupDirectiveTutorial()
{
Func<bool> hasShow = () => true;
if (this.tableLevelupDTManager.IsShow(hasShow))
{
this.tableLevelupDTManager.Show(null);
}
}
public static void DeleteSaleCache()
{
global::App.Controller.Floor.FloorController.SetSaleCache(null);
}
public void ShowVisitorMsgDialog()
{
string text = string.Empty;
// The event's visitor message is preferred over the visitor's own message. When both are empty, no
// dialog opens.
if (this.events.visitorMsg != null && !string.IsNullOrEmpty(this.events.visitorMsg.msg))
{
text = this.events.visitorMsg.msg;
}
else if (!string.IsNullOrEmpty(this.visitor.msg))
{
text = this.visitor.msg;
}
if (string.IsNullOrEmpty(text))
{
return;
}
this.ShowMsgDialog(text, 2.2f);
}
public void ShowMsgDialog(string msg, float autoCloseTime)
{
ControllerRequest controllerRequest = ControllerRequest.Create(new object[0]);
controllerRequest.Set("Msg", msg);
controllerRequest.Set("AutoCloseTime", autoCloseTime);
Global.SceneManager.InstantiateDialog(this.visitorMsgPrefab, controllerRequest, UnityEngine.Camera.main.gameObject, null);
}
protected string GetFeatureRaidDetailWebViewPath(int raidId)
{
// A positive raid id links to that raid's detail page. Otherwise the raid index page is used.
if (raidId > 0)
{
return string.Format("/webview/feature/raid/detail?raid_id={0}", raidId.ToString());
}
return "/webview/feature/raid/index";
}
public bool IsFeature()
{
return this.featureData != null;
}
public bool IsFeatureAndRecipe()
{
return this.featureData != null && this.featureData.CheckType(global::App.Model.Feature.FeatureType.recipe);
}
public bool IsFeatureAndJoinRecipe()
{
return this.featureData != null && this.featureData.CheckType(global::App.Model.Feature.FeatureType.recipe) && this.featureData.isJoin;
}
public bool IsFeatureAndJoinRaid()
{
return this.featureData != null && this.featureData.CheckType(global::App.Model.Feature.FeatureType.raid) && this.featureData.isJoin;
}
public bool IsFeatureAndJoinCastle()
{
// Castle also requires team membership, which is why DropFeatureDamage and the sale button toggles
// skip castle players without a team.
return this.featureData != null && this.featureData.CheckType(global::App.Model.Feature.FeatureType.castle) && this.featureData.isJoin && this.featureData.isJoinTeam();
}
public static bool IsReserveReload()
{
return global::App.Controller.Floor.FloorController.reserveReload;
}
public static void ReserveReload()
{
global::App.Controller.Floor.FloorController.reserveReload = true;
}
public static void CancelReserveReload()
{
global::App.Controller.Floor.FloorController.reserveReload = false;
}
/// <summary>
/// Reloads the scene only when a reload was reserved. It clears the flag and the sale cache first
/// and returns true so the caller can stop its own flow.
/// </summary>
public static bool TryReservedReloadWithDeleteSaleCache()
{
if (global::App.Controller.Floor.FloorController.IsReserveReload())
{
global::App.Controller.Floor.FloorController.reserveReload = false;
global::App.Controller.Floor.FloorController.DeleteSaleCache();
Global.SceneManager.ReloadScene();
return true;
}
return false;
}
private void OnChefLevelUp(ControllerRequest req = null)
{
base.StartCoroutine(this.SetupIcebox());
}
public void OnIceBoxShow()
{
// Ignored while a sale round holds the lock. Otherwise the icebox dialog opens modally.
if (this.lockIceBoxOpen)
{
return;
}
base.StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.iceBoxDialogPrefab.gameObject, null, null, null, null));
}
}
}
