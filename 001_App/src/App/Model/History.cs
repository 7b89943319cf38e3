/*
 * Plain data record for one history entry: target user, sender nickname and thumbnail, display
 * text, timestamp and reward, plus four TYPE_ string constants.
 */
using UnityEngine;
using System;
using App.Model.Common;

namespace App.Model
{
	public class History : ModelBase
	{
		public const string TYPE_HELP	= "help";
		public const string TYPE_EAT	= "eat";
		public const string TYPE_PRESENT	= "present";
		public const string TYPE_THANKS	= "thanks";

		public int id;
		public int target_uid;
		public string type;
		public string nickname;
		public string thumb_url;
		public string title;
		public string description;
		public DateTime ins_date;
		public Reward reward;
	}
}
