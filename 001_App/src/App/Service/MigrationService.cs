/*
 * Fetches migration info and triggers migration processing on the server. Each request first
 * resets its result (Info to null, ProcessResult to ProcessStatus.none). Readers therefore see the
 * reset value while the request is running and after it fails. Info is static and shared across
 * instances.
 */
using System.Collections;
using System;
using App.Model;

namespace App.Service
{
    public class MigrationService : ServiceBase
    {
        /// <summary>
        /// The response body is read straight into this type, with no wrapper object.
        /// </summary>
        public class MigrationInfo
        {
            public int uid;

            public string nickname;

            public int level;

            public int peco;

            public int chapter_id;

            public int story_id;

            public int free;

            public int paid;

            public MigrationStatus status;

            public DateTime close_date;

            public AppType app_type;
        }

        /// <summary>
        /// Wraps the process status under a result key.
        /// </summary>
        protected class ResponseProcess
        {
            public ProcessStatus result;
        }

        public ProcessStatus ProcessResult { get; private set; }

        /// <summary>
        /// Static, so every MigrationService instance sees the same last-fetched info.
        /// </summary>
        public static MigrationInfo Info { get; private set; }

        public MigrationService() : base()
        {
        }

        /// <summary>
        /// Requests the get.
        /// </summary>
        /// <returns>The get.</returns>
        public IEnumerator RequestGet()
        {
            // Cleared up front so a failed fetch never leaves an earlier user's info visible.
            Info = null;

            var url = ServerConfig.ServerApiUrl + "/migration/get";

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<MigrationInfo>();
            if (response == null)
            {
                yield break;
            }

            Info = response;
        }

        /// <summary>
        /// Requests the process.
        /// </summary>
        /// <returns>The process.</returns>
        public IEnumerator RequestProcess ()
        {
            // Reset so a failed request reads as none rather than a previous status.
            ProcessResult = ProcessStatus.none;

            var url = ServerConfig.ServerApiUrl + "/migration/process";

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseProcess>();
            if (response == null)
            {
                yield break;
            }

            ProcessResult = response.result;
        }
    }
}
