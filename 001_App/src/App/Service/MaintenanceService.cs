using Sy;
using UnityEngine;

namespace App.Service
{
    public class MaintenanceService : ServiceBase
    {
        public bool isMaintenance { get; private set; }

        public SyApiError error { get; private set; }

        public MaintenanceService() : base()
        {
        }

        /// <summary>
        /// Requests the check.
        /// </summary>
        /// <returns>The check.</returns>
        public YieldInstruction RequestCheck()
        {
            SyApi api = new SyApi(null, null);
            // Called before login, so no authentication is required.
            api.NeedAuth = false;

            // A success clears the maintenance state; the error callback records the error and
            // whether it indicates maintenance.
            return api.Execute("/maintenance/check", (result) =>
            {
                this.error = null;
                isMaintenance = false;
            }, (error) =>
            {
                this.error = error;

                isMaintenance = error.IsMaintenance();
            });
        }
    }
}
