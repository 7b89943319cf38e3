/*
 * Rebuilds a horizontal row of interior item widgets from the data this view holds. UpdateView
 * reads a category ID and an IBoxItem array through Get, clears the old children, and makes a
 * widget from the prefab for each item that passes the category filter. It then resets the parent
 * draggable panel and the UIGrid so the new children are laid out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App;
using App.Model.ItemBox;
namespace App.View.Interior
{
    public class InteriorsView : ViewBase
    {
        [SerializeField]
        protected GameObject IntriorItemPrefab;
        protected IBoxItem[] itemBox;
        protected IBoxItem[] renderedInteriors;
        protected IBoxItem selectedInterior;

        public InteriorsView()
        {

        }


        public override void UpdateView()
        {
            // The value "all" shows every item. Any other value keeps only items whose type string
            // equals it exactly.
            string selectedCategory = Get("SelectedCategoryID") as string;
            IBoxItem[] itemBox = Get("itemBox") as IBoxItem[];
            // If no array is stored, the current children are left as they are.
            if(itemBox != null)
            {
                ClearChild();
                // Only shown items advance the offset, so the third shown item sits at x = 340.
                float offset = 0.0f;
                foreach(IBoxItem item in itemBox)
                {
                    if(selectedCategory == "all")
                    {
                        GameObject child = NGUITools.AddChild(this.gameObject, IntriorItemPrefab);
                        InteriorView intView = child.GetComponent<InteriorView>();
                        intView.UpdateWidget(item);
                        child.transform.localPosition = new Vector3(offset, -30, child.transform.localPosition.z);
                        offset += 170;
                    }
                    else if(item.type.ToString() == selectedCategory)
                    {
                        GameObject child = NGUITools.AddChild(this.gameObject, IntriorItemPrefab);
                        InteriorView intView = child.GetComponent<InteriorView>();
                        intView.UpdateWidget(item);
                        child.transform.localPosition = new Vector3(offset, -30, child.transform.localPosition.z);
                        offset += 170;
                    }
                }
                // The parent must have a UIDraggablePanel and this object a UIGrid.
                this.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
                GetComponent<UIGrid>().Reposition();
                // Stores the whole unfiltered array, not just the items that were shown.
                renderedInteriors = itemBox;
            }
        }

        /// <summary>
        /// Does the same panel reset and grid reposition for the given grid object, then waits for
        /// the end of the frame.
        /// </summary>
        private IEnumerator reloadGridView(GameObject aGrdView)
        {
            aGrdView.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
            aGrdView.GetComponent<UIGrid>().Reposition();
            yield return new WaitForEndOfFrame();
        }
    }
}
