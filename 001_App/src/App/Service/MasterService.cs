/*
 * Loads all master data in one request and distributes it. The level trees, time-short table, chef
 * tree and feature list are stored on this service, and the consume entries are handed to
 * Global.ConsumeMasterService. The request is bracketed by an entry in AppInitialize.apiWaitQueue,
 * so the queue holds one extra item while the load is in flight.
 */
using App.Model;
using App.Model.Master;
using System.Collections;
using App.UnityWrap;
using App.Model.Feature;
using System.Collections.Generic;

namespace App.Service
{
    public partial class MasterService : ServiceBase
    {
        public LevelTree stoveLevelTree { get; private set; }

        public LevelTree tableLevelTree { get; private set; }

        public TimeShortTable timeShortTable { get; private set; }

        public ChefTree chefTree { get; private set; }

        /// <summary>
        /// A public field, replaced on each successful load.
        /// </summary>
        public List<FeatureBase> featureList;

        public MasterService()
        {
           
        }

        public IEnumerator RequestAll()
        {
            //　マスターデータ読み込み中に落ちた時にStackoverflowが起こるので
            // リクエスト数:1になっていないと次にステップに進めない
            AppInitialize.apiWaitQueue.Enqueue("1");

            string url = ServerConfig.ServerApiUrl + "/master/loadall";

            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            
            // Removes the entry added before the request, whether or not a usable response came
            // back.
            AppInitialize.apiWaitQueue.Dequeue();

            var response = client.GetResult<ResponseAll>();
            // On a null response, every master value keeps its previous value and only a warning
            // is logged.
            if (response != null)
            {
                stoveLevelTree = response.stove_level_tree;
                tableLevelTree = response.table_level_tree;
                timeShortTable = response.time_short_table;
                chefTree = response.chef_tree;
                featureList = response.feature_list;
				Global.ConsumeMasterService.SetMaster(response.consume);

            }
            else
            {
                Debug.LogWarning("master data response is null.");
            }
        }

        protected class ResponseAll
        {
            public LevelTree stove_level_tree;

            public LevelTree table_level_tree;

            public TimeShortTable time_short_table;

            public ChefTree chef_tree;

            public List<FeatureBase> feature_list;

			// コンシューム情報
			public List<ConsumeMaster> consume;
        }

    }
}
