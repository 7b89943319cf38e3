/*
 * Test scene for avatar animations. OnLoad fetches the player's own user and binds its avatar to
 * the "MyAvatar" key. OnClick hides the clicked object and spawns a copy of OpenCloche under this
 * controller. The Play methods start single animations on MyAvatar.
 */
using UnityEngine;
using System.Collections;
using App.Controller;
using App.View.Common.Bind;

public class AnimationTraning : SceneController 
{
	public MyAvatarView MyAvatar;
	public GameObject OpenCloche;

    public override IEnumerator OnLoad(ControllerRequest req)
    {
        base.OnLoad(req);

        // The user request must finish before OwnUser is read, so the coroutine is yielded on
        // rather than only started.
        yield return StartCoroutine(App.Global.UserService.RequestOwnUser());

        dispatcher.Set("MyAvatar", App.Global.UserService.OwnUser.avatar);
        dispatcher.Notify();

        yield return true;
    }

    public void OnClick(GameObject sender)
    {
		Debug.Log("OnClick.");
		sender.gameObject.SetActive (false);

		GameObject obj = Instantiate(OpenCloche) as GameObject;
		// Assigning a parent keeps the world transform, so scale and position are then reset to
		// put the copy at the parent's origin at unit size.
		obj.transform.parent = transform;
		obj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		obj.transform.localPosition = new Vector3 (0, 0, 0);

		obj.SetActive (true);
	}

	public void Test()
	{
		Debug.Log ("test");
	}
	public void PlayStand()
	{
		MyAvatar.PlayAnimation (AvatarAnimation.STAND);
	}
	public void PlayFloric()
	{
		MyAvatar.PlayAnimation (AvatarAnimation.FROLIC);
	}
	public void PlayEat()
	{
		// The play count is set to 1 before EAT starts, so it plays once.
		MyAvatar.setPlayCount (1);
		MyAvatar.PlayAnimation (AvatarAnimation.EAT);
	}
}
