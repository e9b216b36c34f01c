using UnityEngine;
using ixtaro;

using GalvaTor;

namespace Galnetix
{
    /// <summary>
    /// One scroll row holding five inventory slots side by side.
    /// </summary>
    public class InvenScrollRectItem : Custom_Scrollrect_Item
    {
        /// <summary>
        /// 아이템 스크롤뷰에서 각각 배열에 들어가서 돌아가는 상하단 아이템 5개 배열
        /// </summary>
        [TransformPath(new string[] { "InvenItemEntityPresenter_01",
                                       "InvenItemEntityPresenter_02",
                                       "InvenItemEntityPresenter_03",
                                       "InvenItemEntityPresenter_04",
                                       "InvenItemEntityPresenter_05" })]
        public InvenItemEntityPresenter[] _entity;

        public void Init(int _idx)
        {
            // Indexing assumes the list length is a multiple of this count, or the last row reads
            // past the end.
            int entityCount = _entity.Length;          // 5개
            int invenListCount = InventoryManager.Instance.InvenList.Count;
            
            //! 엔터티 갯수 만큼 돈다.
            for (int i = 0; i < entityCount; i++)
            {
                //! 열 5개가 전제이므로 5개씩 건너 뛰면 서 값을 넣는다.
                int slotIndex = _idx * entityCount + i;

                //! 넘버와 리스트 갯수를 전달한다 아이템 엔터티에 넘겨준다.
                _entity[i].Init(slotIndex, invenListCount, InventoryManager.Instance.InvenList[slotIndex]);
            }
        }
    }
}
