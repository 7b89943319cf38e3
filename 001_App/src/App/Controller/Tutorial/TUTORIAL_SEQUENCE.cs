namespace App.Controller.Tutorial
{
	/// <summary>
	/// The panels of the first tutorial in the order shown; the value is the sequence number,
	/// counted from 1.
	/// </summary>
	public enum TUTORIAL_SEQUENCE
	{
		POST = 1,
		LETTER,
		INPUT_PROFILE,
		OPEN_LETTER,
		SETTING_INTERIOR,
		SETTING_GENDER,
		SETTING_BASE_AVATAR,
		SETTING_HAIR,
		SETTING_CORDE,
		APPLOVE_AVATAR,
		PICTURE,
		FINISH_INITIALIZE,
	}
}
