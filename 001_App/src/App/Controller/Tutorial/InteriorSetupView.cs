/*
 * Drives the interior selection step of the tutorial. Select points every background sprite and
 * the mini sprite at the image for the chosen id. ToConfirm and ToSelect are coroutines that swap
 * between the list panel and the confirm panel and hide or show the menu button on the way. While
 * those menu transitions run, showNavigation is false, so Load and OnTweenFinished cannot activate
 * the navigation objects. The btnManagers group is switched off when moving on or going back to
 * the list, and switched on again when the confirm panel appears or advancing fails.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Model;
using App.View.Common.Button;

namespace App.Controller.Tutorial
{
    public class InteriorSetupView : TutorialSetupViewBase
    {
        [SerializeField] protected UISprite[] sprites;
        [SerializeField] protected UISprite spriteMini;
        [SerializeField] protected GameObject downNavigation;
        [SerializeField] protected GameObject upNavigation;
        [SerializeField] protected MenuButton menuButton;
        [SerializeField] protected GameObject listPanel;
        [SerializeField] protected GameObject confirmPanel;
        [SerializeField] protected App.View.Common.ButtonManagerView confirmBtnManager;
        [SerializeField] protected App.View.Common.ButtonManagerView[] btnManagers;

        private UIAtlas atlas;

        
        [SerializeField] protected string filenameFormat = "tuto_bg{0}";
        [SerializeField] protected string filenameFormatMini = "tuto_bg{0}_mini";

        private bool showNavigation = true;

        public override IEnumerator Load()
        {
            yield return StartCoroutine(base.Load());

            avatar.renderer.enabled = true;

            containerManager.onAnimeComplete += LateAnimation;


            mController.CheckInteriorThum(mController.GetInteriorTypeId());

            if (downNavigation != null && showNavigation)
            {
                downNavigation.SetActive(true);
            }
        }

        public void OnTweenFinished()
        {
            if (upNavigation != null && showNavigation)
            {
                upNavigation.SetActive(true);
            }
        }

        public override void Select(int id)
        {
            foreach (var sprite in sprites)
            {
                // Ids are zero-based, but file numbers start at 1 and are padded to two digits.
                // For example, id 0 gives "tuto_bg01" and id 9 gives "tuto_bg10"; the mini sprite
                // uses the same number with its own format.
                sprite.spriteName = string.Format(filenameFormat, (id + 1).ToString("00"));
            }
			spriteMini.spriteName = string.Format(filenameFormatMini, (id + 1).ToString("00"));
        }

        public void LateAnimation()
        {
        }

        /// <summary>
        /// The confirm button manager is disabled first and stays disabled until ToSelect finishes,
        /// so the confirm action cannot fire again during the switch.
        /// </summary>
        public IEnumerator ToConfirm()
        {
            confirmBtnManager.Disable();
            // The menu is hidden only if it is showing. Navigation stays suppressed through the
            // 0.1 s pause and the 0.8 s hide wait, and is then allowed again before the panels
            // swap.
            if (menuButton.IsActive())
            {
                showNavigation = false;
                yield return new WaitForSeconds(0.1f);

                menuButton.Hide();
                yield return new WaitForSeconds(0.8f);
                showNavigation = true;
            }
            
            listPanel.SetActive(false);
            confirmPanel.SetActive(true);

            ToggleBtnManagers(true);
        }

        public IEnumerator ToSelect()
        {
            // The button managers go off before the 0.2 s wait and the panel swap, so no button in
            // the group reacts while the confirm panel closes.
            ToggleBtnManagers(false);

            yield return new WaitForSeconds(0.2f);

            confirmPanel.SetActive(false);

            listPanel.SetActive(true);
            // The menu is shown again only if it was hidden. Navigation is held back for the 0.1 s
            // before Show, mirroring ToConfirm.
            if (!menuButton.IsActive())
            {
                showNavigation = false;
                yield return new WaitForSeconds(0.1f);
                menuButton.Show();
                showNavigation = true;
            }

            confirmBtnManager.Enable();
        }

        public override void OnNext()
        {
            ToggleBtnManagers(false);
        }

        public override void OnNextFail()
        {
            ToggleBtnManagers(true);
        }

        /// <summary>
        /// Calls Toggle with the same flag on every manager in btnManagers; an empty array changes
        /// nothing.
        /// </summary>
        private void ToggleBtnManagers(bool isActive)
        {
            if (btnManagers.Length > 0)
            {
                foreach (var btnManager in btnManagers)
                {
                    btnManager.Toggle(isActive);
                }
            }
        }
    }
}
