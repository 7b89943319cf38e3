/*
 * Checks for gacha fever on load and each time the object is re-enabled. While a session is active
 * it starts the fever through the service and plays its animation. CheckGachaFever fetches fever
 * info only if none is held and tries to start the fever while in session. It then refreshes the
 * remaining-time view and the footer's fever state.
 */
namespace App.Controller.Fever
{
    using System.Collections;
    using App.Controller.Common;
    using App.View.Fever;

    using Model;
    using UnityEngine;
    
    public class FeverController : StaticController
    {    
        [SerializeField]
        protected GameObject gachaFeverAnimationPrehab;

        [SerializeField]
        protected FeverRemainTimer gachaFeverRemainTimer;

        private CommonFooterController mainFooter;
        private bool isCache;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            GameObject footerObj = CommonFooterController.GetCommonFooter();
            if(footerObj!=null){
                mainFooter = footerObj.GetComponent<CommonFooterController>();
            }
            if (uICamera == null)
            {
                uICamera = GetUICamera();
            }

            // The first check runs only if the service flag is already set; the flag is then set
            // for later loads.
            if(Global.GachaFeverService.isStartGachaFever){
                yield return StartCoroutine(CheckGachaFever());
            }
            // isCache gates OnEnable, so the check does not run before the first OnLoad has found
            // the footer and camera.
            isCache = true;
            Global.GachaFeverService.isStartGachaFever = true;
            yield return 0;
        }
        
        void OnEnable()
        {
            if (isCache)
            {
                StartCoroutine(CheckGachaFever());
            }
        }


        public IEnumerator CheckGachaFever()
        {
            if (Global.GachaFeverService.FeverInfo == null) 
            {
                yield return StartCoroutine(Global.GachaFeverService.RequestGetCurrentFeverInfo());                
                if (Global.GachaFeverService.FeverInfo != null && Global.GachaFeverService.FeverInfo.isInSession())
                {
                    yield return StartCoroutine(StartGachaFeverTry());
                }
            }
            else if (Global.GachaFeverService.FeverInfo.isInSession())
            {                
                yield return StartCoroutine(StartGachaFeverTry());
            }

            UpdateRemainTimerView();    
            
            if(mainFooter != null){
                mainFooter.ChangeIsFever ();
            }
        }

        public IEnumerator StartGachaFeverTry()
        {            
            // ガチャの画面ならば通信を打たないように
            if (Global.SceneManager.nowSceneName == "Gacha"){
                yield break;
            }

            // 通信
            yield return StartCoroutine(Global.GachaFeverService.RequestTryFeverStart());

            // アニメーションの再生を行う
            if (Global.GachaFeverService.FeverInfo.FeverCheck() 
            && Global.GachaFeverService.FeverInfo.showFeverAnime //このセッションで表示するか
            && uICamera != null && gachaFeverAnimationPrehab != null){
                GameObject gachaFeverAnimation = NGUITools.AddChild(uICamera.gameObject, gachaFeverAnimationPrehab);
                gachaFeverAnimation.SetActive(true);
                yield return new WaitForSeconds(3.5f);
                Global.GachaFeverService.FeverInfo.endFeverAnime();
            }
        }

        public IEnumerator EndGachaFever()
        {
            yield return Global.GachaFeverService.RequestIsFever() ;
        }
        
        private void UpdateRemainTimerView()
        {
            // The timer is refreshed only when fever info exists, a timer view is assigned and
            // FeverCheck passes.
            if (Global.GachaFeverService.FeverInfo != null &&
                gachaFeverRemainTimer != null &&
                Global.GachaFeverService.FeverInfo.FeverCheck()
            ) {
                gachaFeverRemainTimer.SetGachaFeverTime ();
                gachaFeverRemainTimer.UpdateRestFeverTime ();
            }
        }
        
        /// <summary>
        /// Starts the service request without waiting for it and updates the footer at once. In
        /// debug builds it also calls RemoveLimitDateNearness on the fever info.
        /// </summary>
        public void ChangeIsGachaFever(){
            StartCoroutine(EndGachaFever());

            if(mainFooter != null){
                mainFooter.ChangeIsFever ();
            }

            if(Debug.isDebugBuild){//タイマーを減らす
                Global.GachaFeverService.FeverInfo.RemoveLimitDateNearness();
            }
        }
    }
}
