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

            // Success is ignored; maintenance state only changes in the error callback, so a
            // success leaves isMaintenance and error unchanged.
            return api.Execute("/maintenance/check", (result) =>
            {}, (error) =>
            {
                this.error = error;

                isMaintenance = error.IsMaintenance();
            });
        }
    }
}
