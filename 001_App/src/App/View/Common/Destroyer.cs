/*
 * Removes its game object on request: Destroy raises isDestroy and then destroys the object, while
 * Disable only deactivates it and leaves it in the scene.
 */
using UnityEngine;
 
namespace App.View.Common
{
    public class Destroyer : MonoBehaviour
    {
        /**
         * HideInInspectorはインスペクタを表示させないやつ
         * 最後のフレームで破棄するならtrueにして
         */
        [HideInInspector]
        public bool isDestroy;

        public void Destroy()
        {
            isDestroy = true;
            Destroy(gameObject);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }


}
