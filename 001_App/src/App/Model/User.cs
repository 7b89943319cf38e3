/*
 * Holds one player's profile, currencies, level progress, stamina and kitchen state (stoves and
 * tables) as public fields, and derives counts, ratios and eligibility checks from them. Level and
 * experience math looks up chef-tree records from Global.MasterService by level. Two helpers
 * briefly overwrite the level field to query another level, then put it back. Writing through the
 * Stamina property, rather than the raw field, raises the static stamina events and starts or
 * stops the shared auto-recovery singleton. Stamina timing and diamond cost both use a fixed 180
 * seconds per stamina point.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using App.Model.Kitchen;
using App.Model.Floor;
using App.Model.Master;
using App.Model.Interior;
using App.Util;

namespace App.Model
{
    public class User : ModelBase
    {
        public const string GENDER_MALE = "male";
        public const string GENDER_FEMALE = "female";

        /// <summary>
        /// Compared against uid by IsMio.
        /// </summary>
        public const int UID_MIO = 1;

        // ==============================
        // フィールド 
        // ==============================
        public int uid;
        public string guid;
        public string status;
        public string tutorial_step;
        public string gender;
        public string nickname;
        public string title_name;
        public string rstn_name;
        public string profile; //　プロフィール文
        public string like_color;
        public string like_recipe;
        /// <summary>
        /// Every chef-tree lookup reads this field, including GetCurrentChefTreeRecord, so changing
        /// it changes every relative-experience result.
        /// </summary>
        public int level;
        public int exp;
        public int next_exp;
        public int peco;   // お財布
        public int diamond;   // 魔法石
        public int appetite;  // 割引券
        /// <summary>
        /// Raw backing value for Stamina; assigning this field directly skips both events and the
        /// auto-recovery Play/Stop step.
        /// </summary>
        public int stamina;
        /// <summary>
        /// TryLevelup overwrites this from the chef-tree record of the new level.
        /// </summary>
        public int max_stamina;
        public int friend_num;
        public int max_friend_num; // 最大フレンド数
        public int recipe_num;
        public int closet_num;
        public int room_num;
        public int avatar_num;
        public int interior_num;
        public string invite_code; // 招待コード
        public bool is_friend; // フレンド状態
        public string friend_status; // フレンド承認状態 未承認=wait
        public int num_waiting;   // フレンド承認待ち数
        public int num_unread_bbs; // フレンド掲示板に未開封の新着書き込みがある数
        public int install_ts;
        public UserAvatar avatar; // 現在のアイテム装備状態
        public Rooms rooms;
        /// <summary>
        /// The count properties treat null as zero, but Serve dereferences the list directly, so it
        /// must be non-null there.
        /// </summary>
        public List<Stove> stoves;  // コンロ状態
        /// <summary>
        /// table_num tolerates null, but isCanEat and GetConsumeStamina iterate it directly and
        /// need it non-null.
        /// </summary>
        public Table[] tables;
        public int next_stamina_recover_remain_time; // スタミナ回復時刻まで残り秒数
        public int is_connected_facebook; // facebook連携状態
        public bool is_fox_day; //狐記念日を表示。リアルタイムで時間に応じて切り替えていくため、trueが帰ってきてもログイン直後とは限らない
        public int current_chapter_id;
        public int current_story_id;
        public AppType app_type;

        /// <summary>
        /// Cache for the auto-recovery singleton; filled on first use by the StaminaAutoRecovery
        /// property.
        /// </summary>
        private App.Util.AppStaminaAutoRecovery staminaAutoRecovery;
        /// <summary>
        /// Static, so a handler receives notifications from whichever User instance has its Stamina
        /// set.
        /// </summary>
        public static event Action OnUpdateStaminaMax;
        public static event Action<int> OnDecreaseStamina;

        public int Stamina
        {
            get { return stamina; }
            // The events are raised before the field is assigned, so the decrease check compares
            // the new value against the old one.
            set
            {
                // Fires whenever the new value reaches the maximum, including when stamina was
                // already full.
                if ( value >= max_stamina && OnUpdateStaminaMax != null)
                {
                    // 回復させて満タンになった時	
                    OnUpdateStaminaMax();
                }
                // The argument is the time from the new value to full at 180 seconds per point,
                // e.g. max 30 and new value 25 gives 5 * 180 = 900.
                if ( value < stamina && OnDecreaseStamina != null )
                {
                    // スタミナが減ったらコントローラーを通知
                    OnDecreaseStamina( StaminaFullRemainingSeconds(value) );
                }

                // セットして
                stamina = value;

                //満タンになったらストップさせる
                AppStaminaAutoRecovery uiStamina = StaminaAutoRecovery;
                // The singleton lookup can come back null, in which case only the field and the
                // events are updated.
                if (uiStamina != null)
                {
                    // IsStaminaFull reads the value just assigned, so recovery runs while below
                    // the maximum and stops at or above it.
                    if (!this.IsStaminaFull())
                    {
                        uiStamina.Play();
                    }
                    else
                    {
                        uiStamina.Stop();
                    }
                }
            }
        }

        public int FriendNum
        {
            get { return friend_num; }
        }

        public int MaxFriendNum
        {
            get { return max_friend_num; }
        }

        // ==============================
        // プロパティ 
        // ==============================
        public bool isMale
        {
            // Case-insensitive comparison; gender must be non-null or ToLower throws.
            get { return this.gender.ToLower() == GENDER_MALE.ToLower(); }
        }

        public bool isFemale
        {
            get { return this.gender.ToLower() == GENDER_FEMALE.ToLower(); }
        }

        private AppStaminaAutoRecovery StaminaAutoRecovery
        {
            get
            {
                // While the singleton lookup returns null, every access retries it.
                if (this.staminaAutoRecovery == null)
                {
                    this.staminaAutoRecovery = SySingleton<AppStaminaAutoRecovery>.GetInstance();
                }
                return this.staminaAutoRecovery;
            }
        }

        /// <summary>
        /// コンロ数
        /// </summary>
        public int stove_num
        {
            get {
                if (this.stoves == null)
                {
                    return 0;
                }
                return this.stoves.Count;
            }
        }

        /// <summary>
        /// 料理を追加できるコンロ数
        /// </summary>
        public int available_stove_num
        {
            get
            {
				// stove_num returns 0 for a null list, so the foreach below never runs on null.
				if (this.stove_num <= 0)
				{
                    return 0;
                }
                
                int num = 0;
                foreach (Stove stove in this.stoves)
                {
                    // Stoves that are empty or still being added are skipped, so only the
                    // remaining stoves are counted.
                    if (stove.IsEmpty() || stove.IsAdding())
                    {
                        continue;
                    }
                    num++;
                }
                return num;
            }
        }

        /// <summary>
        /// テーブル数
        /// </summary>
        public int table_num
        {
            get { return this.tables == null ? 0 : this.tables.Length; }
        }

        /// <summary>
        /// 料理を持っていけるテーブル数
        /// </summary>
        public int available_table_num
        {
            get
            {
				// Same guard as for stoves: table_num is 0 for a null array.
				if (this.table_num <= 0)
				{
                    return 0;
                }

                int num = 0;
                foreach (Table table in tables)
                {
                    if (table.IsEmpty() || table.IsAdding())
                    {
                        continue;
                    }
                    num++;
                }
                return num;
            }
        }


        /// <summary>
        /// スタミナの割合を求める
        /// </summary>
        public float GetStaminaRatio(float nowStamina, int maxStamina)
        {
            // Clamp01 runs before scaling, so the result stays between 0 and 100, e.g. 15 of 30
            // gives 50 and 35 of 30 gives 100.
            return Mathf.Clamp01((float)nowStamina / (float)maxStamina) * 100f;
        }

        public float stamina_raito
        {
            get { return GetStaminaRatio(this.stamina, this.max_stamina); }
            set { } // 指定しても意味がありませんが、set関数がないとJSONのデコードでエラーになるので設置しました。
        }

        /// <summary>
        /// 現在のレベルと経験値から次のレベルまでの経験値の割合を求める
        /// </summary>
        public float GetRelativeExpRate(int nowLevel, int nowExp)
        {
            int cur = this.GetCurrentRelativeExp(nowLevel, nowExp);            
            // For example, 40 gained toward a requirement of 100 gives 40; 120 toward 100 gives
            // 1.2, which the next line caps at 100.
            float rate = (float)cur / (float)GetNextRelativeExp(nowLevel);
            return ((rate <= 1) ? rate * 100f : 100.0f);
        }

        public float relativeExpRate
        {
            get { return GetRelativeExpRate(this.level, this.exp); }
        }

        /// <summary>
        /// 現在のプレイヤーの経験値から現在の経験値を求める(相対的な値)
        /// </summary>
        public int GetCurrentRelativeExp(int nowLevel, int exp)
        {
            // The level field is swapped to nowLevel so GetCurrentChefTreeRecord looks up that
            // level, then restored before returning.
            int temp = this.level;
            this.level = nowLevel;
            int cur = 0;
            // When no record exists for the level, the relative experience is 0.
            if (this.GetCurrentChefTreeRecord() != null)
            {
                cur = this.GetCurrentChefTreeRecord().CurrentExp(exp);
            }
            this.level = temp;
            return cur;
        }

        public int currentRelativeExp
        {
            get { return GetCurrentRelativeExp(this.level , this.exp); }
        }

        /// <summary>
        /// 次のレベルアップに必要な経験値を求める(相対的な値) 
        /// </summary>
        public int GetNextRelativeExp(int l)
        {
            int temp = this.level;
            // Same swap-and-restore as GetCurrentRelativeExp, so the record for level l is used
            // and this user's own level is unchanged afterwards.
            this.level = l;
            int next = 0;
            if (GetCurrentChefTreeRecord() != null)
            {
                next = this.GetCurrentChefTreeRecord().NextExp();
            }
            this.level = temp;
            return next;
        }

        public int nextRelativeExp
        {
            get { return GetNextRelativeExp(this.level); }
        }

        /// <summary>
        /// 料理を支援できるかどうか
        /// </summary>
        public bool isCanHelp
        {
            get
            {
                if (this.stoves == null)
                {
                    return false;
                }

                foreach (Stove stove in this.stoves)
                {
                    // A stove only counts when it is cooking and its can_help flag is set; the
                    // first match ends the scan.
                    if (stove.IsCooking() && stove.can_help == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 料理を食べる事ができるかどうか
        /// </summary>
        public bool isCanEat
        {
            get
            {
                foreach (Table table in this.tables)
                {
                    // True as soon as any table reports IsServe.
                    if (table.IsServe())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // ==============================
        // パブリックメソッド 
        // ==============================
        /// <summary>
        /// 店が開店体制かどうか
        /// </summary>
        public bool IsOpen()
        {
            return this.status == "open";
        }

        public bool IsOwn
        {
            get
            {
                return this.uid == Global.UserService.OwnUser.uid;
            }
        }

        public bool IsOther
        {
            get
            {
                return this.uid == Global.UserService.OtherUser.uid;
            }
        }

        public bool IsConnectedFacebook()
        {
            // Only the value 1 counts as connected; any other number gives false.
            return (this.is_connected_facebook == 1) ? true : false;
        }

        public bool IsStaminaFull()
        {
            return stamina >= max_stamina;
        }

        public bool IsStaminaEmpty()
        {
            return stamina <= 0;
        }
        
        public bool IsStaminaLow()
        {
            // The division is integer, e.g. max 40 gives 6, so stamina of 6 or less is low; for a
            // max below 6 the threshold is 0.
            return stamina <= Mathf.FloorToInt(max_stamina / 6);
        }

        /// <summary>
        /// スタミナが全快になるまでの時間を秒単位で取得
        /// </summary>
        public int StaminaFullRemainingSeconds()
        {
            var diffStamina = max_stamina - stamina;
            if (diffStamina > 0)
            {
                // The current point's remaining time comes from the recovery singleton and the
                // other missing points cost 180 each, e.g. max 30, stamina 27 and 60 seconds left
                // gives 2 * 180 + 60 = 420.
                return ((diffStamina - 1) * 180) + StaminaAutoRecovery.GetRemainTime();
            }
            return 0;
        }

        /// <summary>
        /// 指定のスタミナ量に達するまでの時間を秒単位で取得
        /// </summary>
        public int StaminaFullRemainingSeconds(int stamina)
        {
            // No partial tick is considered here, e.g. max 30 and target 28 gives 360; a value
            // above max yields a negative result.
            return (max_stamina - stamina) * 180;
        }


        /// <summary>
        /// 現在の経験値でレベルアップできるかどうか
        /// </summary>
        public bool IsLevelup()
        {
            var next = Global.MasterService.chefTree.GetNext(this.level);
            // A null record from GetNext, with no next level available, means no level-up.
            if (next == null)
            {
                return false;
            }
            return (this.exp >= next.exp);
        }

        /// <summary>
        ///		レベルアップ判定処理のみ.
        ///		プロパティの更新と言った余分な処理を行わないので
        ///		クエストの判定処理で利用している。
        /// </summary>
        /// <param name="addExp">加算する経験値を渡してレベルアップ判定を行う。</param>
        public bool IsCanLevelup(int addExp)
        {
            var master = Global.MasterService.chefTree.GetNext(this.level);
            if (master == null)
            {
               return false;
            }

            // Tests the sum without changing exp, level or stamina.
            if (exp + addExp >= master.exp)
            {
               return true;
            }
            return false;
        }

        public bool CheckLevelup(int checkExp, int nowLevel)
        {
            // Works only on the passed values and ignores this user's own level and exp.
            var next = Global.MasterService.chefTree.GetNext(nowLevel);
            if (next == null)
            {
                return false;
            }
            return (checkExp >= next.exp);
        }

        public bool TryLevelup()
        {
            if (this.IsLevelup())
            {
                // Marks the own user for reload before changing local state.
                Global.UserService.ReloadOwnUser = true;
                // 現在のレベルの再計算
                this.level = Global.MasterService.chefTree.GetLevelByExp(this.exp);

                // 最大スタミナの再セット
                this.max_stamina = GetCurrentChefTreeRecord().max_stamina;
                // Goes through the property so OnUpdateStaminaMax fires and auto-recovery stops at
                // full.
                this.Stamina = this.max_stamina;
                 //レベルアップイベント
                Global.SceneManager.CallEventHundler(SceneManager.EventType.OnLevelUp, null);
                return true;
            }
            return false;
        } // end function

        /// <summary>
        /// 完成した料理の数
        /// </summary>
        public int NumStoveFinish()
        {
            if (this.stove_num == 0)
            {
                return 0;
            }

            int num = 0;
            foreach (Stove stove in this.stoves)
            {
                if (stove.IsFinish())
                {
                    num++;
                }
                else if (stove.IsCooking() && stove.GetCookTimeSub() > stove.cooking_remain_time)
                {
                    num++;
                }
            }
            return num;
        }


        /// <summary>
        /// 割引券が残っているか
        /// </summary>
        public bool hasAppetite()
        {
            return this.appetite > 0;
        }

        /// <summary>
        /// ダイヤを持っているか
        /// </summary>
        public bool hasEnoughDiamond(int feeDiamond)
        {
            // A fee equal to the balance is enough.
            return (feeDiamond <= this.diamond);
        }

        /// <summary>
        /// ペコを持っているか
        /// </summary>
        public bool hasEnoughPeco(int feePeco)
        {
            return (feePeco <= this.peco);
        }

        /// <summary>
        /// フレンド申請が可能かどうか
        /// </summary>
        public bool CanFriendRequest()
        {
            if (this.is_friend)
            {
                return false;
            }
            // A request is possible only when the users are not friends and no friend status, such
            // as "wait", is set.
            if (string.IsNullOrEmpty(this.friend_status))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 承認待ち状態かどうか
        /// </summary>
        public bool IsFriendWaiting()
        {
            return this.friend_status == "wait";
        }

        /// <summary>
        /// 料理人の現在ツリーを取得する
        /// </summary>
        private ChefTreeRecord GetCurrentChefTreeRecord()
        {
            return Global.MasterService.chefTree.GetCurrent(this.level);
        }

        /// <summary>
        /// プロフィール文を持っているか
        /// </summary>
        public bool hasProfile()
        {
            return !string.IsNullOrEmpty(profile);
        }

        /// <summary>
        /// 調理中のコンロがあるか否か
        /// </summary>
        public bool HasCooking()
        {
            if(this.stove_num > 0)
            {
                foreach (Stove stove in stoves)
                {
                    if (stove.IsCooking())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 完成までの残り時間が一番長いコンロを取得
        /// </summary>
        public Stove GetLongestCookingStove()
        {
            Stove longestStove = null;
            if (this.stove_num > 0)
            {
                foreach (Stove stove in this.stoves)
                {
                    if (stove.IsCooking())
                    {
                        // Strict comparison keeps the first stove on a tie; the result is null
                        // when no stove is cooking.
                        if (longestStove == null || stove.cooking_remain_time > longestStove.cooking_remain_time)
                        {
                            longestStove = stove;
                        }
                    }
                }
            }
            return longestStove;
        }

        /// <summary>
        /// 調理中のコンロを取得する
        /// </summary>
        public Stove[] GetCookingStoves()
        {
            List<Stove> stoveList = new List<Stove>();            
            if (this.stove_num > 0)
            {
                foreach (Stove stove in this.stoves)
                {
                    if (stove.IsCooking())
                    {
                        stoveList.Add(stove);
                    }
                }
            }
            return stoveList.ToArray();
        }

        /// <summary>
        /// コンロ状態を更新する
        /// </summary>
        public void UpdateStove(Stove stove)
        {
            bool isUpdate = false;
            for (int i = 0; i < this.stove_num; i++)
            {
                // The first stove with the same stove_id is replaced by the passed object; if none
                // matches, the stove is appended.
                if (stoves[i].stove_id == stove.stove_id)
                {
                    stoves[i] = stove;
                    isUpdate = true;
                    return;
                }
            }

            if (!isUpdate)
            {
                this.stoves.Add(stove);
            }
        }

        /// <summary>
        /// 配膳完了時にユーザーが持つデータを更新する
        /// </summary>
        public void Serve(Stove stove)
        {
            // Matches by stove_id and frees the stored stove, not the passed one; no match does
            // nothing.
            Stove target = stoves.Find(o => o.stove_id == stove.stove_id);
            if(target != null)
            {
                target.Free();
            }
        }

        /// <summary>
        /// 現在クリアーしているクエストの更新
        /// </summary>
        public void updateCurrentQuest(Quest.Quest quest)
        {
            // quest.chapter and its story must be non-null.
            this.current_chapter_id = quest.chapter.chapter_id;
            this.current_story_id = quest.chapter.story.story_id;
        }

        /// <summary>
        /// 初回のストーリーをクリアしているか
        /// </summary>
        public bool isFirstStoryFinish()
        {
            // Any story id above 1 means the first story is cleared.
            return (this.current_story_id > 1);
        }

        /// <summary>
        /// スタミナ消費量を取得する
        /// </summary>
        /// <returns>スタミナ消費量(切り上げ)</returns>
        public int GetConsumeStamina()
        {
			float totalConsumeStamina = 0;
            foreach (Table table in tables)
            {
				totalConsumeStamina += table.consume_stamina;
            }
			// Per-table costs are summed as floats and rounded up once, e.g. 1.5 + 0.7 = 2.2 gives
			// 3.
			return Mathf.CeilToInt(totalConsumeStamina);
        }

        /// <summary>
        /// スタミナ消費額に必要なダイヤ数を計算する
        /// </summary>
        /// <returns>ダイヤ数</returns>
        public int GetDiamondNumForConsumeStamina()
        {
            //スタミナ１消費に必要な秒数
            const int secForPointConsume = 180;

            // For example, a consumption of 3 becomes 540 seconds, which the time-shortening table
            // converts to a diamond count.
            int seconds = this.GetConsumeStamina() * secForPointConsume;

            return Global.MasterService.timeShortTable.RequiredDiamond(seconds);
        }

        /// <summary>
        /// スタミナ全回復に必要な消費ハート数を取得する。
        /// </summary>
        public int GetHeartNumForStaminaFull()
        {
			if(IsStaminaFull())
			{
            	return 0;
			}
			
            // Missing stamina divided by the per-serve cost, rounded up, e.g. max 30, stamina 20
            // and cost 4 gives 10 / 4 = 2.5, so 3.
            return Mathf.CeilToInt(((float)max_stamina - (float)Stamina) / this.GetConsumeStamina());
        }

        /// <summary>
        /// プロフィールデータをコピーする。
        /// </summary>
        /// <param name="target">Target.</param>
        public void Copy(User target)
        {
            // Fields are enumerated from target's runtime type; GetFields returns only public
            // ones, so the private recovery cache is not copied.
            Type t = target.GetType();

            foreach (FieldInfo fInfo in t.GetFields())
            {
                if (fInfo.IsLiteral || fInfo.IsStatic)
                {
                    continue;
                }

                // Reference fields such as avatar, stoves and tables are assigned by reference, so
                // both users share those objects afterwards.
                fInfo.SetValue(this, fInfo.GetValue(target));
            }
        }

		/// <summary>
        /// ミオユーザかどうか
        /// </summary>
        public bool IsMio()
        {
            return (this.uid == UID_MIO);
        }

        public bool IsDx
        {
            get
            {
                // True only for the bkrs3dx app type.
                return app_type == AppType.bkrs3dx;
            }
        }
    }
}
