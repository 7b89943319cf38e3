/*
 * Loads the food master and bonus food lists from the server, indexes food by id, and builds the
 * recipe lists shown for purchase. RequestFoodMaster replaces both lists and rebuilds the id
 * dictionary that getFoodData reads. getPurchasableList filters master foods by category and
 * learning type and skips recipes the user already owns. getListByPurchase then splits that result
 * into learnable and not learnable groups. Lookups go through Global.FoodMasterService and
 * Global.UserRecipeService, so those shared services must be set up and loaded first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Model;
using App.Model.Master;
using App.Model.Feature;
using App.Model.Recipe;

namespace App.Service
{
    public class FoodMasterService
    {
        protected class ResponseFoodMaster
        {
            public List<FoodMaster> food;
            public List<FeatureBonusFood> bonusFood;
        }
        protected List<FoodMaster> m_listFoodMaster = new List<FoodMaster>();
        protected List<FeatureBonusFood> m_listBonusFoodMaster = new List<FeatureBonusFood>();
        protected Dictionary<int, FoodMaster> m_dicFoodMaster = new Dictionary<int, FoodMaster>();

        public IEnumerator RequestFoodMaster()
        {
            // The queue entry is pushed before the call and popped after it, so the queue stays
            // non-empty while the master request is in flight.
            AppInitialize.apiWaitQueue.Enqueue("1");

            string url = "/master/food";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            AppInitialize.apiWaitQueue.Dequeue();
            ResponseFoodMaster response = client.GetResult<ResponseFoodMaster>();

            if(response != null) {
                this.m_listFoodMaster = response.food;
                this.m_listBonusFoodMaster = response.bonusFood;
                // The dictionary is rebuilt only on a parsed reply, and a null reply keeps the
                // previous lists and lookup.
                resettingFoodMasterDictionary();
            } else {
                yield break;
            }
        }

        public void resettingFoodMasterDictionary()
        {
            // Dictionary.Add throws on a repeated key, so two master rows with the same food_id
            // stop the rebuild with an exception.
            this.m_dicFoodMaster = new Dictionary<int, FoodMaster>();
            foreach (FoodMaster foodMas in this.m_listFoodMaster)
            {
                this.m_dicFoodMaster.Add(foodMas.food_id, foodMas);
            }
        }
        public FoodMaster getFoodData(int food_id)
        {
            if (this.m_dicFoodMaster.ContainsKey(food_id))
            {
                return this.m_dicFoodMaster[food_id];
            }
            else
            {
                return null;
            }
        }

        public FeatureBonusFood[] getBonusFoods()
        {
            if (this.m_listBonusFoodMaster == null)
            {
                return null;
            }
            else
            {
                return this.m_listBonusFoodMaster.ToArray();
            }
        }
        public class PurchaseRecipes
        {
            public List<Recipes> m_listLearnable = new List<Recipes>();
            public List<Recipes> m_ListNotLearnable = new List<Recipes>();
        }
        public PurchaseRecipes getListByPurchase(int category, int sort)
        {
            PurchaseRecipes purchaseRecipes = new PurchaseRecipes();
            List<Recipes> listRecipes = getPurchasableList(category, sort);
            foreach (Recipes recipes in listRecipes)
            {
                // Open foods whose unlock level is not yet reached are dropped, whatever their
                // master conditions are.
                if (recipes.food.IsOpen && !recipes.CanUnlockLevel())
                {
                    continue;
                }
                FoodMaster foodMas = Global.FoodMasterService.getFoodData(recipes.food_id);
                if (foodMas == null)
                {
                    continue;
                }
                bool isMasterdConditions = foodMas.isMasterRequiredRecipes();
                // Secret foods stay hidden until their master recipe conditions are met.
                if (recipes.food.IsSecret && !isMasterdConditions)
                {
                    continue;
                }
                // A recipe is learnable only when it has both the master conditions and the unlock
                // level. For example, a closed food whose conditions are met but whose level
                // cannot be unlocked goes to not learnable.
                if (isMasterdConditions && recipes.CanUnlockLevel())
                {
                    purchaseRecipes.m_listLearnable.Add(recipes);
                }
                else
                {
                    purchaseRecipes.m_ListNotLearnable.Add(recipes);
                }
            }
            return purchaseRecipes;
        }

        public List<Recipes> getPurchasableList(int category, int sort)
        {
            List<Recipes> recipesAll = new List<Recipes>();
            FeatureBonusFood[] bonusFoodList = null;
            bool isBonusEnabled = false;
            if (category == (int)App.Domain.RecipeCategory.Bonus)
            {
                bonusFoodList = Global.FoodMasterService.getBonusFoods();
                // The Bonus category comes out empty when there are no bonus foods, because every
                // master row is then skipped below.
                isBonusEnabled = (bonusFoodList != null && bonusFoodList.Length > 0) ? true : false;
            }
            foreach (FoodMaster foodMas in this.m_listFoodMaster)
            {
                if (category == (int)App.Domain.RecipeCategory.Bonus)
                {
                    if (!isBonusEnabled)
                    {
                        continue;
                    }
                    bool found = bonusFoodList.Any(food => food.foodId == foodMas.food_id);
                    if (!found) continue;
                }
                else if (category != (int)App.Domain.RecipeCategory.ALL && foodMas.category != category)
                {
                    continue;
                }
                if (!foodMas.isPurchasableLearningType())
                {
                    continue;
                }
                UserRecipe userRecipe = Global.UserRecipeService.getUserRecipe(foodMas.food_id);
                if (userRecipe != null)
                {
                    continue;
                }
                Recipes recipes = Global.UserRecipeService.createRecipes(foodMas.food_id);
                recipesAll.Add(recipes);
            }
            // Every sort value except Swap applies Recipes.StableSort, and Swap keeps the master
            // list order.
            if (sort != (int)App.Model.Recipe.Sort.Swap)
            {
                Recipes.StableSort(recipesAll);
            }
            return recipesAll;
        }
    }
}
