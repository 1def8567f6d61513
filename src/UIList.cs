/*
 * Scrolling list that keeps each item alongside a renderer at the same index and draws the
 * renderer from an icon config. Clicking a renderer selects its index and raises SelectionChanged.
 * Clear returns all renderers to a pool that AddItem reuses before creating new ones, and
 * OnDestroy destroys whatever is pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Configs;

public class UIList : dfScrollPanel {

	#region Fields 

	private Vector2 itemRendererSize = Vector2.zero;

	/// <summary>
	/// items and itemRenderers grow and clear together, so one index is valid for both.
	/// </summary>
	private IList<object> items = new List<object>();
	private IList<UIListItemRenderer> itemRenderers = new List<UIListItemRenderer>();
	/// <summary>
	/// -1 means nothing is selected; only Clear sets it back.
	/// </summary>
	private int selectedIndex = -1;

	private Stack<UIListItemRenderer> itemRenderersPool = new Stack<UIListItemRenderer>();

	#endregion //Fields

	#region Public methods 

	public override void Awake() {
		base.Awake();

		ClipChildren = true;
		AutoLayout = true;
		UseScrollMomentum = true;
	}

	public void AddItem(object item, IIconConfig iconConfig, bool isTickVisible) {
		items.Add(item);

		var itemRenderer = GetItemRenderer();
		AddControl(itemRenderer);
		// Z order follows the item index.
		itemRenderer.ZOrder = items.Count - 1;
		itemRenderer.IsVisible = true;
		itemRenderer.IsSelected = false;
		// Called after the renderer is added, since AddedToList reads the atlas from its parent
		// list.
		itemRenderer.AddedToList();
		itemRenderer.Click += OnItemRendererClick;
		// Size is set before Item so the icon is laid out at the final size.
		itemRenderer.Size = itemRendererSize;
		// The item object is what GetItemAt and SelectedItem return; only the icon config reaches
		// the renderer.
		itemRenderer.Item = iconConfig;
		itemRenderer.IsTickVisible = isTickVisible;
		itemRenderers.Add(itemRenderer);
	}

	public void Clear() {
		for (int i = 0; i < itemRenderers.Count; i++) {
			var itemRenderer = itemRenderers[i];
			// Setting Item to null makes the renderer unload its icon texture before it goes to
			// the pool.
			itemRenderer.Item = null;
			// Unsubscribing before pooling keeps a reused renderer from calling the handler twice
			// per click.
			itemRenderer.Click -= OnItemRendererClick;
			ReleaseItemRenderer(itemRenderer);
		}
		items.Clear();
		itemRenderers.Clear();
		// Resetting the selection here does not raise SelectionChanged.
		selectedIndex = -1;
		ScrollPosition = Vector2.zero;
		if (UseScrollMomentum) {
			UseScrollMomentum = false;
			UseScrollMomentum = true;
		}
	}

	public object GetItemAt(int index) {
		if (index < 0 || index >= itemRenderers.Count) {
			throw new System.ArgumentOutOfRangeException("Supplied index is out of range");
		}
		return items[index];
	}

	public UIListItemRenderer GetItemRendererAt(int index) {
		if (index < 0 || index >= itemRenderers.Count) {
			throw new System.ArgumentOutOfRangeException("Supplied index is out of range");
		}
		return itemRenderers[index];
	}

	public void SetTickVisibility(int index, bool isVisible) {
		if (index < 0 || index >= itemRenderers.Count) {
			throw new System.ArgumentOutOfRangeException("Supplied index is out of range");
		}
		itemRenderers[index].IsTickVisible = isVisible;
	}

	public void ScrollToIndex(int index) {
		if (index < 0 || index >= itemRenderers.Count) {
			throw new System.ArgumentOutOfRangeException("Supplied index is out of range");
		}
		ScrollIntoView(itemRenderers[index]);
	}

	private void OnItemRendererClick(dfControl control, dfMouseEventArgs mouseEvent) {
		// Marks the click as handled.
		mouseEvent.Use();

		var itemRenderer = control as UIListItemRenderer;
		var index = itemRenderers.IndexOf(itemRenderer);
		if (index != -1) {
			SelectedIndex = index;
		}
	}

	private void ResizeRenderers() {
		for (int i = 0; i < itemRenderers.Count; i++) {
			itemRenderers[i].Size = itemRendererSize;
		}
	}

	private UIListItemRenderer GetItemRenderer() {
		if (itemRenderersPool.Count > 0) {
			return itemRenderersPool.Pop();
		} else {
			UIListItemRenderer newItemRenderer = AddControl<UIListItemRenderer>();
			return newItemRenderer;
		}
	}

	private void ReleaseItemRenderer(UIListItemRenderer itemRenderer) {
		itemRenderer.IsVisible = false;
		RemoveControl(itemRenderer);
		itemRenderersPool.Push(itemRenderer);
	}

	#endregion //Public methods

	#region Public properties 

	public int ItemCount { get { return items.Count; } }

	public float ItemRendererWidth {
		get { return itemRendererSize.x; }
		set {
			if (itemRendererSize.x != value) {
				itemRendererSize.x = value;
				ResizeRenderers();
			}
		}
	}

	public float ItemRendererHeight {
		get { return itemRendererSize.y; }
		set {
			if (itemRendererSize.y != value) {
				itemRendererSize.y = value;
				ResizeRenderers();
			}
		}
	}

	public int SelectedIndex {
		get { return selectedIndex; }
		set {
			// Unchanged, negative or out-of-range values are ignored, so the selection cannot be
			// cleared through this setter.
			if (selectedIndex != value && value >= 0 && value < items.Count) {
				selectedIndex = value;

				for (int i = 0; i < itemRenderers.Count; i++) {
					itemRenderers[i].IsSelected = i == selectedIndex;
				}

				if (SelectionChanged != null) {
					SelectionChanged(this, System.EventArgs.Empty);
				}
			}
		}
	}

	public object SelectedItem {
		get { return selectedIndex == -1 ? null : items[selectedIndex]; }
		set {
			// IndexOf compares by equality, so with duplicate items the first match is selected;
			// an item not in the list leaves the selection unchanged.
			var index = items.IndexOf(value);

			if (index != -1) {
				SelectedIndex = index;
			}
		}
	}

	#endregion //Public properties

	#region Public events 

	public event System.EventHandler SelectionChanged;

	#endregion //Public events

	public override void OnDestroy() {
		// Clear moves every renderer into the pool first, so the loop below destroys all of them.
		Clear();

		while (itemRenderersPool.Count > 0) {
			UIListItemRenderer itemRenderer = itemRenderersPool.Pop();
			Destroy(itemRenderer.gameObject);
		}

		base.OnDestroy();
	}
}
