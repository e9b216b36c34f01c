/*
 * Priority queue of search nodes, stored as a singly linked list sorted by ascending cost and
 * linked through each node's nextListElem. Add finds each node's slot by a linear scan.
 */
namespace PririRix
{
	public class MMinHeap
	{
		MSearchNode listHead;
		
		public MMinHeap ()
		{
		}
		
		public bool HasNext()
		{
			return !(listHead == null) ;
		}
		
		public void Add(MSearchNode item)
		{
			//리스트의 처음을 찾는다
			//item의 cost가 listHead보다 cost가 작으면 맨앞에 삽입
			if(listHead == null)
			{
				listHead = item;
			}
			else if(item.cost <= listHead.cost)
			{
				item.nextListElem = listHead;
				listHead = item;
			}
			else
			{
                MSearchNode elem = listHead;
				
                // The scan stops before the first node whose cost is not lower, so a new node goes
                // ahead of equal-cost nodes and the newest tie is extracted first.
                while (elem.nextListElem != null && elem.nextListElem.cost < item.cost)
                {
                    elem = elem.nextListElem;
                }
				
				item.nextListElem = elem.nextListElem;
				elem.nextListElem = item;
			}
		}
		
		/// <summary>
		/// Callers must check HasNext first, because an empty queue leaves listHead null.
		/// </summary>
		public MSearchNode ExtractFirst()
		{
			MSearchNode first = listHead;
			listHead = listHead.nextListElem;
			return first;
		} 
	}
}
