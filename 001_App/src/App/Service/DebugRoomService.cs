/*
 * Loads, lists, creates, updates and removes debug NPC room layouts through /debug endpoints, and
 * keeps the last loaded Rooms in a shared field exposed as Rooms. The load and list coroutines all
 * parse the same ResponseLoad shape and replace rooms once the request returns, so the property
 * reflects whichever call finished last. The write coroutines send everything in the query string
 * and read nothing back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.Interior;

namespace App.Service
{
    public class DebugRoomService : ServiceBase
    {
        /// <summary>
        /// Holds the result of the most recent load-type request and stays null until one has
        /// completed.
        /// </summary>
        protected Rooms rooms;
        public Rooms Rooms
        {
            get { return rooms; }
        }

        protected class ResponseLoad
        {
            public Rooms rooms;
        }

        public IEnumerator RequestLoad()
        {
            string url = "/debug/loadNpcRoom";
            url += "?uid=" + 1;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseLoad res = client.GetResult<ResponseLoad>();
            rooms = res.rooms;
        }
        public IEnumerator RequestLoadById(int id)
        {
            string url = "/debug/loadNpcRoom";
            url += "?uid=" + 1;
            url += "&id=" + id;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseLoad res = client.GetResult<ResponseLoad>();
            rooms = res.rooms;
        }

        public IEnumerator RequestLoadDefault()
        {
            string url = "/debug/loadNpcDefaultRoom";
            url += "?uid=" + 1;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseLoad res = client.GetResult<ResponseLoad>();
            rooms = res.rooms;
        }

        /// <summary>
        /// Uses the same response shape as the loads, so the list result also lands in rooms.
        /// </summary>
        public IEnumerator RequestList()
        {
            string url = "/debug/loadNpcRoomList";
            url += "?uid=" + 1;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseLoad res = client.GetResult<ResponseLoad>();
            rooms = res.rooms;
        }

        public IEnumerator RequestUpdate(int id, Rooms rooms, string comment, DateTime from_date)
        {
            string url = "/debug/updateNpcRoom";
            HttpClient client = new HttpClient();

            // Only the data of the first room is serialized, so rooms.rooms must hold at least one
            // entry, and any further rooms are not sent.
            string rooms_json = JsonFx.JsonWriter.Serialize(rooms.rooms[0].data);
            url += "?rooms=" + UrlEncode(rooms_json);
            url += "&comment=" + UrlEncode(comment ?? string.Empty);
            // The format string gives a slash-separated date and a colon-separated 24-hour time,
            // so the server always receives one fixed layout.
            url += "&from_date=" + from_date.ToString("yyyy/MM/dd HH:mm:ss");
            url += "&id=" + id;
            yield return client.Execute(url);
        }

        public IEnumerator RequestCreate(Rooms rooms, string comment, DateTime from_date)
        {
            string url = "/debug/saveNpcRoom";
            HttpClient client = new HttpClient();

            string rooms_json = JsonFx.JsonWriter.Serialize(rooms.rooms[0].data);
            url += "?rooms=" + UrlEncode(rooms_json);
            url += "&comment=" + UrlEncode(comment ?? string.Empty);
            url += "&from_date=" + from_date.ToString("yyyy/MM/dd HH:mm:ss");
            yield return client.Execute(url);
        }

        public IEnumerator RequestRemove(List<int> list)
        {
            string url = "/debug/removeNpcRoom";
            HttpClient client = new HttpClient();
            string ids = string.Empty;
            // Joins the ids with commas, so a list of 3, 7 and 9 gives "3,7,9", and an empty list
            // sends an empty ids value.
            foreach (int id in list)
            {
                if (!string.IsNullOrEmpty(ids))
                {
                    ids += ",";
                }
                ids += id;
            }

            url += "?";
            url += "ids=" + ids; 
            yield return client.Execute(url);
        }
    }
}
