/*
 * Collects the player's tutorial choices: nickname, invite code, gender, avatar, hair and outfit
 * ids, and room id. Each setter returns the same instance, so the calls can be chained before the
 * object is passed to the tutorial requests.
 */
namespace App.Service {

	public class TutorialInput
	{
		public string nickname;
		public string inviteCode;

		/// <summary>
		/// These ids are zero-based; TutorialService adds one to each before sending it to the
		/// server.
		/// </summary>
		public int avatarId;
		public int hairId;
		public int cordeId;

		public int roomId;

		public string gender;

		public TutorialInput SetStatus(string nickname, string inviteCode ) {
			this.nickname = nickname;
			this.inviteCode = inviteCode;
			return this;
		}

		public TutorialInput SetAvatar( string gender, int avatarId, int hairId, int cordeId ) {
			this.gender = gender;
			this.avatarId = avatarId;
			this.hairId = hairId;
			this.cordeId = cordeId;
			return this;
		}

		public TutorialInput SetInterior( int roomId ) {
			this.roomId = roomId;
			return this;
		}

	}
}
