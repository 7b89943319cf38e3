/*
 * Fetches the room unlock master on request and keeps it in master, where RoomService reads it for
 * its unlock checks. A failed request leaves master as it was, so it stays null until one fetch
 * succeeds.
 */
using System.Collections;
using App.Model;

namespace App.Service
{
    /// <summary>
    /// ルーム解放マスタ
    /// </summary>
    public class RoomsMasterService
    {
        public RoomsMaster master { get; protected set; }

        protected class ResponseRoomsMaster
        {
            public RoomsMaster rooms;
        }

        public IEnumerator RequestMaster()
        {
            HttpClient client = new HttpClient();
            yield return client.Execute(ServerConfig.roomMasterUrl, null);

            ResponseRoomsMaster response = client.GetResult<ResponseRoomsMaster>();
            if (response != null)
            {
                master = response.rooms;
            }
        }
    }
}
