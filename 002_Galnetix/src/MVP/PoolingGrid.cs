/*
 * Base for a scrolling grid that keeps only items near a center point in view, telling subclasses
 * through OnIndexAppeared and OnIndexDisappeared which indices enter or leave. Setting List
 * resizes nothing; MarkAsRefresh, also called from OnEnable, makes the next Update size the
 * content and compute _showDiffs. Each Update in which the content moved turns its local position
 * plus _centerOffset into a center index and compares the window [center - _showDiffs, center +
 * _showDiffs) with the one stored from the previous pass. OnDisable reports the current window as
 * gone and sets _isFirst, so the next pass reports every index again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;


namespace MVP
{
	/// <summary>
	/// Poolgrid base class.
	/// </summary>
	public abstract class PoolingGrid : MonoBehaviour
	{
		public enum Movement
		{
			Horizontal,
			Vertical
		}

		[Tooltip("ScrollRect의 RectTransform")]
		public RectTransform scrollRect;

		[Tooltip("ScrollRect의 Content")]
		public RectTransform content;

		[Tooltip("표시 구역의 중앙점.")]
		public Transform centerPoint;

		[Tooltip("표시 구역의 중심점으로부터 표시될 아이템의 거리 표기용 GameObject.")]
		public Transform disappearPoint;

		[Tooltip("각 아이템의 사이즈")]
		public Vector2 itemSize = new Vector2(100f, 100f);
		

		[Tooltip("아이템간 공간")]
		public Vector2 spacing = Vector2.zero;

		[Tooltip("전체 레이아웃의 상하좌우 공간")]
		public RectOffset padding;


		[Tooltip("Content의 공간이 item의 갯수가 부족해 남는 경우. 아이템을 이 Anchor 위치로부터 정렬함. 0-1사이의 값. 0.5면 중앙. 기본 0.5,0.5")]
		public Vector2 itemAnchorOnContent = Vector2.one / 2f;

		[Tooltip("스크롤할 방향을 결정지음")]
		public Movement movement = Movement.Vertical;

		[Tooltip("개행할 위치. 1개 줄당 표시될 아이템 갯수 최소수는 1")]
		public int wrapAt = 1;

		[Tooltip("Content의 최소 사이즈. 아이템 갯수가 부족하더라도 이 사이즈가 유지됨")]
		public Vector2 minimumContentSize;

		[Tooltip("set as infinite scroll. it dosent exists list end.")]
		public bool asInfiniteScroll;

		/// <summary>
		/// Cached in OnEnable; Update and the cleanup read it, so both rely on OnEnable having run.
		/// </summary>
		protected RectTransform contentRectTransform;

		/// <summary>
		/// Half-width, in indices, of the window of shown items; recomputed in _onRefresh.
		/// </summary>
		protected int _showDiffs = 1;
		/// <summary>
		/// Vector from the center point to the scroll rect's position in content local space, added
		/// to the content position before it becomes an index.
		/// </summary>
		protected Vector2 _centerOffset = Vector2.zero;
		protected Vector2 _itemOffset = Vector3.zero;
		/// <summary>
		/// A UniRx ReactiveProperty, so ObserveListChanged subscribers get the current list at once
		/// and assigning the same list again raises nothing.
		/// </summary>
		protected ReactiveProperty<IList> _list = new ReactiveProperty<IList>();

		/// <summary>
		/// Gets or sets the list that pooling roll management.
		/// </summary>
		/// <value>The list.</value>
		public IList List{
			get{ return _list.Value; }
			set{ 
				_list.Value = value;
			}
		}

		/// <summary>
		/// Gets the center offset.
		/// </summary>
		/// <value>The center offset.</value>
		public Vector2 CenterOffset{
			get{ return _centerOffset; }
		}

		public IObservable<IList> ObserveListChanged(){
			return _list;
		}



		/// <summary>
		/// Static, so after OnApplicationQuit no grid runs its disappear cleanup in OnDisable.
		/// </summary>
		private static bool _isAplicationQuitting;
		
		private int _count;
		
		/// <summary>
		/// Gets or sets the item count.
		/// </summary>
		/// <value>The count.</value>
		public int Count{
			get{ return _count; }
			set{
				if(value < 0){
					value = 0;
				}
				_count = value;
			}
		}
		
		/// <summary>
		/// When override this method, it should return Content Game Object
		/// that displayed to index of given list
		/// </summary>
		/// <returns>The content view.</returns>
		/// <param name="index">Index.</param>
		public virtual UnityEngine.Object GetContentView(int index){
			return null;
		}
		
		/// <summary>
		/// When override this method, it should return Content Game Object
		/// that displayed to index of given list
		/// </summary>
		/// <returns>The content view.</returns>
		/// <param name="index">Index.</param>
		public virtual object GetContent(int index){
			return null;
		}
		
		/// <summary>
		/// Raises the index appeared event.
		/// Call when Content view was appeared in scrolling.
		/// </summary>
		/// <param name="index">Index.</param>
		protected abstract void OnIndexAppeared(int index);
		protected abstract void OnIndexDisappeared(int index);

		private bool _markAsRefresh;
		protected virtual void OnEnable(){
			contentRectTransform = content.transform as RectTransform;
			MarkAsRefresh();
		}


		private Vector3 _lastPosition = Vector3.zero;
		private Vector3 _lastLossyScale = Vector3.zero;
		
		/// <summary>
		/// -1 means no pass has stored values yet; the first pass takes the _isFirst branch and
		/// never reads them.
		/// </summary>
		private int _lastCount = -1;
		private int _lastShowDiffs = -1;

		/// <summary>
		/// Stays true until a pass reports at least one index; while true, Update reports the whole
		/// window instead of a diff.
		/// </summary>
		private bool _isFirst = true;
		protected virtual void OnDisable(){
			if(!_isAplicationQuitting){
				_cleanupCurrentViewList();
			}
		}

		void OnApplicationQuit(){
			_isAplicationQuitting = true;
		}

		public void OffsetContent(Vector2 offset){
			var rect = content;
			rect.localPosition += (Vector3)offset;
		}

		/// <summary>
		/// Changes only the scrolling axis; the Vector2 conversion also sets z to 0.
		/// </summary>
		public void SetContentPosition(Vector2 pos){
			if(movement == Movement.Horizontal){
				content.localPosition = new Vector2(pos.x, content.localPosition.y);
			}else{
				content.localPosition = new Vector2(content.localPosition.x, pos.y);
			}
		}

		public Vector2 GetHeadPosition(){
			if(movement == Movement.Horizontal){
				// Example, vertical: Count 10, wrapAt 2, itemSize.y 100, height 300, offsetMin.y 0
				// gives (5 * 100 - 300) / 2 = 100 and returns (0, -100); Count / wrapAt drops a
				// partial last line.
				var diff = ((Count / wrapAt) * itemSize.x - scrollRect.rect.width) / 2f + scrollRect.offsetMin.x;
				return Vector2.right * diff;
			}else{
				var diff = ((Count / wrapAt) * itemSize.y - scrollRect.rect.height) / 2f + scrollRect.offsetMin.y;
				return Vector2.up * -diff;
			}
		}

		public void MarkAsRefresh(){
			this._markAsRefresh = true;
		}

		/// <summary>
		/// Set to NaN after a refresh so the equality test in Update fails and the window is
		/// recomputed even if the content did not move.
		/// </summary>
		private Vector3 lastUpdatedPosition = Vector2.zero;

		protected virtual void _onRefresh(){
			if(this.List == null){
				return;
			}

			Count = this.List.Count;

			var divideSize = this.movement == Movement.Vertical ? this.itemSize.y : this.itemSize.x;
			var distance = Vector3.Magnitude(this.centerPoint.localPosition - this.disappearPoint.localPosition);
			// Items per half-window: distance 250, item height 100, wrapAt 3 gives ceil(7.5) = 8.
			this._showDiffs = Mathf.CeilToInt(distance / divideSize * this.wrapAt);

			var lc = Count / wrapAt;
			// Partial lines count as whole: Count 10, wrapAt 3 gives 3 full lines plus one, so 4.
			var lineCount = (Count % this.wrapAt == 0 ? lc : lc + 1);
			int i = this.movement == Movement.Vertical ? this.wrapAt : lineCount;
			int j = this.movement == Movement.Vertical ? lineCount : this.wrapAt;
			// Vertical with 3 columns, 4 rows, 100-unit items, no spacing or padding gives 300 by
			// 400.
			float offsetX = i * this.itemSize.x + (i - 1) * this.spacing.x + this.padding.left + this.padding.right;
			float offsetY = j * this.itemSize.y + (j - 1) * this.spacing.y + this.padding.top + this.padding.bottom;

			// Infinite mode gives the scrolling axis a very large fixed length so the list never
			// reaches an end.
			if(asInfiniteScroll){
				if(movement == Movement.Horizontal){
					content.sizeDelta = new Vector2(10000000, Mathf.Max(offsetY, minimumContentSize.y));
				}else{
					content.sizeDelta = new Vector2(Mathf.Max(offsetX, minimumContentSize.x), 10000000);
				}
			}else{
				content.sizeDelta = new Vector2(Mathf.Max(offsetX, minimumContentSize.x), Mathf.Max(offsetY, minimumContentSize.y));
			}
		}

		/// <summary>
		/// Vertical fills rows first: index 7 with wrapAt 3 is column 1, row 2, so x = one item
		/// plus spacing and y = minus two item-plus-spacing steps, plus _itemOffset.
		/// </summary>
		public Vector2 GetPositionByIndex(int index){
			if(movement == Movement.Vertical){
				int ii = index % wrapAt;
				int jj = index / wrapAt;

				return new Vector2(itemSize.x * ii + spacing.x * ii, -(itemSize.y * jj + spacing.y * jj)) + _itemOffset;
			}else{
				var ii = index / wrapAt;
				var jj = index % wrapAt;
				return new Vector2(itemSize.x * ii + spacing.x * ii, -(itemSize.y * jj + spacing.y * jj)) + _itemOffset;
			}
		}

		/// <summary>
		/// Rounds the position to the nearest grid cell by item-plus-spacing pitch and turns it
		/// into an index: vertical, pitch 100, wrapAt 3 and position (0, 230) give row 2, column 0,
		/// index 6. An empty list gives 0, and outside infinite mode row and column are clamped.
		/// </summary>
		protected int _nearestIndexFromLocation(Vector3 localPosition, int totalCount){
			if(totalCount == 0){
				return 0;
			}
			var i = (int)Mathf.RoundToInt(localPosition.x / (itemSize.x + spacing.x));
			var j = (int)Mathf.RoundToInt(localPosition.y / (itemSize.y + spacing.y));

			if(movement == Movement.Vertical){
				if(!asInfiniteScroll){
					i = Mathf.Clamp(i, 0, wrapAt);
					j = Mathf.Clamp(j, 0, totalCount / wrapAt);
				}
				return j * wrapAt + i;
			}else{
				if(!asInfiniteScroll){
					i = Mathf.Clamp(i, 0, totalCount / wrapAt);
					j = Mathf.Clamp(j, 0, wrapAt);
				}
				return i * wrapAt + j;
			}
		}

		/// <summary>
		/// Yields the half-open window around the nearest index, clipped to [0, totalCount) unless
		/// infinite: center 6, showDiffs 8, count 10 yields 0 through 9.
		/// </summary>
		protected IEnumerable<int> _getRequiredIndcies(Vector3 localPosition, int showDiffs, int totalCount){
			if(totalCount == 0){
				yield break;
			}
			var center = _nearestIndexFromLocation(localPosition, totalCount);
			// In infinite mode indices can be negative or reach past the count, and subclasses
			// receive them unchanged.
			if(asInfiniteScroll){
				for(var i = center - showDiffs; i < center + showDiffs; i++){
					yield return i;
				}
			}else{
				for(var i = Mathf.Clamp(center - showDiffs, 0, totalCount); i < Mathf.Clamp(center + showDiffs, 0, totalCount); i++){
					yield return i;
				}
			}
		}

		/// <summary>
		/// Walks the previous window, also kept within totalCountBefore of the new center, and
		/// yields the indices not in the new window.
		/// </summary>
		protected IEnumerable<int> _getRemoveIndices(Vector3 localPositionBefore, Vector3 localPositionAfter, int showDiffsBefore, int totalCountBefore, int showDiffsAfter, int totalCountAfter){
			var centerBefore = _nearestIndexFromLocation(localPositionBefore, totalCountBefore);
			var centerAfter = _nearestIndexFromLocation(localPositionAfter, totalCountAfter);

			if(asInfiniteScroll){
				for(var i = Mathf.Max(centerBefore - showDiffsBefore, centerAfter - totalCountBefore); i < Mathf.Min(centerBefore + showDiffsBefore, centerAfter + totalCountBefore); i++){
					var minCurrent = centerAfter - showDiffsAfter;
					var maxCurrent = centerAfter + showDiffsAfter;
					if(i < minCurrent || maxCurrent <= i){
						yield return i;
					}
				}
			}else{
				for(var i = Mathf.Clamp(Mathf.Max(centerBefore - showDiffsBefore, centerAfter - totalCountBefore), 0, totalCountBefore); 
				    i < Mathf.Clamp(Mathf.Min(centerBefore + showDiffsBefore, centerAfter + totalCountBefore), 0, totalCountBefore); 
				    i++){
					var minCurrent = Mathf.Clamp(centerAfter - showDiffsAfter, 0, totalCountAfter);
					var maxCurrent = Mathf.Clamp(centerAfter + showDiffsAfter, 0, totalCountAfter);
					if(i < minCurrent || maxCurrent <= i){
						yield return i;
					}
				}
			}
		}

		/// <summary>
		/// Walks the new window and yields indices not in the previous one: old center 6, new
		/// center 7, both widths 2 give old [4, 8), new [5, 9), so 8 is new here and 4 is removed
		/// by _getRemoveIndices.
		/// </summary>
		protected IEnumerable<int> _getNewIndices(Vector3 localPositionBefore, Vector3 localPositionAfter, int showDiffsBefore, int totalCountBefore, int showDiffsAfter, int totalCountAfter){
			var centerBefore = _nearestIndexFromLocation(localPositionBefore, totalCountBefore);
			var centerAfter = _nearestIndexFromLocation(localPositionAfter, totalCountAfter);
			if(asInfiniteScroll){
				for(var i = centerAfter - showDiffsAfter; i < centerAfter + showDiffsAfter; i++){
					var minBefore = centerBefore - showDiffsBefore;
					var maxBefore = centerBefore + showDiffsBefore;
					if(i < minBefore || maxBefore <= i){
						yield return i;
					}
				}
			}else{
				for(var i = Mathf.Clamp(centerAfter - showDiffsAfter, 0, totalCountAfter); 
				    i < Mathf.Clamp(centerAfter + showDiffsAfter, 0, totalCountAfter); 
				    i++){
					var minBefore = Mathf.Clamp(centerBefore - showDiffsBefore, 0, totalCountBefore);
					var maxBefore = Mathf.Clamp(centerBefore + showDiffsBefore, 0, totalCountBefore);
					if(i < minBefore || maxBefore <= i){
						yield return i;
					}
				}
			}
		}

		public IEnumerable<int> ShowingIndices{
			get{ return _getRequiredIndcies(_lastPosition, _showDiffs, Count); }
		}

		public int NearestIndex{
			get{ return _nearestIndexFromLocation(_lastPosition, Count); }
		}

		/// <summary>
		/// The center offset is recomputed only on the first pass or when the content's world scale
		/// changes.
		/// </summary>
		private void _updateCenterOffset(){
			var scale = contentRectTransform.lossyScale;
			if(scale != _lastLossyScale || _isFirst){
				_centerOffset = contentRectTransform.InverseTransformVector(this.scrollRect.transform.position - this.centerPoint.position);
				_lastLossyScale = contentRectTransform.lossyScale;
			}
		}

		/// <summary>
		/// Uses the content's current position, not _lastPosition, to find the window to report as
		/// disappeared.
		/// </summary>
		private void _cleanupCurrentViewList(){
			if(content == null){
				return;
			}
			this._updateCenterOffset();
			var contentPosition = (Vector2)this.contentRectTransform.localPosition + _centerOffset;
			var totalCount = Count;
			var showDiffs = this._showDiffs;
			var disappearedItems = this._getRequiredIndcies(contentPosition, showDiffs, totalCount);
			
			if(disappearedItems.Any()){
				foreach(var index in disappearedItems){
					OnIndexDisappeared(index);
				}
				// Forces the next Update to report the full window again as appeared.
				_isFirst = true;
			}
		}

		public void Update(){
			if(content == null){
				return;
			}
			// A refresh waits for a non-null List, so the mark survives until one is assigned.
			if(_markAsRefresh && this.List != null){
				_onRefresh();
				this._markAsRefresh = false;
				lastUpdatedPosition = new Vector3(float.NaN, float.NaN, float.NaN);
			}

			// Frames in which the content did not move fire no callbacks.
			if(contentRectTransform.localPosition == lastUpdatedPosition){
				return;
			}
			lastUpdatedPosition = contentRectTransform.localPosition;

			_updateCenterOffset();
			var contentPosition = (Vector2)this.contentRectTransform.localPosition + _centerOffset;
			var totalCount = Count;
			var showDiffs = this._showDiffs;

			if(_isFirst){
				var requiredIndices = this._getRequiredIndcies(contentPosition, showDiffs, totalCount);
				if(requiredIndices.Any()){
					foreach(var index in requiredIndices){
						OnIndexAppeared(index);
					}
					_isFirst = false;
				}
			}else{
				// All disappear callbacks for a pass run before any appear callback.
				var removeIndices = this._getRemoveIndices(_lastPosition, contentPosition, _lastShowDiffs, _lastCount, showDiffs, totalCount);
				foreach(var index in removeIndices){
					OnIndexDisappeared(index);
				}

				var newIndices = this._getNewIndices(_lastPosition, contentPosition, _lastShowDiffs, _lastCount, showDiffs, totalCount);
				foreach(var index in newIndices){
					OnIndexAppeared(index);
				}
			}

			// Saved for the next pass's diff; _lastPosition already includes the center offset.
			_lastCount = totalCount;
			_lastShowDiffs = showDiffs;
			_lastPosition = contentPosition;
		}
	}
}
