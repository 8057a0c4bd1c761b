/*
 * Runs a category tab for the main course list. The first click while unselected stores the tab's
 * type on MainUI. It then asks MainUI to build the list or, if the tab already holds items,
 * reactivates them, reloads their images and sets the grid rows from their count. When the
 * VRToggle deselects the tab, it hides its items, so only the selected category stays visible. The
 * static instence refers to whichever tab ran OnPostAwake last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

namespace Torrodex
{
    public class SchoolListItem : UIBase
    {
        public Text Title;
        [SerializeField]
        public int type;
        private VRInteractiveItem m_VRInteractiveItem;
        private VRToggle m_VRToggle;
        public bool isSelected;
        public static SchoolListItem instence;

        public override void OnPostAwake()
        {
            base.OnPostAwake();
            instence = this;
            m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
            m_VRToggle = GetComponent<VRToggle>();
            m_VRInteractiveItem.OnClick += OnClick;
            m_VRToggle.NoSelected += NotSelect;
        }

        public override void Dispose()
        {
            base.Dispose();
            m_VRInteractiveItem.OnClick -= OnClick;
            m_VRToggle.NoSelected -= NotSelect;
        }

        private void OnClick()
        {

            // Clicking a tab that is already selected does nothing, so repeat clicks neither
            // rebuild nor reload.
            if (isSelected == false)
            {
                isSelected = true;
                MainUI.Instance.Reload.gameObject.SetActive(false);
                MainUI.Instance.CurrType = type;
                // An empty list means this category was never built, so MainUI.ShowCourseList
                // builds it. No code in this class adds to CourseListItems.
                if (CourseListItems.Count == 0)
                {
                    MainUI.Instance.ShowCourseList(type);
                }
                else
                {
                    int count = CourseListItems.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CourseListItems[i].SetActive(true);
                        CourseListItems[i].GetComponent<CourseListItem>().LoadImage();
                    }
                    // SetRow gets the cached item count so the grid rows fit those items.
                    MainUI.Instance.SetRow(count);
                    foreach (GameObject course in CourseListItems)
                    {
                        course.SetActive(true);
                        course.GetComponent<CourseListItem>().LoadImage();
                    }
                }
            }
        }

        private void NotSelect()
        {
            isSelected = false;
            if (CourseListItems.Count != 0)
            {
                foreach (GameObject course in CourseListItems)
                {
                    course.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Holds this category's course items. They are kept between selections, so choosing the
        /// tab again reuses them instead of rebuilding.
        /// </summary>
        public List<GameObject> CourseListItems = new List<GameObject>();
    }
}
