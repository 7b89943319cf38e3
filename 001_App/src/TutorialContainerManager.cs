/*
 * Switches a tutorial container between normal, small and hidden. Awake starts it hidden. NONE
 * turns off every object listed on an attached UIToggledObjects, while NORMAL and SMALL set the
 * toggle on or off.
 */
using UnityEngine;

public class TutorialContainerManager : MonoBehaviour
{
	public enum TutorialContainerMode
	{
		NORMAL,
		SMALL,
		NONE
	}
	
	[System.Serializable]
	public class TutorialContainerScale
	{
		public float scale;
	}
	
	public TutorialContainerMode mode;
	
	[SerializeField]
	protected UIToggle toggle;
	
	[SerializeField]
	protected App.View.Common.Bind.AvatarViewBase avatar;
	[SerializeField]
	protected GameObject[] avatarParents;

	public delegate void OnAnimeComplete();
	private OnAnimeComplete animeComplete;
	/// <summary>
	/// Subscriptions are forwarded to the private animeComplete delegate.
	/// </summary>
	public event OnAnimeComplete onAnimeComplete{
	    add{ this.animeComplete+=value;}
	    remove{ this.animeComplete-=value;}
	}

	void Awake()
	{
		SetMode(TutorialContainerMode.NONE);
	}
	
	public void SetMode(TutorialContainerMode setMode)
	{
		ChangeMode(setMode);
	}
	
	private void ChangeMode(TutorialContainerMode setMode)
	{	
		mode = setMode;
		if(setMode == TutorialContainerMode.NONE){
			// NONE bypasses the toggle and turns off both the activate and the deactivate objects,
			// so neither state shows.
			var toggledObject = this.GetComponent<UIToggledObjects>();
			if(toggledObject != null){
				foreach(var obj in toggledObject.activate){
					obj.SetActive(false);
				}
				foreach(var obj in toggledObject.deactivate){
					obj.SetActive(false);
				}
			}
		}else{
			// NORMAL sets the toggle to true; SMALL sets it to false.
			toggle.value = mode == TutorialContainerMode.NORMAL ? true : false;
		}
	}
}
