using System.Collections;
using Sy;

namespace App.Service
{
    /// <summary>
    /// The boot scene's steps (AppController): master versions, the user's masters and the
    /// maintenance check.
    /// </summary>
    public partial class MasterService
    {
        /// <summary>
        /// サーバー設定（各マスターのバージョン）を読み込み、そのバージョンを記録する
        /// </summary>
        public IEnumerator LoadVersionMasters()
        {
            yield return SyServerConfig.Initialize();

            if (SyServerConfig.IsInitialized)
            {
                Global.VersionManager.CopyFromServerConfig();
            }
        }

        /// <summary>
        /// ログインしていればユーザーに関わるマスターを読み込む
        /// </summary>
        public IEnumerator TryGetUserVersionMasters()
        {
            if (!AppInitialize.authorized)
            {
                yield break;
            }
            yield return SyGlobal.BeginCoroutine(RequestAll(), true);
        }

        /// <summary>
        /// メンテナンス中かどうかを確かめ、Global.IsMaintenanceMode に置く
        /// </summary>
        public IEnumerator TryGetMaintenanceVersionMasters()
        {
            MaintenanceService service = new MaintenanceService();
            yield return service.RequestCheck();

            Global.IsMaintenanceMode = service.isMaintenance;
        }
    }
}
