using UnityEngine;
using System.Collections;
using App.Service; // TutorialService
using Sy.Util;     // SyUtil ...

namespace App.Util {
  /// <summary>
  /// チュートリアル用リソースをバックグラウンドでダウンロードする
  /// </summary>
  public class TutorialLoader : MonoBehaviour {
    [HideInInspector]
    public bool isLoading;  // 読み込み中かどうか表すフラグ

    /// <summary>
    /// タグからGameObjectを取得
    /// </summary>
    /// <returns>GameObject</returns>
    protected static GameObject GetObject() {
      // Unity throws if the tag is not defined in the project. It returns null if no object
      // carries it.
      return GameObject.FindGameObjectWithTag("TutorialLoader");
    }

    /// <summary>既存のインスタンスが設定されているか</summary>
    /// <returns>存在確認結果</returns>
    protected static bool HasInstance() {
      // インスタンスが所持されているかをチェック
      var obj = GetObject();
      return (obj != null) && (obj.GetComponent<TutorialLoader>() != null);
    }

    /// <summary>既存のインスタンス取得</summary>
    /// <returns>TutorialLoader</returns>
    protected static TutorialLoader GetInstance() {
      // インスタンスが存在しなかったら、
      // nullを戻す
      if (!HasInstance()) return null;

      // This is looked up again on every call, with no cached reference.
      return GetObject().GetComponent<TutorialLoader>();
    }

    /// <summary>ダウンロード処理開始</summary>
    public static void StartDownload() {
      if (HasInstance()) {
        // Without a tagged loader object, this call does nothing.
        GetInstance().StartDownloadAsync();
      }
    }

    /// <summary>読み込み中かどうかを返す</summary>
    ///
    /// <returns>結果</returns>
    public static bool IsLoading() {
      if (!HasInstance()) return false;
      // Both the component flag and the service must report downloading.
      return (GetInstance().isLoading && (TutorialService.IsTutorialDownloading()));
    }

    /// <summary>ダウンロード時の進捗状態取得</summary>
    ///
    /// <returns>　ダウンロード率　(パーセント単位)</returns>
    public static int GetDownloadRate() {
      // Reports 100 whenever nothing is loading, including when no loader exists.
      return (IsLoading()) ? TutorialService.GetTutorialDownloadingRate() : 100;
    }

    // =============================================
    // Monobehaviourからのオーバーライド
    // =============================================
    /// <summary>
    /// 初期化。
    /// シーン遷移で破棄されないようにする。
    /// </summary>
    private void Awake() {
      isLoading = false;
      DontDestroyOnLoad (this);
    }
    // =============================================
    // 更新
    // =============================================
    /// <summary>ダウンロード処理開始（コルーチン実行）</summary>
    public void StartDownloadAsync() {
      // ダウンロード開始
      this.StartCoroutine(this.StartDownloadRoutine());
    }

    /// <summary>ダウンロード処理開始</summary>
    public IEnumerator StartDownloadRoutine() {
      this.isLoading = true;

      yield return this.StartCoroutine(TutorialService.DownloadBackgroundAssetFileList()); // ファイル一覧ダウンロード

      // Cleared before DestroyObject so that method does not try to stop this routine.
      this.isLoading = false;

      yield return new WaitForFixedUpdate();
      this.DestroyObject();
    }

    /// <summary>対象のオブジェクトを削除</summary>
    public void DestroyObject() {
      // 処理中に実行されたら止めて破棄
      if (this.isLoading) {
        this.StopCoroutine("StartDownloadRoutine");
        this.isLoading = false;
      }

      // After this, HasInstance is false, so IsLoading returns false and the rate reads 100.
      DestroyImmediate(gameObject);
    }

    // =============================================
    // デバッグ用
    // =============================================
    //  ダウンロード中にデバッグ表示
    private void OnGUI() {
      if (UnityEngine.Debug.isDebugBuild) {
        var footer = (!IsLoading()) ? "---" : GetDownloadRate().ToString() + "%";
        // The indicator appears only in debug builds, at a fixed pixel position.
        GUI.Button(new Rect(10, 500, 200, 60), "Tutorial BG Downloaing ...\n" + footer );
      }
    }
  } // end public class TutorialLoader
} // end namespace
