/*
 * List cell that layers a sliced background, an icon texture, a selection frame and a small tick
 * sprite, and lays them out in proportion to its own size. The owning UIList sets the atlas
 * through AddedToList, toggles the selection frame and tick, and assigns the icon config. The
 * config's texture is loaded from ResourceCache and unloaded again when the item is set to null.
 */
using UnityEngine;

using Assets;
using Configs;

public class UIListItemRenderer : dfControl {

	#region Constants 

	private const float SelectionSpriteScaleY = 1.0666f;

	#endregion //Constants

	#region Static fields 

	private static readonly Vector2 IconOffset = new Vector2(0.08f, 0.08f);
	private static readonly Vector2 IconScale = new Vector2(0.8533f, 0.8533f);

	#endregion //Static fields

	#region Fields 

	private dfSlicedSprite backgroundSprite = null;
	private dfTextureSprite iconSprite = null;
	private dfSprite itemOwnedTickSprite = null;
	private dfSlicedSprite selectionSprite = null;

	private IIconConfig item = null;

	private bool isSelected = false;

	#endregion //Fields

	#region Public methods 

	public override void Awake() {
		base.Awake();

		backgroundSprite = AddControl<dfSlicedSprite>();
		backgroundSprite.IsInteractive = false;

		iconSprite = AddControl<dfTextureSprite>();
		iconSprite.IsInteractive = false;

		selectionSprite = AddControl<dfSlicedSprite>();
		selectionSprite.IsVisible = false;
		selectionSprite.IsInteractive = false;

		itemOwnedTickSprite = AddControl<dfSprite>();
		itemOwnedTickSprite.IsVisible = false;
		itemOwnedTickSprite.IsInteractive = false;
	}

	public void AddedToList() {
		// Must be called while the parent is a UIList, since the atlas is taken from it.
		var atlas = (parent as UIList).Atlas;

		backgroundSprite.Atlas = atlas;
		backgroundSprite.SpriteName = "panel-booster";

		itemOwnedTickSprite.Atlas = atlas;
		itemOwnedTickSprite.SpriteName = "icon-tick-small";

		selectionSprite.Atlas = atlas;
		selectionSprite.SpriteName = "panel-frame";
	}

	#endregion //Public methods

	#region Public properties 

	public bool IsSelected {
		get { return isSelected; }
		set {
			isSelected = value;
			selectionSprite.IsVisible = IsSelected;
		}
	}

	public bool IsTickVisible {
		get { return itemOwnedTickSprite.IsVisible; }
		set { itemOwnedTickSprite.IsVisible = value; }
	}

	public IIconConfig Item {
		get { return item; }
		set {
			if (item != value) {
				item = value;
				if (item == null) {
					var texture = iconSprite.Texture;
					if (texture != null) {
						iconSprite.Texture = null;
						ResourceCache.UnloadAsset(texture);
					}
				} else {
					var texture = ResourceCache.GetAsset(item.IconTextureId) as Texture;
					iconSprite.Texture = texture;
					// The icon is inset by 8% and scaled to 85.33% of the cell: a 150 by 150 cell
					// gives the icon position (12, 12) and a size of about 128 by 128.
					iconSprite.RelativePosition = new Vector3(Size.x * IconOffset.x, Size.y * IconOffset.y);
					iconSprite.Size = new Vector2(Size.x * IconScale.x, Size.y * IconScale.y);
				}
			}
		}
	}

	#endregion //Public properties

	protected internal override void OnSizeChanged() {
		base.OnSizeChanged();

		backgroundSprite.Size = Size;

		iconSprite.RelativePosition = new Vector3(Size.x * IconOffset.x, Size.y * IconOffset.y);
		iconSprite.Size = new Vector2(Size.x * IconScale.x, Size.y * IconScale.y);

		selectionSprite.Width = Width;
		// The frame is drawn taller than the cell: a cell 150 high gives a frame about 160 high.
		selectionSprite.Height = Height * SelectionSpriteScaleY;

		// Insets the tick from the bottom-right corner by 1.35 times its own size: cell width 150
		// and a tick 20 wide give x 123, leaving a 7 pixel gap on the right.
		Vector3 itemOwnedTickSpriteRelativePosition = new Vector3(Width - itemOwnedTickSprite.Width * 1.35f, Height - itemOwnedTickSprite.Height * 1.35f, 0);
		itemOwnedTickSprite.RelativePosition = itemOwnedTickSpriteRelativePosition;
	}
}
