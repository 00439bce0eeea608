/*
 * Table row grouping up to five NPC member numbers.
 */
using System;

[Serializable]
public class NpcGroupTableElement : BaseTableElement {
	public int iMember1;
	public int iMember2;
	public int iMember3;
	public int iMember4;
	public int iMember5;
}
