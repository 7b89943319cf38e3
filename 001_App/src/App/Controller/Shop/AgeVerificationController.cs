/*
 * Decides whether a coin purchase can go ahead, using the player's birth month from an
 * age-verification service. Verify looks up the service and sends a known birth month to
 * OnVerifiedAction. Otherwise it asks the shop controller to show the input dialog, where
 * OnClickConfirm checks the typed year and month and registers them. OnVerifiedAction works out
 * the age and opens either the parent-verification dialog or the shop.
 */
using UnityEngine;
using App.View;
using App.View.Common;
using System;

namespace App.Controller.Shop
{
    public class AgeVerificationController : MonoBehaviour
    {
        [SerializeField]
        ShopCoinController shopCoinController;

        /// <summary>
        /// Set in Verify. OnClickConfirm uses it, so Verify has to run before a confirm.
        /// </summary>
        Sollevik.IAgeVerificationService service;

		[SerializeField]
		private TextView yearTextView;
		[SerializeField]
		private TextView monthTextView;
        
        public void Verify()
        {
            service = Sollevik.Service.GetService<Sollevik.IAgeVerificationService>();
            // The callbacks are success, a case with no argument, and error. Both non-success
            // cases lead to the age-input dialog.
            service.Verify(
				(model) =>
            {
                OnVerifiedAction(model);
            },
				() =>
            {
                shopCoinController.ShowAgeVerificationDialog();
            },
				(error) =>
            {
                shopCoinController.ShowAgeVerificationDialog();
            }
			);
        }

		private void OnClickConfirm()
		{
			int year;
			if (!int.TryParse(yearTextView.text, out year))
			{
				ShowAlertDialog();
				return;
			}

			int month;
			if (!int.TryParse(monthTextView.text, out month))
			{
				ShowAlertDialog();
				return;
			}

			// Pads to four and two digits, e.g. year 987 and month 3 become "0987/03". TryParse
			// below rejects values such as month 13.
			string date = string.Format("{0:D4}", year) + "/" + string.Format("{0:D2}", month);

			DateTime result;
			if (DateTime.TryParse(date, out result))
			{
				// Registered with hyphens. OnVerifiedAction turns them back into slashes before
				// parsing.
				date = date.Replace("/", "-");
				service.Register(
					date, 
					(model) =>
					{
						OnVerifiedAction(model);
					},
					(error) =>
					{
						ShowAlertDialog();
					}
				);
			}
			else
			{
				ShowAlertDialog();
			}
		}

		private void ShowAlertDialog()
		{
			// Loaded from Resources each time, and shown modal with back navigation disabled.
			DialogController controller = Resources.Load<App.Controller.AlertDialogController>("AlertDialogTemplate");
			ControllerRequest request = new ControllerRequest();
			request.Set("IsBack", false);
			request.Set("Text", Localization.instance.Get("AgeVerificationDialog_Label_Error"));

			StartCoroutine(Global.SceneManager.InstantiateDialogModal(controller.gameObject, request, gameObject));
		}

        private void OnVerifiedAction(Sollevik.AgeVerification model)
        {
            string str = model.Birthmonth.Replace("-", "/");

            DateTime birthDt;
            if (DateTime.TryParse(str, out birthDt))
            {
				// The age counts whole years by month only: a birth month after the current month
				// takes one year off, e.g. 20 - 1 = 19. The same month counts as already passed.
				int age = DateTime.Today.Year - birthDt.Year;
                if (DateTime.Today.Month < birthDt.Month)
                {
                    age--;
                }

				// Under 20 goes to parent verification and 20 or over goes to the shop.
				if (age < 20)
				{
                    shopCoinController.ShowParentVerificationDialog();
				}
				else
				{
                    shopCoinController.ShowShopDialog();
				}
            }
            else
            {
                // An unparseable stored birth month sends the player back to the age-input dialog.
                shopCoinController.ShowAgeVerificationDialog();
            }
        }

        void OnClickOk()
        {
            shopCoinController.ShowShopDialog();
        }

        void OnClickIgnore()
        {
            Global.SceneManager.CloseDialog(shopCoinController);
        }
    }
}
