using UnityEngine;

//보유트리 재계산 정보.
public class RecountingTicketData {
	public int ticket = 0;
	/// <summary>
	/// Defaults to zero until it is set.
	/// </summary>
	public double regenAt = 0;
}
