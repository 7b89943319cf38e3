/**
 * @file TutorialFuncManager.cs
 * @brief 機能チュートリアル表示マネージャー
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using App.Model.Tutorial;
using App.Service;
using App.Controller;

namespace App.Util {
  /// <summary>
  /// Static state is filled once, on first touch of any member, and shared by every dialog request.
  /// </summary>
  public static class TutorialFuncManager {
    private const string PREFAB_PATH = "Prefabs/TutorialFuncDialog";
    private static GameObject dialogPrefab;
    private static TutorialFuncService service;

    //============================================================
    //
    // 定義
    //
    //============================================================
    /**
     * @brief 初期化フラグ
     */
    public static bool isFinishWarmup {get; private set;}

    //============================================================
    //
    // メソッド
    //
    //============================================================
    /**
     * @brief 初期化
     */
    static TutorialFuncManager() {
      // The static constructor runs only once, so Global.TutorialFuncService must already be set
      // before the first use of this class.
      TutorialFuncManager.service   = Global.TutorialFuncService;
      TutorialFuncManager.dialogPrefab = Resources.Load(PREFAB_PATH) as GameObject;
    }
    
    /**
     * @brief 初期処理
     * @return IEnumerator
     */
    public static IEnumerator Warmup() {
      TutorialFuncManager.isFinishWarmup = false;

      // serviceが初期化が終わるまで待つ
      while(!TutorialFuncManager.service.isLoaded) {
        // Polls once per frame. A service that never finishes loading keeps Warmup running
        // forever.
        yield return new WaitForEndOfFrame();
      }

      // 未読のチュートリアルがなければ処理しない
      if(TutorialFuncManager.service.unread == null) {
        // The flag is set even when there is nothing unread, so anything waiting on it does not
        // stall.
        TutorialFuncManager.isFinishWarmup = true;
        yield break;
      }

      // Screenに表示する、未読のチュートリアルの画像を読み込んでおく
      foreach(TutorialFuncIntro intro in TutorialFuncManager.service.unread.list) {
        // Each image fetch is started and not awaited, and the texture is destroyed at once. Only
        // the fetch itself matters here.
        SyGlobal.BeginCoroutine(Sy.Util.SyUtil.GetWebResource(intro.image_url, (tex) => {
          if(tex != null) {
            Object.Destroy(tex);
          }
        }));
      }

      // This can become true while the image fetches started above are still running.
      TutorialFuncManager.isFinishWarmup = true;
    }

    /**
     * @brief 未読かチェック
     * @param   int ID
     * @return 未読であるか
     */
    public static bool IsUnread(int id) {
      // 未読リストになければ、その時点で未読ではない
      if(TutorialFuncManager.service.unread == null || !TutorialFuncManager.service.unread.IsContainsById(id)) {
        // A missing unread list counts as "nothing unread".
        return false;
      }

      return true;
    }

    /**
     * @brief 特定のチュートリアルを表示
     * @param   int ID
     * @return IEnumerator
     */
    public static IEnumerator TryLoadDialogModalById(int id) {
      if(TutorialFuncManager.IsUnread(id)) {
        // The modal variant waits until every dialog for the ID is closed and the server request
        // is done.
        yield return SyGlobal.BeginCoroutine(TutorialFuncManager.LoadDialogById(id));
      } else {
        yield break;
      }
    }

    /**
     * @brief 特定のチュートリアルを表示
     * @param   int ID
     * @return 表示を開始したか
     */
    public static bool TryLoadDialogById(int id, GameObject parent = null) {
      if(TutorialFuncManager.IsUnread(id)) {
        // This returns right after the coroutine starts, before any dialog is shown.
        SyGlobal.BeginCoroutine(TutorialFuncManager.LoadDialogById(id, parent));
        return true;
      }
      return false;
    }

    /**
     * @brief 特定のチュートリアルを表示
     * @param   TutorialFunc チュートリアル
     * @return IEnumerator
     */
    public static IEnumerator TryLoadDialogModalByTutorialFunc(TutorialFunc tutorial, GameObject parent = null) {
      if(tutorial != null && tutorial.list != null && tutorial.list.Count > 0) {
        yield return SyGlobal.BeginCoroutine(TutorialFuncManager.LoadDialogByTutorialFunc(tutorial, parent));
      } else {
        yield break;
      }
    }

    /**
     * @brief 特定のチュートリアルを表示
     * @param   TutorialFunc チュートリアル
     * @return 表示を開始したか
     */
    public static bool TryLoadDialogByTutorialFunc(TutorialFunc tutorial, GameObject parent = null) {
      if(tutorial != null && tutorial.list != null && tutorial.list.Count > 0) {
        SyGlobal.BeginCoroutine(TutorialFuncManager.LoadDialogByTutorialFunc(tutorial, parent));
        return true;
      }
      return false;
    }

    //============================================================
    //
    // private メソッド
    //
    //============================================================
    /**
     * @brief チュートリアル表示
     * @param   int ID
     * @return IEnumerator
     */
    private static IEnumerator LoadDialogById(int id, GameObject parent = null) {
      // IDに該当するチュートリアルを配列で取得する
      List<TutorialFuncIntro> introList = TutorialFuncManager.service.unread.GetById(id);

      // 該当するチュートリアルがあれば、表示する
      if(introList.Count > 0) {
        // The local read mark below runs even when the ID matched no entries.
        yield return SyGlobal.BeginCoroutine(TutorialFuncManager.LoadDialogByList(introList, parent));
      }

      // 読み済みマーク
      TutorialFuncManager.service.unread.Read(id);
    }

    /**
     * @brief チュートリアル表示
     * @param   TutorialFunc チュートリアル
     * @return IEnumerator
     */
    private static IEnumerator LoadDialogByTutorialFunc(TutorialFunc tutorial, GameObject parent = null) {
      if(tutorial != null && tutorial.list != null && tutorial.list.Count > 0) {
        // Only the first entry's ID is marked read, and it is taken before the dialogs run.
        int id = tutorial.list[0].id;

        yield return SyGlobal.BeginCoroutine(TutorialFuncManager.LoadDialogByList(tutorial.list, parent));

        tutorial.Read(id);
      }
    }

    /**
     * @brief チュートリアル表示
     * @param   List tutorialList
     * @return IEnumerator
     */
    private static IEnumerator LoadDialogByList(List<TutorialFuncIntro> list, GameObject parent = null) {
      // This guard protects the list[0] read after the loop.
      if(list.Count == 0) {
        yield break;
      }

      // 該当するチュートリアルがあれば順番に見せる
      foreach(TutorialFuncIntro intro in list) {
        // Dialogs open one at a time, each after the previous closes. The server done-request
        // afterwards uses only the first entry's ID.
        yield return SyGlobal.BeginCoroutine(Global.SceneManager.InstantiateDialogModal(
          TutorialFuncManager.dialogPrefab,
          ControllerRequest.Create(
            "Url", intro.image_url
          ), parent
        ));
      }

      // サーバー上読み済みマーク
      yield return SyGlobal.BeginCoroutine(TutorialFuncManager.service.RequestDone(list[0].id));
    }
  }
}
