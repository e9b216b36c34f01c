#define USING_UNIRX
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
#if USING_UNIRX
using UniRx;
using UniRx.Triggers;
#endif

namespace MVP
{
	[RequireComponent(typeof(ScrollRect))]
	public class UINormalizeAnchoredPosition : MonoBehaviour
	{
		public class GenerationVector2Comparer : IEqualityComparer<Vector2>
		{
			public float threshold;

			public GenerationVector2Comparer(float iThreahold)
			{
				threshold = iThreahold;
			}

			public bool Equals(Vector2 x, Vector2 y)
			{
				return (x - y).sqrMagnitude < threshold;
			}

			public int GetHashCode(Vector2 v2)
			{
				return v2.GetHashCode();
			}
		}
		
		public enum NormalizeTriggerType
		{
			MOVING_STOPPED,
			RELEASE_TOUCH,
		}

		[Tooltip( "정규화 트리거 타입" )]
		public NormalizeTriggerType triggerType;
		/// <summary>
		/// 정규화 값
		/// </summary>
		[Tooltip("정규화 값" )]
		public Vector2 normal = Vector2.zero;

		/// <summary>
		/// 오프셋 값
		/// </summary>
		[Tooltip("오프셋 값" )]
		public Vector2 offset = Vector2.zero;
		
		/// <summary>
		/// 이 지정 시간(초) 만큼 연달아오는 이동값을 받아서 반영함 
		/// </summary>
		[Tooltip("이 지정 시간(초) 만큼 연달아오는 이동값을 받아서 반영함" )]
		public float slideThrottle = 0.1f;
		/// <summary>
		/// 슬라이드가 구동되어서 목적지까지 이동에 들일 시간(초)
		/// </summary>
		[Tooltip("슬라이드가 구동되어서 목적지까지 이동에 들일 시간(초)" )]
		public float slideDuration = 0.7f;
		
		/// <summary>
		/// 이 이하의 값은 이동시에 같은 값이 온거로 처리함. 
		/// </summary>
		[Tooltip("이 이하의 값은 이동시에 같은 값이 온거로 처리함." )]
		public float normalizeThreshold = 0.001f;
		
		/// <summary>
		/// 트위닝에 반영할 이동 easing타입
		/// </summary>
		[Tooltip("트위닝에 반영할 이동 easing타입" )]
		public GoEaseType easeType = GoEaseType.QuadOut;
		
		/// <summary>
		/// touch시작시 위치
		/// </summary>
		private Vector2 _pointerDownPosition = Vector2.zero;

		[Tooltip("Center to clickable zone")]
		public Transform clickZoneCenter = null;
		[Tooltip("Outbound of clickable zone")]
		public Transform clickZoneBounds = null;
		
		private ObservableEventTrigger _contentTrigger;
		private Transform _clickZoneCenterPointOnScreenTransform;
		private Transform _clickZoneBoundsPointOnScreenTransform;
		private CompositeDisposable _disposables;
		private GoTween _tween;
		private ScrollRect _scrollRect;
		
		private bool _isDragging;

		public RectTransform Content => _scrollRect.content;

		public Vector2 CurrentDestination { get; private set; }

		public void Awake()
		{
			_scrollRect = GetComponent<ScrollRect>();
			_contentTrigger = Content.gameObject.AddComponent<ObservableEventTrigger>();
			if (clickZoneCenter != null)
				_clickZoneCenterPointOnScreenTransform = clickZoneCenter.transform;
			if (clickZoneBounds != null)
				_clickZoneBoundsPointOnScreenTransform = clickZoneBounds.transform;
		}

		public IObservable<Unit> OnClickAsObservableEvery()
		{
			return _contentTrigger.OnPointerClickAsObservable()
				.Where(arg => (_pointerDownPosition - arg.position).sqrMagnitude <= 10f)
				.Where(arg => clickZoneCenter == null || clickZoneBounds == null || _isAvailableSpotToClick(arg))
				.SampleImmediate(PresenterConfigs.DEFAULT_BUTTON_THROTTLE)
				.AsUnitObservable();
		}

		private bool _isAvailableSpotToClick(PointerEventData pointer)
		{
			var centerPos = (Vector2)pointer.enterEventCamera.WorldToScreenPoint(_clickZoneCenterPointOnScreenTransform.position);
			var boundPos = (Vector2)pointer.enterEventCamera.WorldToScreenPoint(_clickZoneBoundsPointOnScreenTransform.position);
			var clickedPos = pointer.position - centerPos;
			return clickedPos.sqrMagnitude <= (centerPos - boundPos).sqrMagnitude;
		}

		private void _onPositionChanged(Vector2 pos)
		{
			KillTweening();
			CurrentDestination = normalizePosition(pos) + offset;
			_tween = Go.to(Content.transform as RectTransform, slideDuration, new GoTweenConfig().vector2Prop("anchoredPosition", CurrentDestination, false));
			_tween.easeType = easeType;
		}
		
		public void KillTweening()
		{
			if (_tween != null && _tween.state == GoTweenState.Running)
			{
				_tween.destroy();
				_tween = null;
			}
		}

		public void Shift(int shift)
		{
			KillTweening();
			CurrentDestination += normal* shift;
			_tween = Go.to(Content.transform as RectTransform, slideDuration, new GoTweenConfig().vector2Prop("anchoredPosition", CurrentDestination, false));
			_tween.easeType = easeType;
		}

		public void OnDisable()
		{
			if (_disposables != null)
				_disposables.Dispose();
			KillTweening();
		}

		private Vector2 normalizePosition(Vector2 pos)
		{
			return new Vector2(normal.x != 0 ? Mathf.Round(pos.x/normal.x) * normal.x : pos.x, normal.y != 0 ? Mathf.Round(pos.y/normal.y) * normal.y : pos.y);
		}
		
		private bool IsTweenIdle( long tick) { return _tween == null || !(_tween.state == global::GoTweenState.Running); }

		private bool IsNotDragging( long tick) { return !_isDragging; }

		private Vector2 GetContentPosition( long tick) { return (this.Content.transform as global::UnityEngine.RectTransform).anchoredPosition; }

		private void OnContentBeginDrag( global::UnityEngine.EventSystems.PointerEventData arg) { this._isDragging = true; this.KillTweening(); this._scrollRect.OnBeginDrag(arg); }

		private void OnContentEndDrag( global::UnityEngine.EventSystems.PointerEventData arg) { if (this._isDragging) { this._isDragging = false; } this._scrollRect.OnEndDrag(arg); }

		private void OnContentPointerDown( global::UnityEngine.EventSystems.PointerEventData arg) { this._pointerDownPosition = arg.position; this.KillTweening(); }

		private void OnContentDragStart( global::UnityEngine.EventSystems.PointerEventData arg) { this.KillTweening(); this._scrollRect.OnBeginDrag(arg); }

		private void OnContentPointerUp( global::UnityEngine.EventSystems.PointerEventData arg) { this._onPositionChanged((this.Content.transform as global::UnityEngine.RectTransform).anchoredPosition); }

		private void OnContentTouchStart( global::UnityEngine.EventSystems.PointerEventData arg) { this._pointerDownPosition = arg.position; this.KillTweening(); }
	}
}
