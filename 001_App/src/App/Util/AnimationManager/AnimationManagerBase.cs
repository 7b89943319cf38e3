/*
 * Empty abstract MonoBehaviour base shared by animation manager components.
 */
namespace App.Util.AnimationManager {

    public abstract class AnimationManagerBase : UnityEngine.MonoBehaviour {
	protected AnimationManagerBase(){}
    }
}
