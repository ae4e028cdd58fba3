using UnityEngine;

/// <summary>
/// Base of the rows that InfiniteListPopulator places; the populator fills these fields.
/// </summary>
public abstract class InfiniteBaseBehavior : MonoBehaviour
{
	public InfiniteListPopulator listPopulator;
	public UIPanel panel;
	public UIWidget mBackground;
	public bool isVisible = true;
	public int itemNumber;
}
