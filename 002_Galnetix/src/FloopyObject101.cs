/*
 * An item box that counts as an enemy. A water hit spawns the item given to SetItem on its cell,
 * shows a break effect, and removes and deactivates the box.
 */
using UnityEngine;
using PririRix;

//101. 아이템 상자
public class FloopyObject101 : MObject
{
	MItem.Item m_item;
	
	#region MObject
	public override void Init()
	{
		base.Init();
		
		m_isEnemy = true;
	}
	#endregion

	#region Public
	public void SetItem(MItem.Item item)
	{
		m_item = item;
	}
	#endregion

	#region Event
	public override void OnEnterWater()
	{
		// The item enum is passed as its int value together with this box's grid coordinates, and
		// the spawned item's take callback is pointed at an empty handler.
		MItem item = (MItem)MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Item, (int)m_item, 0, 0, m_position.X, m_position.Y);
		item.m_onTakeDelegate += OnTakeDelegate;
		
		ObjectManager.Instance.GetBlockBrokenEffect(m_position);
		
		MObjectManager.Instance.RemoveMap(this);
		gameObject.SetActive(false);
	}
	void OnTakeDelegate(MItem item)
	{

	}
	#endregion
}
