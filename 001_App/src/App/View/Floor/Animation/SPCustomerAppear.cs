/*
 * Destroys its GameObject as soon as it is disabled, so deactivating the appearance effect removes
 * it for good.
 */
using UnityEngine;

namespace App.View.Floor.Animation
{
    public class SPCustomerAppear : MonoBehaviour
    {
        void OnDisable()
        {
            Destroy(gameObject);
        }
    }
}
