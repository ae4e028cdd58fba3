/*
 * One attendance reward: its day, a type key for icon and unit lookups, and an amount.
 */
using UnityEngine;

public class AttendanceRewardData {
	public int day;
	public string type;
	public int value;
	
	public AttendanceRewardData(int day,string type,int value)
	{
		this.day = day;
		this.type = type;
		this.value = value;
	}
}
