/*
 * Food master record whose methods derive per-level figures from rank and grow type. getGrowRate
 * fits a curve that is 100 at level 1 and reaches the rank's maximum rate at getMaxLevel. Count,
 * cost and price scale by that rate, and profit per item and a combined power come from those.
 * getCookTime turns power into a cook time in seconds. Separate lookups give level thresholds,
 * experience from getting the recipe, and checks on learning type and required foods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Model.Master
{
    /// <summary>
    /// 料理マスタ
    /// </summary>
    public class FoodMaster : ModelBase
    {
        /// <summary>料理ＩＤ</summary>
        public int food_id;
        /// <summary>名称</summary>
        public string name;
        /// <summary>ランク</summary>
        public int rank;
        /// <summary>料理カテゴリ</summary>
        public int category;
        /// <summary>ラーニング条件区分。normal:ふつの料理。materials:必須料理から。open:最初からみえている料理。secret:買える料理。full_ingredients:ミッションが条件</summary>
        public string learning_type;
        /// <summary>調理タイプ。0:お手軽。1:本格調理</summary>
        public int cook_type;
        /// <summary>成長タイプ。 1:ゆっくり成長 2:標準成長 3:どんどん成長</summary>
        public int grow_type;
        /// <summary>必要レベル</summary>
        public int unlock_level;
        /// <summary>調理時間の倍率</summary>
        public double performance;
        /// <summary>レベル1のときの原価</summary>
        public double cost;
        /// <summary>レベル1のときの料金</summary>
        public double price;
        /// <summary>ぺこでの購入価格</summary>
        public int peco;
        /// <summary>レベル1の商品数</summary>
        public int num;
        /// <summary>基本調理時間（秒）</summary>
        public int cook_time_sec;
        /// <summary>説明文</summary>
        public string comment;
        /// <summary>必須料理１</summary>
        public int req_food_1;
        /// <summary>必須料理２</summary>
        public int req_food_2;
        /// <summary>必須料理３</summary>
        public int req_food_3;
        /// <summary>カテゴリ名称</summary>
        public string category_name;
        /// <summary>料理表示ID</summary>
        public int food_disp_id;

        public bool isPurchasableLearningType()
        {
            // The comparison is case-sensitive. Learning types other than these three, such as
            // materials or full_ingredients, are not purchasable.
            if (this.learning_type == "normal" || this.learning_type == "open" || this.learning_type == "secret")
            {
                return true;
            }
            return false;
        }

        public List<int> getRequiredFoodIds()
        {
            List<int> list = new List<int>();
            // A value of 0 marks an empty slot, so between 0 and 3 ids are returned.
            if (this.req_food_1 != 0)
            {
                list.Add(this.req_food_1);
            }
            if (this.req_food_2 != 0)
            {
                list.Add(this.req_food_2);
            }
            if (this.req_food_3 != 0)
            {
                list.Add(this.req_food_3);
            }
            return list;
        }

        public bool isMasterRequiredRecipes()
        {
            // A normal food passes at once, and so does a food with no required foods. Otherwise,
            // every required food must exist in the user's recipes, and the object from
            // createRecipes must report is_master.
            if (this.learning_type == "normal")
            {
                return true;
            }
            List<int> list = this.getRequiredFoodIds();
            if (list.Count == 0)
            {
                return true;
            }
            foreach (int requiredFoodId in list)
            {
                if (Global.UserRecipeService.getUserRecipe(requiredFoodId) == null)
                {
                    return false;
                }
                if (!Global.UserRecipeService.createRecipes(requiredFoodId).is_master)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>料理に設定可能な最大レベル</summary>
        public int getMaxLevel()
        {
            int result;
            // Ranks 1 to 5 map to rank + 2. Any other rank gives 8.
            switch (this.rank)
            {
                case 1:
                    result = 3;
                    break;
                
                case 2:
                    result = 4;
                    break;
                
                case 3:
                    result = 5;
                    break;
                
                case 4:
                    result = 6;
                    break;
                
                case 5:
                    result = 7;
                    break;
                
                default:
                    result = 8;
                    break;
            }
            return result;
        }

        public int getLevelStartCookNum(int level)
        {
            // Cumulative thresholds per level. Each value equals getNextLevelExp of the level
            // below: for example, level 3 starts at 9, the same as getNextLevelExp(2).
            switch (level)
            {
                case 1:
                    return 0;
                case 2:
                    return 4;
                case 3:
                    return 9;
                case 4:
                    return 16;
                case 5:
                    return 25;
                case 6:
                    return 37;
                case 7:
                    return 52;
                default:
                    return 0;
            }
        }

        public int getNextLevelExp(int level)
        {
            // Level 7 and above fall to the default 0.
            switch (level)
            {
                case 1:
                    return 4;
                case 2:
                    return 9;
                case 3:
                    return 16;
                case 4:
                    return 25;
                case 5:
                    return 37;
                case 6:
                    return 52;
                default:
                    return 0;
            }
        }

        public double getNumGrowMaxRate()
        {
            double result;
            // Percentages used as the curve's top value in getGrowRate. Ranks outside 1 to 5 get
            // 0.0.
            switch (this.rank)
            {
                case 1:
                    result = 115.0;
                    break;
                case 2:
                    result = 112.0;
                    break;
                case 3:
                    result = 109.0;
                    break;
                case 4:
                    result = 106.0;
                    break;
                case 5:
                    result = 102.0;
                    break;
                default:
                    result = 0.0;
                    break;
            }
            return result;
        }

        public double getProfitGrowMaxRate()
        {
            double result;
            switch (this.rank)
            {
                case 1:
                    result = 130.0;
                    break;
                case 2:
                    result = 128.0;
                    break;
                case 3:
                    result = 125.0;
                    break;
                case 4:
                    result = 123.0;
                    break;
                case 5:
                    result = 120.0;
                    break;
                default:
                    result = 0.0;
                    break;
            }
            return result;
        }

        public int getNumExpByRecipeGet()
        {
            int result;
            switch (this.rank)
            {
                case 1:
                    result = 3;
                    break;
                case 2:
                    result = 8;
                    break;
                case 3:
                    result = 40;
                    break;
                case 4:
                    result = 150;
                    break;
                case 5:
                    result = 250;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        public int getCookTime(int level)
        {
            // A nonzero cook_time_sec overrides only level 1. Other levels use the formula, which
            // is in minutes, scaled by performance, rounded up to whole minutes and then
            // multiplied by 60.
            if (level == 1 && this.cook_time_sec != 0)
            {
                return this.cook_time_sec;
            }
            double defaultCookTime = this.getDefaultCookTime(level);
            defaultCookTime *= this.performance;
            return (int)Math.Ceiling(defaultCookTime) * 60;
        }

        public double getDefaultCookTime(int level)
        {
            double power = this.getPower(level);
            // Worked example: num 10, cost 100, price 200 at level 1, where the rate is 1.0, gives
            // profit 10.0 and power² = 100 + 1.8² = 103.24. That yields 0.0679 × 103.24 + 3.2497 ≈
            // 10.26, so with performance 1.0 getCookTime returns 11 × 60 = 660.
            double num = 0.0679*Math.Pow(power, 2.0) + 3.2497;
            return num;
        }

        public double getPower(int level)
        {
            double num = Math.Sqrt(Math.Pow(this.getNum(level), 2.0) + Math.Pow(this.getProfit(level) * 0.18, 2.0));
            return num;
        }

        public double getProfit(int level)
        {
            double num = this.getPrice(level) - this.getCost(level);
            // Profit per item is rounded to one decimal place, from a cost and price that are each
            // rounded up.
            return Math.Round(num / this.getNum(level), 1);
        }

        public double getCost(int level)
        {
            double num = this.cost * this.getProfitGrowRate(level);
            return Math.Ceiling(num);
        }

        public double getPrice(int level)
        {
            double num = this.price * this.getProfitGrowRate(level);
            return Math.Ceiling(num);
        }

        public double getNum(int level)
        {
            double num = this.num * this.getNumGrowRate(level);
            return Math.Ceiling(num);
        }

        ///<summary>
        ///商品数の成長補正の倍率
        ///</summary>
        public double getNumGrowRate(int level)
        {
            double maxRate = this.getNumGrowMaxRate();
            double growRate = this.getGrowRate(level, maxRate);
            return growRate / 100.0;
        }

        ///<summary>
        ///利益の成長補正の倍率
        ///</summary>
        public double getProfitGrowRate(int level)
        {
            double maxRate = this.getProfitGrowMaxRate();
            double growRate = this.getGrowRate(level, maxRate);
            return growRate / 100.0;
        }

        ///<summary>
        ///補正を計算する
        ///</summary>
        ///<param name="level">その料理のレベル</param>
        ///<param name="max_rate">その料理のレアリティから来るmaxRete</param>
        public double getGrowRate(int level, double max_rate)
        {
            // Grow types 1, 2 and 3 give exponents 0.5, 1 and 2, and any other grow type keeps
            // 1.0. A smaller exponent front-loads the growth.
            double power = 1.0;
            switch (this.grow_type)
            {
                case 1:
                    power = 0.5;
                    break;
                case 2:
                    power = 1.0;
                    break;
                case 3:
                    power = 2.0;
                    break;
            }
            double minLevelNum = 1.0;
            double yMin = 100.0;
            int maxLevelNum = this.getMaxLevel();
            // Fits y = a·level^power + b through (1, 100) and (max level, max_rate). For example,
            // rank 3 (max level 5, count rate 109) with grow type 2 gives a = 9/4 = 2.25 and b =
            // 97.75. Level 3 is then 104.5, which getNumGrowRate returns as 1.045.
            double a = (max_rate - yMin) / (Math.Pow((double)maxLevelNum, power)-(Math.Pow(minLevelNum, power)));
            double b = yMin - a * Math.Pow(minLevelNum, power);
            double num = a * Math.Pow((double)level, power) + b;
            return Math.Round(num, 2);
        }
    }
}
