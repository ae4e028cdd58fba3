using UnityEngine;

/// <summary>
/// Toggles this row's collider as it scrolls in and out of view, and tells the list populator when
/// the row leaves view so the populator can act on it.
/// </summary>
public class InfiniteSectionBehavior : InfiniteBaseBehavior {
	private BoxCollider thisCollider;					// A reference to this object's boxcollider.
	
	void Start() {
		thisCollider = this.GetComponent<BoxCollider>();
		this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	void Update() {
		// Visibility is rechecked only while the drag panel has vertical momentum; a row that
		// stops moving keeps its last state.
		if(Mathf.Abs(listPopulator.draggablePanel.currentMomentum.y) > 0.0f){
			CheckVisibilty();
		}
	}
	
	void CheckVisibilty() {
		bool visible = panel.IsVisible(mBackground);			// Is it visible this frame?
		
		if(visible != isVisible) {								// If the isVisible state has changed...
			isVisible = visible;								// Update the visility status.
			thisCollider.enabled = isVisible;					// Disable the boxcollider appropriately.
			if(!isVisible){
				listPopulator.ItemIsInvisible(itemNumber);		// This object just became invisible.
			}
		}
	}
}
