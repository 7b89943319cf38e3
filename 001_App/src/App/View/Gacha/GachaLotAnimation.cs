/*
 * Creates the gacha reveal animation under this object. Initialize replaces any earlier instance
 * with a new one from the happy-bag or the normal prefab and starts it with the top controller's
 * data.
 */
using UnityEngine;
using App.Controller.Gacha;

namespace App.View.Gacha
{
  public class GachaLotAnimation : ViewBase
  {
    [SerializeField]
    protected GachaTopController gachaTopController;
    [SerializeField]
    private GameObject gachaAnimationPrefab;
    [SerializeField]
    private GameObject gachaAnimationHappyBagPrefab;
    private GachaAnimationController gachaAnimationController;

    public override void Start()
    {
      base.Start();
    }

    public void Initialize()
    {
      // Destroyed first so that only one reveal animation exists at a time.
      if ( gachaAnimationController != null )
      {
        Destroy(gachaAnimationController.gameObject);
      }
      GameObject obj = Instantiate(GetGachaAnimation()) as GameObject;
      gachaAnimationController = obj.GetComponent<GachaAnimationController>();
      gachaAnimationController.transform.parent = transform;
      // The new instance sits 80 units below this object's origin.
      gachaAnimationController.transform.localPosition = Vector3.down * 80.0f;
      gachaAnimationController.transform.localScale = Vector3.one;
      // Called after placement because StartInitialize starts the intro clip at once.
      gachaAnimationController.StartInitialize(gachaTopController);
    }

    private GameObject GetGachaAnimation()
    {
      // The prefab choice uses the top controller's GachaDetail, while the controller picks its
      // clip names from gachaResult.gacha.
      if ( gachaTopController.GachaDetail.isLucky() )
      {
        return gachaAnimationHappyBagPrefab;
      }
      else
      {
        return gachaAnimationPrefab;
      }
    }
  }
}
