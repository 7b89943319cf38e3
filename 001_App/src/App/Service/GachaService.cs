/*
 * Loads the gacha home and a gacha's contents into cached fields and performs purchases, applying
 * their rewards to the client's other services. Each request waits on HttpClient, parses with
 * GetResult, and overwrites a cache only when a response was parsed. RequestResult also pushes
 * currency and content changes into Global services before storing the sorted result.
 */
namespace App.Service
{
    using App.Model.Gacha;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Util;

    public class GachaService : ServiceBase
    {
        protected GachaHome gachaHome;
        protected GachaCollection[] gachaCollectionList;
        protected GachaResult gachaResult;
        public GachaHome GachaHome{get { return this.gachaHome; }}
        public GachaCollection[] GachaCollectionList{ get { return this.gachaCollectionList; }}
        public GachaResult GachaResult{get { return this.gachaResult; }}

        public IEnumerator RequestHome()
        {
            string url = ServerConfig.ServerApiUrl + "/gacha/home";
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseHome response = client.GetResult<ResponseHome>();
            // A failed request keeps the previously loaded home; RequestCollectionList likewise
            // keeps the previous list.
            if (response != null)
            {
                this.gachaHome = response.result;
            }
        }

        public IEnumerator RequestCollectionList(int gachaId)
        {
            string url = ServerConfig.ServerApiUrl + "/gacha/contents?gacha_id=" + gachaId;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseCollectionList response = client.GetResult<ResponseCollectionList>();
            if (response != null)
            {
                this.gachaCollectionList = response.list;
            }
        }

        public IEnumerator RequestResult(GachaDetail gacha, string buyType)
        {
            // Raised before buying so the own user is reloaded later; the currency values are also
            // patched below from the response.
            Global.UserService.ReloadOwnUser = true;
            // Each purchase URL carries a token from StringHelper.GetToken along with the gacha id
            // and buy type.
            string url = string.Format("/gacha/buy?gacha_id={0}&buy_type={1}&token={2}", gacha.id, buyType, global::Util.StringHelper.GetToken());
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseResult response = client.GetResult<ResponseResult>();
            if (response != null)
            {
                // Rewards are applied only for a non-null, successful result; diamond and peco are
                // set to the server's totals, not added to.
                if ((response.result != null) && response.result.isSuccess())
                {
                    Global.UserService.OwnUser.diamond = response.result.currentDiamond;
                    Global.UserService.OwnUser.peco = response.result.currentPeco;
                    foreach (GachaCollection content in response.result.contents)
                    {
                        // Contents flagged isPresent are skipped here. The rest are routed by type
                        // to the recipe, closet or interior services, and any other type is not
                        // applied.
                        if (!content.isPresent)
                        {
                            if (content.isRecipe())
                            {
                                // The recipe paginator and cache are cleared before the recipe is
                                // marked as learned.
                                Global.RecipeService.Paginator.Clear();
                                Global.RecipeService.ClearCache();
                                Global.UserRecipeService.learningRecipe(content.contentId);
                            }
                            else if (content.isAvatar())
                            {
                                Global.UserClosetService.AddUserCloset(content.contentId, 1);
                            }
                            else if (content.isInterior())
                            {
                                Global.InteriorItemService.AddAcquiredItem(content);
                            }
                        }
                    }
                }
                // Stored even when not successful or null; the caller shows a null result as a
                // failed draw.
                this.gachaResult = response.result;
                if (this.gachaResult != null)
                {
                    // Sorted in place after being stored, so callers reading GachaResult see the
                    // order RaritySortHigh leaves.
                    this.gachaResult.RaritySortHigh();
                }
            }
        }

        protected class ResponseHome
        {
            public GachaHome result;
        }

        protected class ResponseCollectionList
        {
            public GachaCollection[] list;
        }

        protected class ResponseResult
        {
            public GachaResult result;
        }
    }
}
