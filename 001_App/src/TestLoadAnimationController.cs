/*
 * Test scene that, on load, adds instances of twenty kitchen animation types under the kitchen
 * object and the empty-food animation under the floor object, then lays both out. Every call
 * places its animation at zero position and unit scale under the given parent, and the floor call
 * also passes a thumbnail image location. Reposition on each UITable runs only after all children
 * are added, so each table arranges them in one pass.
 */
using System.Collections;

using App.Controller;
using App.Util;
using UnityEngine;

public class TestLoadAnimationController : SceneController {

    public GameObject kitchen;

    public GameObject floor;

    public override IEnumerator OnLoad(ControllerRequest request)
    {
        // The cooking group covers boil, boilwater, cool, decorate, gril, mix and steam; the
        // cookwait group below repeats the same seven.
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_BOIL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_BOILWATER, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_COOL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_DECORATE, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_GRIL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_MIX, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKING_STEAM, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_BOIL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_BOILWATER, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_COOL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_DECORATE, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_GRIL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_MIX, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_COOKWAIT_STEAM, kitchen,
            Vector3.zero,
            Vector3.one);
        // The remaining six kitchen types follow, each added once with the same position and
        // scale.
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_CLEANUP, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_DEKIBAEUP, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_HITOTEMA_FAIL, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_LEVELUP, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_SERVE, kitchen,
            Vector3.zero,
            Vector3.one);
        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.KITCHEN_STOVE_EMPTY, kitchen,
            Vector3.zero,
            Vector3.one);
        // Called after all twenty kitchen children exist, so the table arranges every one of them
        // rather than only those added earlier.
        kitchen.GetComponent<UITable>().Reposition();

        SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.FLOOR_FOOD_EMPTY, floor,
          Vector3.zero,
          Vector3.one, 
          "http://cdn.example/v1/@noop/bkrsn/resources/thumbnails/foods/4.png");
        // The floor is laid out separately because it is a different table from the kitchen.
        floor.GetComponent<UITable>().Reposition();

        // Yielding 0 waits one frame before OnLoad completes, giving the added objects a frame to
        // start.
        yield return 0;
    }
}
