using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
// ReSharper disable once CheckNamespace
namespace App.Util.Avatar
{
    /// <summary>
    /// 옷장으로, 아바타를 관리("입기","벗기")함.
    /// </summary>
    public class Closet
    {
        /// <summary>
        /// defaultAvatar supplies fallback parts, initAvatar is the state on entry used by Reset,
        /// and fittingAvatar is the working copy.
        /// </summary>
        protected App.Model.UserAvatar defaultAvatar;
        protected App.Model.UserAvatar initAvatar;
        protected App.Model.UserAvatar fittingAvatar;

        public Closet(App.Model.UserAvatar avatar)
        {
            defaultAvatar = avatar.GetDefault();
            Init(avatar);
        }

        public App.Model.UserAvatar FittingAvatar { get { return fittingAvatar; } }

        /// <summary>
        /// 초기화
        /// 클로젯 입장시 유저의 아바타 정보로 변경. Closet 생성 전에 호출함. 최초1회
        /// </summary>
        public void Init(App.Model.UserAvatar avatar)
        {
            this.initAvatar = avatar;
            // Try-on changes go to a copy, so initAvatar stays intact for Reset.
            this.fittingAvatar = avatar.SimpleCopy();
        }

        /// <summary>
        /// 부위항목 교체
        /// 교체된 항목으로 fittingAvatar 갱신
        /// 교체할 TYPE과 기본착용이 필요한 장비의 리스트 return
        /// </summary>
        /// <param name="type">교체할 아이템 TYPE</param>
        /// <param name="id">교체할 아이템 ID</param>
        public Dictionary<string, List<string>> Puton(string type, string id)
        {
            var rootType = App.Model.UserAvatar.GetRootCategory(type);
            var addedRemoveList = new Dictionary<string, List<string>> { { "Added", new List<string>() }, { "Removed", new List<string>() } };
            var addList = new List<string>();
            var removeList = new List<string>();
            fittingAvatar.SetIsUseHat(type);
            var exclusiveList = new List<string>();
            // Exclusive types are cleared before ChangeParts so the new item is not removed by
            // them.
            if (fittingAvatar.TryGetExclusiveTypes(type, out exclusiveList))
            {
                foreach (var exclusiveType in exclusiveList)
                {
                    RemoveParts(exclusiveType, removeList);
                }
            }

            fittingAvatar.ChangeParts(type, id);
            addList.Add(id);
            // Default pieces are filled in only when the current clothes fail IsSatisfiedClothes.
            if (!fittingAvatar.IsSatisfiedClothes())
            {
                // Unless the item's root category is 204, the 204 part matching the user's gender
                // gets a default and the other 204 part is removed.
                if (rootType != "204")
                {
                    // 아우터 없으면 상의와 한벌옷을 적용시킨다.
                    if (Global.UserService.OwnUser.isMale)
                    {
                        // With existsWhenReturn true, a piece already worn is kept rather than
                        // replaced.
                        TryChangeDefaultParts("20401", addList, true);
                        RemoveParts("20402", removeList);
                    }
                    else
                    {
                        TryChangeDefaultParts("20402", addList, true);
                        RemoveParts("20401", removeList);
                    }
                }

                // 하의와 한벌옷 둘다 없으면 바지를 적용시킨다.
                if (rootType != "203" && !fittingAvatar.ExistsParts("20301"))
                {
                    TryChangeDefaultParts("20301", addList, true);
                }

                // 신발을 무조건 적용시킨다.
                TryChangeDefaultParts("20501", addList, true);
            }

            addedRemoveList["Added"] = addList;
            addedRemoveList["Removed"] = removeList;
            return addedRemoveList;
        }

        /// <summary>
        /// TryChangeDefaultParts
        /// Parts를 기본장비로 변경. 
        /// 변경성공 true
        /// existsWhenReturn:아이템이 착용 돼있는상태인지 확인
        /// </summary>
        protected bool TryChangeDefaultParts(string type, List<string> addedList = null, bool existsWhenReturn = false)
        {
            // With existsWhenReturn, an occupied slot is left alone. Without it, the slot is
            // overwritten with the default.
            if (existsWhenReturn && fittingAvatar.ExistsParts(type))
            {
                return false;
            }

            var defaultParts = defaultAvatar.GetParts(type);
            fittingAvatar.ChangeParts(type, defaultParts);

            if (null != addedList)
            {
                addedList.Add(defaultParts);
            }
            return true;
        }

        /// <summary>
        /// RemoveParts
        /// 장비 착용해제.
        /// </summary>
        protected void RemoveParts(string type, List<string> removedList = null)
        {
            fittingAvatar.ChangeParts(type, null);
            if (null != removedList)
            {
                removedList.Add(type);
            }
        }
        /// <summary>
        /// 부위항목 벗기기
        /// 벗겨진 항목으로 fittingAvatar 갱신
        /// 벗긴TYPE과 기본착용이 필요한 장비의 리스트 return
        /// </summary>
        /// <param name="type">교체할 아이템 TYPE</param>
        public Dictionary<string, List<string>> Putoff(string type)
        {
            var rootType = App.Model.UserAvatar.GetRootCategory(type);
            var addedRemoveList = new Dictionary<string, List<string>>() { { "Added", new List<string>() }, { "Removed", new List<string>() } };
            var addList = new List<string>();
            var removeList = new List<string>();
            // The hat flag is updated from the type before the part is removed.
            fittingAvatar.ReverseIsUseHat(type);
            // 옷을 해제한다.
            RemoveParts(type, removeList);

            // 상의, 하의 한벌옷이 빠진 경우 기본 아이템을 부착한다.
            if (rootType == "202" || rootType == "203" || rootType == "204")
            {
                // 하의 빠지는 경우 우선 바지도 같이 부착
                if (rootType != "204")
                {
                    TryChangeDefaultParts("20301", addList, true);
                }

                // 상의 빠지는 경우 우선
                if (rootType != "203")
                {
                    if (Global.UserService.OwnUser.isMale)
                    {
                        TryChangeDefaultParts("20401", addList, true);
                        RemoveParts("20402", removeList);
                    }
                    else
                    {
                        TryChangeDefaultParts("20402", addList, true);
                        RemoveParts("20401", removeList);
                    }
                }

                TryChangeDefaultParts("20501", addList, true);
            }
            else
            {
                TryChangeDefaultParts(type, addList);
            }

            addedRemoveList["Added"] = addList;
            addedRemoveList["Removed"] = removeList;
            return addedRemoveList;
        }

        /// <summary>
        /// 부위항목 모두 초기상태로 복귀
        /// fittingAvatar 갱신
        /// </summary>
        public void Reset()
        {
            // Copies again, so later try-ons do not alter initAvatar.
            fittingAvatar = initAvatar.SimpleCopy();
        }

        /// <summary>
        /// 특정항목 초기상태로 복구
        /// </summary>
        public void Reset(string type)
        {
            // Restores one slot only. No exclusivity or default fill-in is applied.
            fittingAvatar.ChangeParts(type, initAvatar.GetParts(type));
        }

        protected string GetRevertParts(string type)
        {
            // When the entry state has nothing in this slot, the default part is used instead.
            var revertItem = initAvatar.GetParts(type);
            if (string.IsNullOrEmpty(revertItem))
            {
                revertItem = defaultAvatar.GetParts(type);
            }
            return revertItem;
        }
    }
}
