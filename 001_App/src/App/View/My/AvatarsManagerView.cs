/*
 * Hands out chair seats to avatars at random so that no seat goes to two avatars at once. A seat's
 * instance id is recorded when handed out and removed again by leaveSeat. Chair items are found
 * once by tag and cached. Seats are read from chairSeats, which getRandomChairSeat dereferences,
 * so it has to be set before a seat is requested.
 */
using System;
using UnityEngine;
using App.Controller.My;
using App.View.My;
using System.Collections.Generic;
using App.Controller;

namespace App.View.My {
	public class AvatarsManagerView : ViewBase {
		protected List<InteriorItem> chairItems;
		protected List<GameObject> chairSeats;

		protected List<int> usingSeatIds = new List<int>();

		public class ChairSeatData {
			public InteriorItem chairItem;
			public GameObject seatObj;
			public Vector3 approachPos;

			public static ChairSeatData Create(GameObject seatObj) {
				ChairSeatData rv = new ChairSeatData();
				rv.seatObj = seatObj;

				rv.chairItem = null;
                // The chair item comes from the seat's parent; chairItem stays null if the parent
                // has none.
                InteriorItem item = seatObj.transform.parent.GetComponent<InteriorItem>();
				if (item != null) {
					rv.chairItem = item;
				}

				return rv;
			}
		}

		public ChairSeatData getRandomChairSeatData() {
			GameObject obj = getRandomChairSeat();
			if (obj == null) return null;
			return ChairSeatData.Create(obj);
		}

		public GameObject getRandomChairSeat() {
			GameObject[] seats = getChairSeats().ToArray();

			List<GameObject> canUseList = new List<GameObject>();
			if (seats.Length > 0) {
				foreach (GameObject s in seats) {
					if (!usingSeatIds.Contains(s.GetInstanceID())) {
						canUseList.Add(s);
					}
				}
			}

			GameObject seat = null;

			// With 4 seats and 1 in use, one of the other 3 is picked; with none free, null is
			// returned and nothing is recorded.
			int count = canUseList.Count;
			if (count > 0) {
				seat = canUseList[UnityEngine.Random.Range(0, count)];
				usingSeatIds.Add(seat.GetInstanceID());
			}

			return seat;
		}

		public void leaveSeat(GameObject seat) {
			int instanceId = seat.GetInstanceID();
			if (usingSeatIds.Contains(instanceId)) {
				usingSeatIds.Remove(instanceId);
			}
		}

		protected List<InteriorItem> getChairItems() {
			if (chairItems == null) {
				chairItems = new List<InteriorItem>();

				// Collected only on first use, so chairs added later are not counted. Every tagged
				// object needs an InteriorItem, since IsChair is read unchecked.
				GameObject[] os = GameObject.FindGameObjectsWithTag("InteriorItem");
				foreach (GameObject o in os) {
					InteriorItem item = o.GetComponent<InteriorItem>();
					if (item.IsChair) {
						chairItems.Add(item);
					}
				}
			}
			return chairItems;
		}
	
		protected List<GameObject> getChairSeats() {
			return chairSeats;
		}

		public int getChairsCount() {
			return getChairItems().Count;
		}
	}
}
