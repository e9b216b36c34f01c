namespace PririRix
{
	/// <summary>
	/// One cell of a found path. next leads one step further along the path; nextListElem links
	/// the node into MMinHeap's list while it waits to be expanded.
	/// </summary>
	public class MSearchNode
	{
		public Point2D position;
		public int cost;
		public int pathCost;
		public MSearchNode next;
		public MSearchNode nextListElem;

		public MSearchNode(Point2D position, int cost, int pathCost, MSearchNode next)
		{
			this.position = position;
			this.cost = cost;
			this.pathCost = pathCost;
			this.next = next;
		}

		/// <summary>
		/// Copies this path and hangs tail after its last node, leaving the stored path as it was.
		/// </summary>
		public MSearchNode AddTailCopy(MSearchNode tail)
		{
			MSearchNode head = new MSearchNode(position, cost, pathCost, null);
			MSearchNode copy = head;
			for (MSearchNode node = next; node != null; node = node.next)
			{
				copy.next = new MSearchNode(node.position, node.cost, node.pathCost, null);
				copy = copy.next;
			}
			copy.next = tail;
			return head;
		}
	}
}
