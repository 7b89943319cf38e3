/*
 * Carries the feature rewards attached to a feature recipe floor event.
 */
using System.Collections.Generic;
using App.Model.Feature;
using App.Service.AssetBundle;

namespace App.Model.Floor.Events
{
    public class FeatureRecipe : ModelBase
    {
        public List<FeatureReward> rewards;
    }
}
