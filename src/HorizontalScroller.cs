/*
 * A horizontal carousel. It lays child objects out in a row, scrolls them with touch drags that
 * have momentum and soft bounds, and lifts and enlarges whichever item lies nearest the centre,
 * reporting it as selected. Awake moves the existing children into a generated "Items" container.
 * Each Update then rebuilds the layout if needed, reads touches, applies momentum and bounds,
 * shifts the container to -ScrollValue, picks the closest item and eases every item toward its
 * target. The selected item is reparented to the scroller itself, so its target x of 0 is the
 * scroller's origin, and it goes back to the container when deselected.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalScroller : MonoBehaviour
{
	public event System.Action<GameObject> ItemDeselected;
	public event System.Action<GameObject> ItemSelected;
	/// <summary>
	/// Raised from Update only, after the selection switches to another item or to null;
	/// SetSelectedItemInstantly raises only the selected and deselected events.
	/// </summary>
	public event System.Action ItemChanged;

	/// <summary>
	/// While true, HandleInput drops any tracked finger and ignores touches, but momentum decay and
	/// the easing back into bounds keep running.
	/// </summary>
	public bool Locked;
	/// <summary>
	/// Used to turn touch screen positions into world positions at the container's depth; it must
	/// be assigned before any touch arrives.
	/// </summary>
	public Camera ReferenceCamera;
	
	/// <summary>
	/// Space added after each item's start position; with RespectItemBounds the item's measured
	/// renderer width is added as well. Changes are picked up on the next Update.
	/// </summary>
	public float ItemGap = 0.66f;
	public bool RespectItemBounds = true;

	public float SelectedItemTargetY = 1.2f;
	public float UnselectedItemTargetY = -1f;
	public float SelectedItemTargetScale = 1.1f;
	public float UnselectedItemTargetScale = 0.84f;

	/// <summary>
	/// Offset in container-local units. The container sits at -ScrollValue, so a ScrollValue equal
	/// to an item's DefaultPosition puts that item's slot at the scroller's origin.
	/// </summary>
	public float ScrollValue = 0f;

	private Transform _itemsContainer;

	private List<Item> _items = new List<Item>();
	private Item _selectedItem;

	/// <summary>
	/// Copies of the inspector values, compared each frame to detect edits that need a new layout.
	/// </summary>
	private float _itemGap;
	private bool _respectBounds;
	private bool _itemPositionsDirty;
	
	/// <summary>
	/// Scroll range: _min is always 0 and _max is the last item's DefaultPosition.
	/// </summary>
	private float _min;
	private float _max;

	/// <summary>
	/// -1 means no finger is being tracked; otherwise it holds the fingerId that owns the drag.
	/// </summary>
	private int _pointerId = -1;
	/// <summary>
	/// Scroll speed in units per second, built up by drags and applied only after release.
	/// </summary>
	private float _velocity = 0f;

	/// <summary>
	/// Drag baseline, reset on every move event so each event applies only its own increment.
	/// </summary>
	private float _startScrollValue;
	private Vector2 _startScrollInputPosition;
	
	public GameObject SelectedItem 
	{
		get
		{
			return _selectedItem != null ? _selectedItem.ItemObject : null;
		}
	}

	/// <summary>
	/// Records the object's current scale as its default (targets multiply it), parents it to the
	/// container at the unselected height with x 0, and marks the layout dirty so positions are
	/// assigned on the next Update or SetSelectedItemInstantly.
	/// </summary>
	public void AddItem(GameObject itemObject)
	{
		Item item = new Item(itemObject);
		itemObject.transform.parent = _itemsContainer;
		itemObject.transform.localPosition = new Vector3(0f, UnselectedItemTargetY, itemObject.transform.localPosition.z);
		itemObject.transform.localScale = item.DefaultItemObjectLocalScale * UnselectedItemTargetScale;
		_items.Add(item);
		_itemPositionsDirty = true;
	}

	/// <summary>
	/// Snaps to a selection without easing. The layout is rebuilt first so DefaultPosition is
	/// current, and objects not in the list are ignored. Reselecting the current item raises both
	/// the deselected and the selected events.
	/// </summary>
	public void SetSelectedItemInstantly(GameObject itemObject)
	{
		UpdateItemDefaultPositionsIfNeeded();

		Item item = GetItemWithItemObject(itemObject);
		if (item == null) return;

		if (_selectedItem != null)
		{
			_selectedItem.ItemObject.transform.parent = _itemsContainer;
			Vector3 targetPosition = _selectedItem.ItemObject.transform.localPosition;
			targetPosition.x = _selectedItem.DefaultPosition;
			targetPosition.y = UnselectedItemTargetY;
			_selectedItem.ItemObject.transform.localPosition = targetPosition;
			_selectedItem.ItemObject.transform.localScale = _selectedItem.DefaultItemObjectLocalScale * UnselectedItemTargetScale;
			OnItemDeselected(_selectedItem);
		}

		_selectedItem = item;
		_selectedItem.ItemObject.transform.parent = transform;
		
		Vector3 localPosition = _selectedItem.ItemObject.transform.localPosition;
		localPosition.x = 0f;
		localPosition.y = SelectedItemTargetY;
		_selectedItem.ItemObject.transform.localPosition = localPosition;
		_selectedItem.ItemObject.transform.localScale = _selectedItem.DefaultItemObjectLocalScale * SelectedItemTargetScale;

		// Aligns the scroll with the new item, so on the next Update the container lines that
		// item's slot up with the origin instead of scrolling toward it.
		ScrollValue = _selectedItem.DefaultPosition;

		OnItemSelected(_selectedItem);
	}

	protected virtual void OnItemDeselected(Item item)
	{
		if (ItemDeselected != null)
		{
			ItemDeselected(item.ItemObject);
		}
	}

	protected virtual void OnItemSelected(Item item)
	{
		if (ItemSelected != null)
		{
			ItemSelected(item.ItemObject);
		}
	}

	protected virtual void OnItemChanged()
	{
		if (ItemChanged != null)
		{
			ItemChanged();
		}
	}

	/// <summary>
	/// Children are collected before the container is created, because creating it adds a child and
	/// AddItem reparents children, both of which would shift indexes and childCount mid-loop.
	/// </summary>
	void Awake()
	{
		_itemGap = ItemGap;
		_respectBounds = RespectItemBounds;

		// Read all items from the child objects.
		List<GameObject> items = new List<GameObject>();
		int currentItemCount = transform.childCount;
		for (int i = 0; i < currentItemCount; i++)
		{
			items.Add(transform.GetChild(i).gameObject);
		}

		_itemsContainer = new GameObject("Items").transform;
		_itemsContainer.transform.parent = transform;
		_itemsContainer.transform.localPosition = Vector3.zero;

		for (int i = 0; i < currentItemCount; i++)
		{
			AddItem(items[i]);
		}
	}

	/// <summary>
	/// The order matters. Layout comes first so the bounds are current, and the container is moved
	/// before the selection check because GetClosestItemToCenter reads its world position.
	/// </summary>
	void Update()
	{
		// Update all item positions if need be.
		UpdateItemDefaultPositionsIfNeeded();

		// Handle touch/mouse input.
		HandleInput();

		// Handle velocity.
		HandleVelocity();

		// Handle out of bounds ScrollValue.
		HandleScrollValueOutOfBounds();

		// Update items container.
		_itemsContainer.transform.localPosition = new Vector3(-ScrollValue, 0f, 0f);

		// Check for new selection.
		Item closestItemToCenter = GetClosestItemToCenter();
		// Compares by reference; with no items the closest is null, so a previous selection is
		// deselected and nothing is selected.
		if (_selectedItem != closestItemToCenter)
		{
			if (_selectedItem != null)
			{
				_selectedItem.ItemObject.transform.parent = _itemsContainer;
				OnItemDeselected(_selectedItem);
			}

			_selectedItem = closestItemToCenter;

			if (_selectedItem != null)
			{
				_selectedItem.ItemObject.transform.parent = transform;
				OnItemSelected(_selectedItem);
			}

			OnItemChanged();
		}

		// Lerp items.
		LerpItemPositions();
	}

	/// <summary>
	/// Below 0.2 the velocity stops; otherwise it decays exponentially, at 5 per second when
	/// released and 40 per second while a finger is down. For example, 10 units/s at dt 0.016 after
	/// release becomes 10 × e^-0.08 ≈ 9.23. While dragging, the finger sets ScrollValue directly.
	/// </summary>
	private void HandleVelocity()
	{
		if (Mathf.Abs(_velocity) < 0.2f)
		{
			_velocity = 0f;
		}
		else
		{
			_velocity *= Mathf.Exp((_pointerId < 0 ? -5 : -40) * Time.deltaTime);
		}
		
		if (_pointerId < 0) 
		{
			ScrollValue += _velocity * Time.deltaTime;
		}
	}

	/// <summary>
	/// After release, a ScrollValue past either bound is pulled back by 10 × distance per second,
	/// and momentum is damped. Example: ScrollValue 5.5, _max 5, dt 0.02 moves it to 5.4; within
	/// 0.001 it snaps. While dragging, OnPointerMove applies resistance instead.
	/// </summary>
	private void HandleScrollValueOutOfBounds()
	{
		if (_pointerId < 0) 
		{
			if (ScrollValue > _max)
			{
				_velocity *= Mathf.Exp(-10f * Time.deltaTime);
				float diff = _max - ScrollValue;
				if (Mathf.Abs(diff) < 0.001f)
				{
					ScrollValue = _max;
				}
				else
				{
					ScrollValue += diff * 10f * Time.deltaTime;
				}
			}
			else if (ScrollValue < _min)
			{
				_velocity *= Mathf.Exp(-10f * Time.deltaTime);
				float diff = _min - ScrollValue;
				if (Mathf.Abs(diff) < 0.001f)
				{
					ScrollValue = _min;
				}
				else
				{
					ScrollValue += diff * 10f * Time.deltaTime;
				}
			}
		}
	}
	
	/// <summary>
	/// Only touches are read; stationary touches are skipped because they change nothing.
	/// </summary>
	private void HandleInput()
	{
		if (Locked)
		{
			_pointerId = -1;
			return;
		}

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began) 
			{
				OnPointerDown(touch.fingerId, touch.position);
			} 
			else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) 
			{
				OnPointerUp(touch.fingerId, touch.position);
			} 
			else if (touch.phase == TouchPhase.Moved) 
			{
				OnPointerMove(touch.fingerId, touch.position);
			}
		}
	}

	private Item GetItemWithItemObject(GameObject itemObject)
	{
		foreach (Item item in _items)
		{
			if (item.ItemObject == itemObject)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Measures each item's layout slot (container world x plus DefaultPosition) against world x 0,
	/// not its eased current position. Scanning backward with a strict &lt; means a tie goes to the
	/// higher index. Returns null when the list is empty.
	/// </summary>
	private Item GetClosestItemToCenter()
	{
		Item currentItem;
		Item closestItem = null;
		float currentDistance;
		float minDistance = float.MaxValue;
		for (int i = _items.Count - 1; i >= 0; i--)
		{
			currentItem = _items[i];
			currentDistance = Mathf.Abs(_itemsContainer.transform.position.x + currentItem.DefaultPosition);
			if (currentDistance < minDistance)
			{
				minDistance = currentDistance;
				closestItem = currentItem;
			}
		}
		return closestItem;
	}

	private void UpdateItemDefaultPositionsIfNeeded()
	{
		if (_itemPositionsDirty || _itemGap != ItemGap || _respectBounds != RespectItemBounds)
		{
			_itemPositionsDirty = false;
			_itemGap = ItemGap;
			_respectBounds = RespectItemBounds;
			UpdateItemDefaultPositions();
		}
	}

	/// <summary>
	/// Lays items out left to right, each starting where the previous one's gap and width ended.
	/// Example: gap 0.66, first two widths 1 and 2, three items: positions 0, 1.66, 4.32, and _max
	/// is 4.32. With no items, _max keeps its previous value.
	/// </summary>
	private void UpdateItemDefaultPositions()
	{
		_min = 0f;
		float currentPosition = 0f;
		int itemCount = _items.Count;
		for (int i = 0; i < itemCount; i++)
		{
			Item item = _items[i];
			Vector3 itemObjectPosition = item.ItemObject.transform.localPosition;
			itemObjectPosition.x = currentPosition;
			item.ItemObject.transform.localPosition = itemObjectPosition;

			item.DefaultPosition = currentPosition;
			if (i == itemCount - 1)
			{
				_max = currentPosition;
			}
			
			currentPosition += _itemGap;

			if (_respectBounds)
			{
				Renderer[] renderers = item.ItemObject.GetComponentsInChildren<Renderer>();
				// The bounds start at the item's pivot with zero size, so the pivot always counts
				// toward the width. An item without renderers adds only the gap, and widths are
				// measured in world units at the item's current scale.
				Bounds bounds = new Bounds(item.ItemObject.transform.position, Vector3.zero);
				for (int ri = renderers.Length - 1; ri >= 0; ri--)
				{
					bounds.Encapsulate(renderers[ri].bounds);
				}
				currentPosition += bounds.size.x;
			}
		}
	}

	/// <summary>
	/// Each frame, position and scale move 16 × dt of the remaining distance and snap once within
	/// 0.01. Example: 1 unit away at dt 0.016 moves 0.256. The selected item targets x 0 in the
	/// scroller's space, and the others target their DefaultPosition in the container.
	/// </summary>
	private void LerpItemPositions()
	{
		for (int i = _items.Count - 1; i >= 0; i--) 
		{
			Item item = _items[i];
			Vector3 currentPosition = item.ItemObject.transform.localPosition;
			Vector3 targetPosition = new Vector3(item.DefaultPosition, UnselectedItemTargetY, item.ItemObject.transform.localPosition.z);
			Vector3 currentScale = item.ItemObject.transform.localScale;
			Vector3 targetScale = item.DefaultItemObjectLocalScale * UnselectedItemTargetScale;
			if (item == _selectedItem)
			{
				targetPosition.x = 0f;
				targetPosition.y = SelectedItemTargetY;
				targetScale = item.DefaultItemObjectLocalScale * SelectedItemTargetScale;
			}

			if ((targetPosition - currentPosition).magnitude <= 0.01f)
			{
				currentPosition = targetPosition;
			}
			else
			{
				currentPosition += (targetPosition - currentPosition) * 16f * Time.deltaTime;
			}
			
			if ((targetScale - currentScale).magnitude <= 0.01f)
			{
				currentScale = targetScale;
			}
			else
			{
				currentScale += (targetScale - currentScale) * 16f * Time.deltaTime;
			}

			item.ItemObject.transform.localPosition = currentPosition;
			item.ItemObject.transform.localScale = currentScale;
		}
	}

	/// <summary>
	/// Only the first finger down is tracked, and any momentum is cancelled. The screen point is
	/// projected to the container's depth so drag distances share ScrollValue's units.
	/// </summary>
	private void OnPointerDown(int pointerId, Vector2 screenPosition) 
	{
		if (_pointerId >= 0) return;
		
		_pointerId = pointerId;
		_velocity = 0f;
		
		Vector3 screenPosition3D = screenPosition;
		screenPosition3D.z = _itemsContainer.transform.position.z - ReferenceCamera.transform.position.z;
		screenPosition3D = ReferenceCamera.ScreenToWorldPoint(screenPosition3D);
		
		_startScrollValue = ScrollValue;
		_startScrollInputPosition = screenPosition3D;
	}
	
	private void OnPointerUp(int pointerId, Vector2 screenPosition) 
	{
		if (pointerId != _pointerId) return;
		_pointerId = -1;
	}
	
	/// <summary>
	/// A finger moving left gives a positive delta, which raises ScrollValue and moves the content
	/// left. Velocity gains 40 × delta per event and decays at 40 per second, so it roughly tracks
	/// recent drag speed. Past a bound only a third of the step is applied, e.g. a 0.3 drag adds
	/// 0.1, while velocity still gets the full delta.
	/// </summary>
	private void OnPointerMove(int pointerId, Vector2 screenPosition) 
	{
		if (pointerId != _pointerId) return;
		
		Vector3 screenPosition3D = screenPosition;
		screenPosition3D.z = _itemsContainer.transform.position.z - ReferenceCamera.transform.position.z;
		screenPosition3D = ReferenceCamera.ScreenToWorldPoint(screenPosition3D);
		
		Vector2 currentInputPosition = screenPosition3D;
		Vector2 directionVector = _startScrollInputPosition - currentInputPosition;
		_velocity += directionVector.x * 40;

		float newScrollValue = _startScrollValue + directionVector.x;
		if (newScrollValue < _min || newScrollValue > _max)
		{
			directionVector.x *= 0.33f;
		}
		
		ScrollValue = _startScrollValue + directionVector.x;
		
		_startScrollValue = ScrollValue;
		_startScrollInputPosition = currentInputPosition;
	}

	/// <summary>
	/// Holds an object's layout slot and the scale recorded when it was added.
	/// </summary>
	protected class Item
	{
		public float DefaultPosition;
		public Vector3 DefaultItemObjectLocalScale;
		public GameObject ItemObject;
		
		public Item(GameObject itemObject)
		{
			ItemObject = itemObject;
			DefaultItemObjectLocalScale = ItemObject.transform.localScale;
			DefaultPosition = 0f;
		}
	}
}
