/*
 * Binds model values to NGUI widgets and GameObject state. In UpdateView each component reads a
 * value through GetByPath or Get with its BindPath and applies it as visibility, button
 * enablement, sprite fill, label text, a running countdown or a set of child objects. Several
 * components use one rule for a value: a bool counts as itself, and any other value counts as true
 * when it is non-null. The paged list components show part of a cached copy of the bound models.
 * As the draggable panel is pulled they add items at one end and trim children beyond maxListNum
 * at the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Button;

namespace App.View.Common.Bind
{
	/// <summary>
	/// Shows the object when the bound int equals param. A value that is not an int, null included,
	/// also counts as a match, so the object is shown unless isReverse is set.
	/// </summary>
	public class BindActiveCheckView : BindSingleView
	{
		public int param;

		public bool isReverse;

		public override void UpdateView()
		{
			object obj = GetByPath(BindPath);
			bool flag = false;
			if (obj is int)
			{
				flag = param == (int)obj;
			}
			else
			{
				flag = true;
			}
			if (isReverse)
			{
				base.gameObject.SetActive(!flag);
			}
			else
			{
				base.gameObject.SetActive(flag);
			}
		}
	}

	/// <summary>
	/// A bool is used as is and any other value is true when non-null. isReverse inverts the
	/// result, so a null value with isReverse shows the object.
	/// </summary>
	public class BindActiveView : BindSingleView
	{
		public bool isReverse;

		public override void UpdateView()
		{
			object obj = GetByPath(BindPath);
			bool flag = false;
			if (obj is bool)
			{
				flag = (bool)obj;
			}
			else
			{
				flag = obj != null;
			}
			if (isReverse)
			{
				base.gameObject.SetActive(!flag);
			}
			else
			{
				base.gameObject.SetActive(flag);
			}
		}
	}

	public class BindButtonManagerView : ButtonManagerView
	{
		public string BindPath;

		public override void UpdateView()
		{
			object byPath = GetByPath(BindPath);
			bool active = ((!(byPath is bool)) ? (byPath != null) : ((bool)byPath));
			Toggle(active);
		}
	}

	/// <summary>
	/// Keeps the TriggerButton, the BoxCollider and two optional marker objects in one on/off
	/// state. isActive starts from the button's enabled flag in Awake. After that it changes only
	/// through Switch, which is called by UpdateView when BindPath is set or by Toggle.
	/// </summary>
	[RequireComponent(typeof(TriggerButton))]
	public class BindButtonToggleView : BindSingleView
	{
		protected bool isActive;

		protected TriggerButton button;

		protected BoxCollider collider;

		[SerializeField]
		protected GameObject activeObj;

		[SerializeField]
		protected GameObject inactiveObj;

		public override void Awake()
		{
			base.Awake();
			button = base.gameObject.GetComponent<TriggerButton>();
			// Switch writes collider.enabled with no null check, so the object needs a BoxCollider
			// as well as the required TriggerButton.
			collider = base.gameObject.GetComponent<BoxCollider>();
			isActive = button.enabled;
		}

		public override void UpdateView()
		{
			// With an empty BindPath only Switch and Toggle calls change the state; no bound value
			// overrides it.
			if (!string.IsNullOrEmpty(BindPath))
			{
				object byPath = GetByPath(BindPath);
				bool isActive = ((!(byPath is bool)) ? (byPath != null) : ((bool)byPath));
				Switch(isActive);
			}
		}

		public bool IsActive()
		{
			return isActive;
		}

		/// <summary>
		/// Applies the state to the button and the collider together. activeObj is shown when
		/// active and inactiveObj when inactive, each only if it is assigned.
		/// </summary>
		public void Switch(bool isActive)
		{
			this.isActive = isActive;
			button.enabled = isActive;
			collider.enabled = isActive;
			if (activeObj != null)
			{
				activeObj.SetActive(isActive);
			}
			if (inactiveObj != null)
			{
				inactiveObj.SetActive(!isActive);
			}
		}

		/// <summary>
		/// Flips the state last set by Switch or read in Awake.
		/// </summary>
		public void Toggle()
		{
			Switch(!isActive);
		}
	}

	/// <summary>
	/// Builds one listPrefab child per model in the bound array or IList, and places and scales
	/// each child through a TransformMap sized to the count.
	/// </summary>
	public class BindContainerListView : BindSingleView
	{
		[SerializeField]
		protected GameObject listPrefab;

		[SerializeField]
		protected GameObject transformMapPrefab;

		private TransformMap transformMap;

		private Dictionary<int, GameObject> cacheObjects = new Dictionary<int, GameObject>();

		public override void Awake()
		{
			base.Awake();
			ClearChild();
		}

		public override void UpdateView()
		{
			// An IList is copied into a ModelBase array so both sources go through the same loop.
			// Any other value leaves the children as they are.
			App.Model.ModelBase[] array = Get(BindPath) as App.Model.ModelBase[];
			if (array == null)
			{
				IList list = Get(BindPath) as IList;
				if (list == null)
				{
					return;
				}
				array = new App.Model.ModelBase[list.Count];
				list.CopyTo(array, 0);
			}
			int num = array.Length;
			// The map is rebuilt only when its Index differs from the element count, so an update
			// with the same length reuses the layout.
			if (transformMap == null || transformMap.Index != num)
			{
				transformMap = new TransformMap(transformMapPrefab, num);
			}
			for (int i = 0; i < num; i++)
			{
				// Children are cached by index and reused on later updates. When the list shrinks,
				// entries past the new count are deactivated.
				bool flag = cacheObjects.ContainsKey(i);
				GameObject gameObject = null;
				if (flag)
				{
					gameObject = cacheObjects[i];
				}
				else
				{
					gameObject = NGUITools.AddChild(base.gameObject, listPrefab);
					cacheObjects.Add(i, gameObject);
				}
				// Each listPrefab instance must carry a ContainerViewBase, which receives the
				// model.
				ContainerViewBase component = gameObject.GetComponent<ContainerViewBase>();
				component.UpdateWidget(array[i]);
				// Layout slots are one-based: element 0 uses slot 1.
				gameObject.transform.localScale = transformMap.LocalScale(i + 1);
				gameObject.transform.localPosition = transformMap.LocalPosition(i + 1);
				gameObject.SetActive(true);
			}
			foreach (KeyValuePair<int, GameObject> cacheObject in cacheObjects)
			{
				if (cacheObject.Key >= num)
				{
					cacheObject.Value.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Drops the cached references before ClearChild, so the next UpdateView creates new
		/// instances instead of reusing old ones.
		/// </summary>
		public virtual void Clear()
		{
			cacheObjects.Clear();
			ClearChild();
		}
	}

	/// <summary>
	/// Counts a TimeSpan down one second per tick and writes it to the TextView through format,
	/// with days, hours, minutes and seconds as arguments 0 to 3.
	/// </summary>
	public class BindCountDownTextView : BindSingleView
	{
		public string format = "{0:D2}日 {1:D2}:{2:D2}:{3:D2}";

		public TimeSpan time_span;

		/// <summary>
		/// Sets the seconds between ticks. Each tick still subtracts exactly one second (diff),
		/// whatever this value is.
		/// </summary>
		public float interval = 1f;

		protected TextView text_view;

		protected TimeSpan baseTimeSpan;

		/// <summary>
		/// Set in OnDestroy so that a later UpdateView doesn't restart the repeating call.
		/// </summary>
		public bool _isDestroy;

		private TimeSpan diff = new TimeSpan(0, 0, 1);

		public override void UpdateView()
		{
			setUpCounter();
		}

		protected virtual void setUpCounter()
		{
			if (_isDestroy)
			{
				return;
			}
			// A null bound value falls back to the inspector's time_span. Any other value must be
			// a TimeSpan, or the cast throws.
			object byPath = GetByPath(BindPath);
			if (byPath == null)
			{
				byPath = time_span;
			}
			baseTimeSpan = (TimeSpan)byPath;
			try
			{
				text_view = base.gameObject.GetComponent<TextView>();
				// Cancelling first keeps repeated UpdateView calls from stacking several countDown
				// timers.
				CancelInvoke("countDown");
				// With zero delay the first tick runs at once, so the text starts one second below
				// the bound span: 90 seconds first shows 0 days, 00:01:29.
				InvokeRepeating("countDown", 0f, interval);
			}
			catch (MissingReferenceException)
			{
			}
		}

		protected virtual void countDown()
		{
			// A span below one second stops the decrement and shows zeros.
			if (baseTimeSpan.TotalSeconds < 1.0)
			{
				text_view.text = string.Format(format, 0, 0, 0, 0);
			}
			else
			{
				baseTimeSpan = baseTimeSpan.Subtract(diff);
				text_view.text = string.Format(format, baseTimeSpan.Days, baseTimeSpan.Hours, baseTimeSpan.Minutes, baseTimeSpan.Seconds);
			}
		}

		public override void OnDestroy()
		{
			CancelInvoke("countDown");
			_isDestroy = true;
		}

		/// <summary>
		/// Disabling stops the timer, and nothing in this class restarts it on enable; setUpCounter
		/// has to run again.
		/// </summary>
		private void OnDisable()
		{
			CancelInvoke("countDown");
		}
	}

	/// <summary>
	/// Sets a UISprite's fillAmount from the bound value, converted with Convert.ToSingle. A null
	/// value leaves the fill unchanged.
	/// </summary>
	public class BindFilledView : BindSingleView
	{
		public bool HasAnimation;

		private UISprite sprite;

		public override void Awake()
		{
			base.Awake();
			sprite = base.gameObject.GetComponent<UISprite>();
		}

		public override void UpdateView()
		{
			object byPath = GetByPath(BindPath);
			if (byPath != null)
			{
				float target = Convert.ToSingle(byPath);
				if (HasAnimation)
				{
					// HOTween animates fillAmount to the target over 0.3 seconds instead of
					// setting it at once.
					Holoville.HOTween.HOTween.To(sprite, 0.3f, "fillAmount", target);
				}
				else
				{
					sprite.fillAmount = target;
				}
			}
		}
	}

	/// <summary>
	/// Uses the bound int as an index into List and formats that entry into the UILabel. For
	/// example, value 1 with List {"A","B"} and Format "[{0}]" gives "[B]".
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class BindListTextView : BindSingleView
	{
		public string[] List;

		public string Format = "{0}";

		public override void UpdateView()
		{
			if (List.Length != 0)
			{
				object byPath = GetByPath(BindPath);
				if (byPath != null)
				{
					// The bound value must be a boxed int within List's range. An empty List skips
					// the update.
					int num = (int)byPath;
					string arg = List[num];
					UILabel uILabel = base.gameObject.GetComponent<UILabel>();
					if (uILabel != null)
					{
						uILabel.text = string.Format(Format, arg);
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds pull-to-load paging. When the panel is pulled past either end, it shows the next or
	/// previous page of cached models. It calls onLoadList for more data only when the edge of the
	/// cache is already displayed.
	/// </summary>
	public class BindListView : BindListViewBase
	{
		/// <summary>
		/// A coroutine that fetches more items for the given key and direction, then calls complete
		/// so the bound list can be read again.
		/// </summary>
		public delegate IEnumerator OnLoadList(object param, UIDraggablePanel.PulldownType pulldownType, Action complete);

		public OnLoadList onLoadList;

		public string pathOfListName = "id";

		public string pathOfGETParam = "id";

		protected override void OnPulldownEvent(UIDraggablePanel.PulldownType pulldownType)
		{
			// A maxListNum of 0 puts all models on screen at once, so there is nothing to page.
			if (maxListNum == 0)
			{
				return;
			}
			if (pulldownType == UIDraggablePanel.PulldownType.Last)
			{
				// The last child's model marks where the visible window ends in cacheModels.
				ListViewBase listViewBase = base.transform.GetChild(base.transform.childCount - 1).GetComponentInChildren(typeof(ListViewBase)) as ListViewBase;
				App.Model.ModelBase model = listViewBase.model;
				int num = cacheModels.IndexOf(model);
				// New data is requested only when the last cached model is showing; otherwise the
				// following models are already cached.
				if (num == cacheModels.Count - 1)
				{
					if (onLoadList != null)
					{
						StartCoroutine(onLoadList(model.GetByPath(pathOfGETParam), pulldownType, delegate
						{
							IList list = Get(BindPath) as IList;
							// In the callback the bound list is read again. If ChangeModels
							// returns true, display continues right after the model that was last.
							if (ChangeModels(list))
							{
								int startIndex = list.IndexOf(model) + 1;
								ShowNextList(startIndex);
								// After items are added at the tail, surplus children are removed
								// from the head so that at most maxListNum remain.
								DestroyListObject(true);
							}
						}));
					}
				}
				else
				{
					ShowNextList(num + 1);
					DestroyListObject(true);
				}
			}
			else
			{
				if (pulldownType != UIDraggablePanel.PulldownType.Previous)
				{
					return;
				}
				ListViewBase listViewBase2 = base.transform.GetChild(0).GetComponentInChildren(typeof(ListViewBase)) as ListViewBase;
				App.Model.ModelBase model2 = listViewBase2.model;
				int num2 = cacheModels.IndexOf(model2);
				// Mirror of the tail case: new data is requested only when the first cached model
				// is showing.
				if (num2 == 0)
				{
					if (onLoadList != null)
					{
						StartCoroutine(onLoadList(model2.GetByPath(pathOfGETParam), pulldownType, delegate
						{
							IList list2 = Get(BindPath) as IList;
							if (ChangeModels(list2))
							{
								// Display continues right before the model that was first,
								// counting down.
								int startIndex2 = list2.IndexOf(model2) - 1;
								ShowPreviousList(startIndex2);
								DestroyListObject(false);
							}
						}));
					}
				}
				else
				{
					ShowPreviousList(num2 - 1);
					DestroyListObject(false);
				}
			}
		}

		protected override GameObject CreateListObject(App.Model.ModelBase model)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(listPrefab) as GameObject;
			// The value at pathOfListName must parse as an int. It is zero-padded to eleven digits
			// in the name, so 42 gives "List00000000042".
			int num = int.Parse(model.GetByPath(pathOfListName).ToString());
			gameObject.name = "List" + num.ToString("00000000000");
			Transform transform = gameObject.transform;
			// After parenting, the local transform is reset so that ShowNextList and
			// ShowPreviousList can set the cell position. Unlike the base version, this one adds
			// no OnPress listener.
			transform.parent = base.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			gameObject.layer = base.gameObject.layer;
			ListViewBase listViewBase = gameObject.GetComponentInChildren(typeof(ListViewBase)) as ListViewBase;
			listViewBase.UpdateWidget(model);
			return gameObject;
		}
	}

	/// <summary>
	/// Base class for grid lists inside a UIDraggablePanel. It caches the bound models, shows up to
	/// maxListNum of them as children, and gives subclasses helpers to add a page after the last
	/// child or before the first one, and to trim the surplus.
	/// </summary>
	[RequireComponent(typeof(UIGrid))]
	public abstract class BindListViewBase : BindSingleView
	{
		public UIDraggablePanel draggablePanel;

		public GameObject listPrefab;

		protected Vector3 cacheLocalPosition;

		protected Vector4 cacheClipping;

		/// <summary>
		/// 0 means no limit and disables paging in BindListView.
		/// </summary>
		public int maxListNum = 10;

		protected List<App.Model.ModelBase> cacheModels = new List<App.Model.ModelBase>();

		/// <summary>
		/// Grid settings are copied in Awake. ShowNextList and ShowPreviousList use them to turn
		/// child positions back into cell coordinates.
		/// </summary>
		protected int maxPerLine;

		protected float cellHeight;

		protected float cellWidth;

		protected UIGrid.Arrangement arrangement;

		public override void Awake()
		{
			// If no panel is assigned, the nearest UIDraggablePanel among the parents is used. One
			// must exist, because its callbacks are set right after.
			if (draggablePanel == null)
			{
				draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
			}
			draggablePanel.onPulldown = new UIDraggablePanel.OnPulldown(OnPulldownEvent);
			// The start position and clip range are saved so that Init can scroll back to them for
			// each new list.
			cacheLocalPosition = draggablePanel.transform.localPosition;
			cacheClipping = draggablePanel.GetComponent<UIPanel>().clipRange;
			maxPerLine = base.GetComponent<UIGrid>().maxPerLine;
			cellHeight = base.GetComponent<UIGrid>().cellHeight;
			cellWidth = base.GetComponent<UIGrid>().cellWidth;
			arrangement = base.GetComponent<UIGrid>().arrangement;
			draggablePanel.onDragFinished = new UIDraggablePanel.OnDragFinished(OnDragFinishedEvent);
			base.Awake();
		}

		protected virtual void Init(IList models)
		{
			cacheModels = CopyModels(models);
			ClearChild();
			draggablePanel.transform.localPosition = cacheLocalPosition;
			draggablePanel.GetComponent<UIPanel>().clipRange = cacheClipping;
		}

		private void SetCacheModels(IList models)
		{
			cacheModels = CopyModels(models);
		}

		/// <summary>
		/// Makes a new list of the same references, so reordering or resizing the bound list leaves
		/// cacheModels as it was.
		/// </summary>
		protected List<App.Model.ModelBase> CopyModels(IList models)
		{
			App.Model.ModelBase[] array = new App.Model.ModelBase[models.Count];
			models.CopyTo(array, 0);
			return new List<App.Model.ModelBase>(array);
		}

		public override void UpdateView()
		{
			IList list = Get(BindPath) as IList;
			// The children are rebuilt only when ChangeModels returns true for the bound list.
			if (list != null && ChangeModels(list))
			{
				Init(list);
				// Creates the first min(maxListNum, Count) models, or all of them when maxListNum
				// is 0. For example, 25 models with maxListNum 10 create 10 children.
				for (int i = 0; i < ((maxListNum != 0) ? ((maxListNum <= cacheModels.Count) ? maxListNum : cacheModels.Count) : cacheModels.Count); i++)
				{
					CreateListObject(cacheModels[i]);
				}
				Reposition();
			}
		}

		protected virtual GameObject CreateListObject(App.Model.ModelBase model)
		{
			GameObject gameObject = NGUITools.AddChild(base.gameObject, listPrefab);
			// Each child is named by its model's index in cacheModels, zero-padded to eleven
			// digits.
			gameObject.name = "List" + cacheModels.IndexOf(model).ToString("00000000000");
			ListViewBase listViewBase = gameObject.GetComponentInChildren(typeof(ListViewBase)) as ListViewBase;
			listViewBase.UpdateWidget(model);
			UIEventListener.Get(gameObject).onPress += OnPress;
			return gameObject;
		}

		protected virtual void OnPress(GameObject go, bool state)
		{
		}

		protected virtual void OnPulldownEvent(UIDraggablePanel.PulldownType pulldownType)
		{
		}

		protected virtual void OnDragFinishedEvent()
		{
		}

		protected virtual void ShowNextList(int startIndex)
		{
			// num is the last index to add, inclusive. With startIndex 10 and maxListNum 10 it is
			// 19 when Count is 25, and 14 when Count is 15.
			int num = ((startIndex + maxListNum >= cacheModels.Count) ? (cacheModels.Count - 1) : (startIndex + maxListNum - 1));
			int index = base.transform.childCount - 1;
			Vector3 localPosition = base.transform.GetChild(index).localPosition;
			// Takes the cell coordinates of the last child from its local position. For
			// arrangement 0 the column is x / cellWidth and the line is -y / cellHeight; otherwise
			// the two are swapped.
			int num2 = ((arrangement != 0) ? ((int)(localPosition.y / cellHeight) * -1) : ((int)(localPosition.x / cellWidth)));
			int num3 = ((arrangement != 0) ? ((int)(localPosition.x / cellWidth)) : ((int)(localPosition.y / cellHeight) * -1));
			if (++num2 >= maxPerLine && maxPerLine > 0)
			{
				num2 = 0;
				num3++;
			}
			for (int i = startIndex; i <= num; i++)
			{
				GameObject gameObject = CreateListObject(cacheModels[i]);
				gameObject.transform.localPosition = ((arrangement != 0) ? new Vector3(cellWidth * (float)num3, (0f - cellHeight) * (float)num2, 0f) : new Vector3(cellWidth * (float)num2, (0f - cellHeight) * (float)num3, 0f));
				if (++num2 >= maxPerLine && maxPerLine > 0)
				{
					num2 = 0;
					num3++;
				}
			}
		}

		protected virtual void ShowPreviousList(int startIndex)
		{
			// num is the lowest index, inclusive, so at most maxListNum models are added counting
			// down. startIndex 25 gives 25 down to 16, and startIndex 9 gives 9 down to 0.
			int num = ((startIndex - maxListNum < 0) ? 0 : (startIndex - maxListNum + 1));
			Vector3 localPosition = base.transform.GetChild(0).localPosition;
			int num2 = ((arrangement != 0) ? ((int)(localPosition.y / cellHeight) * -1) : ((int)(localPosition.x / cellWidth)));
			int num3 = ((arrangement != 0) ? ((int)(localPosition.x / cellWidth)) : ((int)(localPosition.y / cellHeight) * -1));
			// Steps one cell back from the first child, wrapping to the last cell of the previous
			// line.
			if (--num2 < 0 && maxPerLine > 0)
			{
				num2 = maxPerLine - 1;
				num3--;
			}
			for (int i = startIndex; i >= num; i--)
			{
				GameObject gameObject = CreateListObject(cacheModels[i]);
				gameObject.transform.localPosition = ((arrangement != 0) ? new Vector3(cellWidth * (float)num3, (0f - cellHeight) * (float)num2, 0f) : new Vector3(cellWidth * (float)num2, (0f - cellHeight) * (float)num3, 0f));
				if (--num2 < 0 && maxPerLine > 0)
				{
					num2 = maxPerLine - 1;
					num3--;
				}
			}
		}

		/// <summary>
		/// Destroys children beyond maxListNum in sibling order, from the head when
		/// isDeleteHeadObject is true and from the tail otherwise. For example, 15 children with
		/// maxListNum 10 destroy children 0 to 4 or 10 to 14.
		/// </summary>
		protected void DestroyListObject(bool isDeleteHeadObject)
		{
			int num = base.transform.childCount - maxListNum * 1;
			if (num <= 0)
			{
				return;
			}
			int num2 = 0;
			int num3 = 0;
			if (isDeleteHeadObject)
			{
				num2 = 0;
				num3 = num - 1;
			}
			else
			{
				num3 = base.transform.childCount - 1;
				num2 = base.transform.childCount - num;
			}
			for (int i = num2; i <= num3; i++)
			{
				// Object.Destroy is deferred to the end of the frame, so childCount and the
				// indices stay stable during this loop.
				UnityEngine.Object.Destroy(base.transform.GetChild(i).gameObject);
			}
		}

		protected void DestroyPageObjects(Transform transform)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
			}
		}

		protected void Reposition()
		{
			UIGrid component = base.GetComponent<UIGrid>();
			if (component != null)
			{
				component.Reposition();
			}
		}

		public void Lock()
		{
			draggablePanel.enabled = false;
		}

		public void Unlock()
		{
			draggablePanel.enabled = true;
		}
	}

	/// <summary>
	/// Formats the bound value into a localized string that Awake looks up once from key, and
	/// writes the result to the TextView.
	/// </summary>
	[RequireComponent(typeof(TextView))]
	public class BindLocalizeTextView : BindSingleView
	{
		protected TextView textView;

		public string key;

		protected string localizedFormat;

		public override void Awake()
		{
			base.Awake();
			textView = base.gameObject.GetComponent<TextView>();
			if (textView != null)
			{
				// The text starts empty so nothing shows before the first update.
				textView.text = string.Empty;
			}
			if (!string.IsNullOrEmpty(key))
			{
				// The format is read only here, so changes to key after Awake are not picked up.
				localizedFormat = Localization.instance.Get(key);
			}
		}

		public override void UpdateView()
		{
			object byPath = GetByPath(BindPath);
			TextUpdate(byPath);
		}

		/// <summary>
		/// Lets callers push a value directly, bypassing BindPath.
		/// </summary>
		public void UpdateView(object val)
		{
			TextUpdate(val);
		}

		public void TextUpdate(object val)
		{
			// With no localized format the text is left untouched. A null value fills the
			// placeholder with an empty string.
			if (!string.IsNullOrEmpty(localizedFormat))
			{
				if (val == null)
				{
					val = string.Empty;
				}
				if (textView != null)
				{
					textView.text = string.Format(localizedFormat, val);
				}
			}
		}
	}

	/// <summary>
	/// Formats the values at BindPaths, in order, into the UILabel, with a null value as an empty
	/// string. For example, Format "{0}/{1}" with values 3 and null gives "3/".
	/// </summary>
	public class BindMultiTextView : BindMultiView
	{
		public string Format;

		public override void UpdateView()
		{
			List<string> list = new List<string>();
			foreach (string bindPath in BindPaths)
			{
				object byPath = GetByPath(bindPath);
				if (byPath != null)
				{
					list.Add(byPath.ToString());
				}
				else
				{
					list.Add(string.Empty);
				}
			}
			UILabel uILabel = base.gameObject.GetComponent<UILabel>();
			if (uILabel != null)
			{
				uILabel.text = string.Format(Format, list.ToArray());
			}
		}
	}

	public class BindMultiView : ViewBase
	{
		public List<string> BindPaths;
	}
}
