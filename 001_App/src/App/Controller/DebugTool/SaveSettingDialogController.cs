/*
 * Fills a dialog's date fields and pushes a fixed profile text through the dispatcher when it
 * loads. The date comes from a string handed in by SetUpDate before OnLoad runs, or from the
 * current local time when none was given.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using App.View.Common;

namespace App.Controller.DebugTool
{
    public class SaveSettingDialogController : DialogController
    {
		[SerializeField] public TextView Year;
		[SerializeField] public TextView Month;
		[SerializeField] public TextView Day;
		[SerializeField] public TextView Hour;
		[SerializeField] public TextView Minute;
		[SerializeField] public TextView Second;
        [SerializeField] public TextView Profile;
        
        protected string fromDate; 
        protected const string MIO_PROFILE = "My Name Is Mio.";
        
		public override IEnumerator OnLoad (ControllerRequest request)
		{	
            _setProfile();
            if (fromDate == null) {
			    _setDateNow();
            } else {
                // DateTime.Parse throws if the stored string is not a recognizable date.
                DateTime dateTime = DateTime.Parse(fromDate);
                _setDate(dateTime);
            }

            yield break;
		}
        
        public void SetUpDate(string _fromDate)
        {
            if (_fromDate != null) {
                fromDate = _fromDate;
            } else {
                fromDate = null;
            }
        }
        
		/// <summary>
		/// Only the date part is kept: hour, minute and second always show 00, and month and day
		/// are not zero-padded, so the fifth of March shows month 3 and day 5.
		/// </summary>
		private void _setDate(DateTime dateTime)
		{
			Year.text = dateTime.Year.ToString();
			Month.text = dateTime.Month.ToString(); 
			Day.text = dateTime.Day.ToString(); 
			Hour.text = "00"; 
			Minute.text = "00"; 
			Second.text = "00"; 	
        }
        
		private void _setDateNow()
		{
			DateTime now = DateTime.Now;
            _setDate(now);
		}
        
        private void _setProfile()
        {
            Dispatcher.Set("Profile", MIO_PROFILE);
        }
    }
}
