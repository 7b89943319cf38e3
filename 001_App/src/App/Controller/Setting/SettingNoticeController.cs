/*
 * Lets the player edit push-notice settings on a working copy and save them in one request. OnLoad
 * copies the service's notice list into tmpList and shows only the entries of the current Category
 * tab through the dispatcher. Each change from an item view goes through NoticeValueChange, which
 * either stores the edited setting in tmpList or first shows a push-permission dialog. Saving
 * sends the whole tmpList. The toggle button is switched on by an accepted change and off at load
 * and after saving.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using static App.Model.Setting;
using App.Util;
using App.Service;
using App.View;
using App.View.Common;
using App.View.Common.Button;
using App.Controller;
using App.Controller.Common;

namespace App.Controller.Setting
{
    /// <summary>
    /// Dialog controller for notice settings, driven by item-view callbacks and the save and tab
    /// buttons.
    /// </summary>
    public class SettingNoticeController : DialogController
    {
        [SerializeField] AlertDialogController alertDialog;
        [SerializeField] PushConfirmDialogController pushConfirmDialog;
        [SerializeField] App.View.Common.Bind.BindPoolListView listView;
        [SerializeField] App.View.Common.Button.ButtonToggleView toggleButton;
        [SerializeField] List<TabButton> tabList;

        /// <summary>
        /// Working copies of the service's settings. Edits stay here and reach the service only
        /// through SaveRoutnine.
        /// </summary>
        protected List<App.Model.Setting.NoticeSetting> tmpList = new List<App.Model.Setting.NoticeSetting>();
        protected Category currentSetType;

        /// <summary>
        /// Sorts notice types onto the two tabs. A type missing from this map fails CompareSetType
        /// for both tabs, so it is never listed.
        /// </summary>
        protected Dictionary<NoticeType, Category> noticesByCategory = new Dictionary<NoticeType, Category>() 
        {
            { NoticeType.Bbs, Category.TYPE }, 
            { NoticeType.Freq, Category.TYPE }, 
            { NoticeType.Present, Category.TYPE }, 
            { NoticeType.Cook_help, Category.TYPE }, 
            { NoticeType.Castle_Request_Team, Category.TYPE }, 
            { NoticeType.Castle_Bbs_Write, Category.TYPE }, 
            { NoticeType.Cook_finish, Category.TYPE }, 
            { NoticeType.Cook_finish_all, Category.TYPE }, 
            { NoticeType.Stamina_full, Category.TYPE }, 
            { NoticeType.Info, Category.TYPE }, 
            { NoticeType.Tz_Morning, Category.TIMEZONE }, 
            { NoticeType.Tz_Daytime, Category.TIMEZONE }, 
            { NoticeType.Tz_Night, Category.TIMEZONE }, 
            { NoticeType.Tz_Midnight, Category.TIMEZONE }
        };

        /// <summary>
        /// Values written by PushConfirmedInitialize. Only TYPE entries are listed, so time-zone
        /// settings keep their current values.
        /// </summary>
        protected Dictionary<NoticeType, bool> initializeValues = new Dictionary<NoticeType, bool>() 
        {
            { NoticeType.Bbs, true }, 
            { NoticeType.Freq, true }, 
            { NoticeType.Present, true }, 
            { NoticeType.Cook_help, true }, 
            { NoticeType.Castle_Request_Team, true }, 
            { NoticeType.Castle_Bbs_Write, true }, 
            { NoticeType.Cook_finish, false }, 
            { NoticeType.Cook_finish_all, true }, 
            { NoticeType.Stamina_full, true }, 
            { NoticeType.Info, true }
        };

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // Resets the tab to TYPE before the first Filter, so the list opens on the notice-type
            // tab.
            InitTabs();
            toggleButton.Switch(false);
            InitTmpList();
            Filter();
            yield break;
        }

        protected void InitTabs()
        {
            currentSetType = Category.TYPE;
            tabList[0].OnClick();
        }

        protected void InitTmpList()
        {
            tmpList.Clear();
            foreach (var set in Global.SettingNoticeService.noticeList)
            {
                // SimpleCopy gives a separate object, so edits in the dialog do not touch the
                // service's list until it is saved.
                tmpList.Add(set.SimpleCopy());
            }
        }

        protected void Filter()
        {
            // The filtered list is bound as an array under "NoticeList", and Notify refreshes the
            // bound list view.
            List<App.Model.Setting.NoticeSetting> filteredList = tmpList.FindAll(set => CompareSetType(set.type, currentSetType));
            dispatcher.Set("NoticeList", filteredList.ToArray());
            dispatcher.Notify();
        }

        public IEnumerator NoticeValueChange(NoticeSetting model)
        {
            // Only notice-type entries can trigger the permission dialog. Time-zone entries go
            // straight to the replace step below.
            if (CompareSetType(model.type, Category.TYPE) && PushConfirmManager.IsNeedShowAppPushConfirmDialog(PushConfirmManager.type.Setting))
            {
                bool isOk = false;
                ControllerRequest request = ControllerRequest.Create(new object[] { "Type", PushConfirmManager.type.Setting });
                yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(pushConfirmDialog.gameObject, request, null, dialog => isOk = (dialog as ConfirmDialogController).IsOk(), null));
                if (isOk)
                {
                    yield return StartCoroutine(PushConfirmedInitialize());
                }
                else
                {
                    // On cancel, rebuilds tmpList from the service, which drops all unsaved edits,
                    // and pushes those values back into the visible items.
                    InitTmpList();
                    UpdateListViews();
                }
                // In both branches the changed model is not stored, and the save toggle is left as
                // it was.
                yield break;
            }
            foreach (var tmpSetting in tmpList)
            {
                // Replaces the entry by index instead of assigning the loop variable, which would
                // change nothing in the list. A type stands once, so the loop ends there, before the
                // changed list is enumerated again.
                if (tmpSetting.type.Equals(model.type)) { tmpList[tmpList.IndexOf(tmpSetting)] = model; break; }
            }
            // Marks unsaved changes so the save control becomes available.
            toggleButton.Switch(true);
            yield break;
        }

        public IEnumerator OnClickSave()
        {
            yield return StartCoroutine(SaveRoutnine());
            ControllerRequest request = ControllerRequest.Create(new object[] { "Text", Localization.instance.Get("Common_Dialog_Alert_SaveDone") });
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialog.gameObject, request, null, null, null));
            // Switched off only after the save request and the alert dialog have both finished.
            toggleButton.Switch(false);
            yield break;
        }

        protected IEnumerator SaveRoutnine()
        {
            yield return StartCoroutine(Global.SettingNoticeService.RequestSaveNotices(tmpList));
        }

        public void OnSwitchTab()
        {
            // Clears the pooled list before the category flips, so items from the old tab are not
            // left mixed with the new ones.
            listView.Clear();
            currentSetType = currentSetType == Category.TYPE ? Category.TIMEZONE : Category.TYPE;
            Filter();
        }

        protected bool CompareSetType(NoticeType type, Category expectSetType)
        {
            Category value;
            return noticesByCategory.TryGetValue(type, out value) && value == expectSetType;
        }

        /// <summary>
        /// Sets every notice-type entry whose value differs from initializeValues, saves all of
        /// tmpList, then refreshes the items already on screen.
        /// </summary>
        protected IEnumerator PushConfirmedInitialize()
        {
            foreach (var tmpSet in tmpList)
            {
                bool modVal;
                if (initializeValues.TryGetValue(tmpSet.type, out modVal)
                    && (tmpSet.val != modVal))
                {
                    tmpSet.val = modVal;
                }
            }
            yield return StartCoroutine(SaveRoutnine());
            UpdateListViews();
        }

        protected void UpdateListViews()
        {
            // Works on the item views that exist, so only the current tab's items are updated. The
            // rest pick up tmpList at the next Filter.
            SettingNoticeItemView[] itemViews = listView.GetComponentsInChildren<SettingNoticeItemView>();
            foreach (SettingNoticeItemView item in itemViews)
            {
                foreach (NoticeSetting tmpSet in tmpList)
                {
                    // Each view is checked against every setting, so the cost is views times
                    // settings.
                    if (item.isSameMode(tmpSet))
                    {
                        item.updateModelValue(tmpSet.val);
                    }
                }
            }
        }

        public enum Category
        {
            TYPE, TIMEZONE
        }
    }
}
