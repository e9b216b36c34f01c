/*
 * Recycles view entities for a scrolling grid. Entities come from an abstract pool (PopEntityAsync
 * and PushEntity), are kept in _activeObjects by grid index, and go back to the pool when their
 * index leaves view. OnIndexAppeared and OnIndexDisappeared take and release entities. _onRefresh
 * moves the live entities, releases those past Count on a finite grid, and notifies both the
 * entities and the children. Views are pinned to the top edge so that GetPositionByIndex offsets
 * are measured from the top.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace MVP
{
    using UniRx;


    public abstract class PoolingGrid<TEntity> : PoolingGrid
        where TEntity : Component, IPoolingGridObject
    {
        Dictionary<int, TEntity> _activeObjects = new Dictionary<int, TEntity>();
        Stack<int> _unrequiredObjects = new Stack<int>();

        protected PoolingGrid() : base()
        {
        }


        public override object GetContent(int index)
        {
            if (List == null || List.Count == 0)
                return null;
            // Wraps the index into List in both directions: with 5 items, 7 maps to 2 and -2 maps
            // to -2 + 5 = 3.
            var r = index % List.Count;
            if (r < 0)
                r += List.Count;
            if (List == null || List.Count <= r)
                return null;
            return List[r];
        }

        public override UnityEngine.Object GetContentView(int index)
        {
            if (!this._activeObjects.ContainsKey(index))
                return null;
            else
                return this._activeObjects[index];
        }


        protected override void _onRefresh()
        {
            base._onRefresh();

            _unrequiredObjects.Clear();
 
            // 아이템 갱신 처리.
            foreach (var item in _activeObjects) {

                // On a finite grid, an entity whose Index is at or past Count is queued for
                // release. It still receives OnRefresh below.
                if (!asInfiniteScroll && item.Value.Index >= Count) {
                    _unrequiredObjects.Push(item.Key);

                }
                else  {
                    // 앵카 포져션 설정에 따라 아이템 이동시 에러가 발생한다.
                    var rectTransform = item.Value.transform as RectTransform;
                    rectTransform.anchorMin = new Vector2(rectTransform.anchorMin.x, 1);
                    rectTransform.anchorMax = new Vector2(rectTransform.anchorMax.x, 1);
                    rectTransform.pivot = new Vector2(rectTransform.pivot.x, 1);

                    // 아이템이 스크롤에 맞춰서 이동한다.
                    rectTransform.anchoredPosition = GetPositionByIndex(item.Value.Index);
                }

                // 개별 아이템 공지
                item.Value.OnRefresh(this, item.Key);
            }

            // Releasing after the loop keeps OnIndexDisappeared from changing _activeObjects while
            // it is being enumerated, which Dictionary enumeration forbids.
            while (_unrequiredObjects.Count > 0) {
                var key = _unrequiredObjects.Pop();
                OnIndexDisappeared(key);
            }
            // Lets this object or any child react to the refresh; no receiver is required.
            gameObject.BroadcastMessage("OnPoolingGridRefresh", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Subclasses supply the pool. Pop may deliver its entity later, and push returns the
        /// entity to the pool.
        /// </summary>
        public abstract System.IObservable<TEntity> PopEntityAsync();
        public abstract System.IObservable<MonoPresenter> PushEntity(TEntity entity);
        protected override void OnIndexAppeared(int index)
        {
            // 객체 풀에서 필요한 객체를 꺼내온다.
            PopEntityAsync()
               .Subscribe(newItem =>
               {
                   // A null delivery skips setup and is never stored.
                   if (newItem != null) {
                       newItem.GridController = this;
                       newItem.OnEntityInit();

                       // 만들어진 아이템의 부모를 설정한다.
                       // 만들어진 아이템은 자기 index에 맞는 위치에 배치된다.
                       newItem.transform.SetParent(content.gameObject.transform, false);

                       // 앵카 포져션 설정에 따라 아이템 이동시 에러가 발생한다.
                       var rectTransform = newItem.transform as RectTransform;
                       rectTransform.anchorMin = new Vector2(rectTransform.anchorMin.x, 1);
                       rectTransform.anchorMax = new Vector2(rectTransform.anchorMax.x, 1);
                       rectTransform.pivot = new Vector2(rectTransform.pivot.x, 1);

                       rectTransform.anchoredPosition = GetPositionByIndex(index);

                       // 갱신된 아이템을 셋팅해준다.
                       newItem.OnActivate(this, index);
                   }
                   TEntity existEntity;
                   // The entity may arrive after another request has already filled the same
                   // index. If two appear calls for index 4 overlap, the first delivery is kept
                   // and the second is pushed back to the pool, subscribed with no handlers.
                   if (_activeObjects.TryGetValue(index, out existEntity) && existEntity != null) {
                       Debug.LogWarning("Duplicated; " + index);
                       if (newItem != null)
                           PushEntity(newItem).Subscribe();
                   }
                   else if (newItem != null) {
                       // Only a delivered entity is stored for this index.
                       _activeObjects[index] = newItem;
                   }
               });
        }
        protected override void OnIndexDisappeared(int index)
        {
            TEntity target;
            // Unknown indices are ignored. The entry is removed before its entity is pushed back.
            if (_activeObjects.TryGetValue(index, out target)) {
                _activeObjects.Remove(index);
                PushEntity(target)
                    .Subscribe();
                

            }
        }


    }
}
