/*
 * A touch button that does its own hit testing against a rectangle of HitAreaWidth by
 * HitAreaHeight reference pixels around its world position. Update reads Input.touches every frame
 * and routes the began, moved, ended and canceled phases to pointer handlers. Those handlers track
 * which finger ids are over the button and which are pressing it, and raise Entered, Leaved, Down,
 * Cancelled and Click. Only one press is tracked at a time. A release over the hit area raises
 * Click and plays the click sound; any other release raises Cancelled. While Locked is set, the
 * next Update cancels any press and hover, and input is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuButton : MonoBehaviour
{
	public event Action<MenuButton> Entered;
	public event Action<MenuButton> Leaved;
	public event Action<MenuButton> Down;
	public event Action<MenuButton> Cancelled;
	public event Action<MenuButton> Click;

	public bool IsAnyPointerOver
	{
		get
		{
			return _pointerIdsOver.Count > 0;
		}
	}
	public bool IsButtonDown
	{
		get
		{
			return _pointerIdsDown.Count > 0;
		}
	}

	public AudioClip DownAudioClip;
	public AudioClip ClickAudioClip;
	public float Volume = 1;
	/// <summary>
	/// ZoomScale is added to localScale on enter and subtracted on leave, so enter and leave must
	/// stay paired.
	/// </summary>
	public float ZoomScale = 0.1f;
	public float HitAreaWidth = 100;
	public float HitAreaHeight = 100;

	public bool Locked;

	List<int> _pointerIdsOver = new List<int>();
	List<int> _pointerIdsDown = new List<int>();
	RectTransform _rectTransform;
	public RectTransform RectTransform
	{
		get
		{
			if (_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}

	Canvas _canvas;
	Canvas Canvas
	{
		get
		{
			if (_canvas == null)
			{
				_canvas = gameObject.GetComponentInParent<Canvas>();
			}
			return _canvas;
		}
	}

	float PixelsPerUnit
	{
		get
		{
			// The CanvasScaler's reference pixels per unit converts the HitArea sizes to world
			// units. With no scaler this returns 0.
			CanvasScaler scaler = Canvas.GetComponent<CanvasScaler>();
			if (scaler == null)
			{
				return 0;
			}
			return scaler.referencePixelsPerUnit;
		}
	}

	public float HitAreaLeft
	{
		get
		{
			// With HitAreaWidth 100 and 100 pixels per unit the half-width is 0.5, so the area
			// spans x-0.5 to x+0.5 in world units.
			return transform.position.x - HitAreaWidth / PixelsPerUnit * 0.5f;
		}
	}
	public float HitAreaRight
	{
		get
		{
			return transform.position.x + HitAreaWidth / PixelsPerUnit * 0.5f;
		}
	}
	public float HitAreaBottom
	{
		get
		{
			return transform.position.y - HitAreaHeight / PixelsPerUnit * 0.5f;
		}
	}
	public float HitAreaTop
	{
		get
		{
			return transform.position.y + HitAreaHeight / PixelsPerUnit * 0.5f;
		}
	}

	protected virtual void OnEntered()
	{
		transform.localScale += Vector3.one * ZoomScale;
		if (Entered != null)
		{
			Entered(this);
		}
	}

	protected virtual void OnLeaved()
	{
		transform.localScale -= Vector3.one * ZoomScale;
		if (Leaved != null)
		{
			Leaved(this);
		}
	}

	protected virtual void OnDown()
	{
		if (Down != null)
		{
			Down(this);
		}
		DownSound.Volume = Volume;
		DownSound.Play();
	}

	protected virtual void OnCancelled()
	{
		if (Cancelled != null)
		{
			Cancelled(this);
		}

	}

	protected virtual void OnClick()
	{
		if (Click != null)
		{
			Click(this);
		}
		ClickSound.Volume = Volume;
		ClickSound.Play();
	}

	/// <summary>
	/// The screen point is converted through the canvas's world camera, falling back to
	/// Camera.main. Only x and y are compared.
	/// </summary>
	protected bool CheckHit(Vector3 screenPosition)
	{
		if (Canvas == null)
		{
			return false;
		}
		Camera cam = Canvas.worldCamera;
		if (cam == null)
		{
			cam = Camera.main;
		}
		Vector3 worldPointerPosition = cam.ScreenToWorldPoint(screenPosition);
		if (worldPointerPosition.x >= HitAreaLeft && worldPointerPosition.x <= HitAreaRight && worldPointerPosition.y >= HitAreaBottom && worldPointerPosition.y <= HitAreaTop)
		{
			return true;
		}
		return false;
	}

	Sound DownSound;
	Sound ClickSound;

	void Start()
	{
		DownSound = Sound.Create(DownAudioClip);
		ClickSound = Sound.Create(ClickAudioClip);
	}

	void Update()
	{
		// While locked, any press is cancelled and any hover ended once. The lists are then
		// cleared so those events do not repeat the next frame.
		if (Locked)
		{
			if (IsButtonDown)
			{
				OnCancelled();
				_pointerIdsDown.Clear();
			}
			if (IsAnyPointerOver)
			{
				OnLeaved();
				_pointerIdsOver.Clear();
			}
			return;
		}
		// Only touches are read here. Stationary touches are skipped.
		foreach (var touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					HandlePointerDown(touch.fingerId, touch.position);
					break;
				case TouchPhase.Canceled:
					HandlePointerUp(touch.fingerId, touch.position, true);
					break;
				case TouchPhase.Ended:
					HandlePointerUp(touch.fingerId, touch.position);
					break;
				case TouchPhase.Moved:
					HandlePointerMove(touch.fingerId, touch.position, true);
					break;
			}
		}
	}

	void HandlePointerDown(int pointerId, Vector3 screenPosition)
	{
		// A second finger cannot start a press while one is held.
		if (IsButtonDown)
		{
			return;
		}

		if (!CheckHit(screenPosition))
		{
			return;
		}

		// Entered is raised only for the first pointer over the button, so the zoom is applied
		// once however many fingers are over it.
		if (!_pointerIdsOver.Contains(pointerId))
		{
			bool isAnyPointerOver = IsAnyPointerOver;
			_pointerIdsOver.Add(pointerId);
			if (!isAnyPointerOver)
			{
				OnEntered();
			}
		}
		_pointerIdsDown.Add(pointerId);
		OnDown();

	}

	void HandlePointerUp(int pointerId, Vector3 screenPosition, bool cancelled = false)
	{
		// Only the finger that pressed can release; the end of any other finger is ignored.
		if (!IsButtonDown || !_pointerIdsDown.Contains(pointerId))
		{
			return;
		}
		// The list is cleared before events are raised, so Click handlers see IsButtonDown as
		// false.
		_pointerIdsDown.Clear();

		if (!cancelled && CheckHit(screenPosition))
		{
			OnClick();
		}
		else
		{
			OnCancelled();
		}

		// The state is captured before removal, so Leaved fires only on the change from some
		// pointers over to none.
		bool isAnyPointerOver = IsAnyPointerOver;
		if (_pointerIdsOver.Contains(pointerId))
		{
			_pointerIdsOver.Remove(pointerId);
		}
		if (isAnyPointerOver && !IsAnyPointerOver)
		{
			OnLeaved();
		}

	}

	void HandlePointerMove(int pointerId, Vector3 screenPosition, bool pointerIsDown)
	{
		// The only caller passes true, so moves are followed only for the pressing finger.
		// Dragging off the area raises Leaved and dragging back raises Entered; the release then
		// decides between Click and Cancelled.
		if (pointerIsDown)
		{
			if (!IsButtonDown || !_pointerIdsDown.Contains(pointerId))
			{
				return;
			}
		}

		bool isHit = CheckHit(screenPosition);
		bool initialIsAnyPointerOver = IsAnyPointerOver;
		if (isHit && !_pointerIdsOver.Contains(pointerId))
		{
			_pointerIdsOver.Add(pointerId);
		}
		else if (!isHit && _pointerIdsOver.Contains(pointerId))
		{
			_pointerIdsOver.Remove(pointerId);
		}

		if (IsAnyPointerOver && initialIsAnyPointerOver != IsAnyPointerOver)
		{
			OnEntered();
		}
		else if (!IsAnyPointerOver && initialIsAnyPointerOver != IsAnyPointerOver)
		{
			OnLeaved();
		}
	}
}
