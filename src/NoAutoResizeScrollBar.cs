using UnityEngine;

/// <summary>
/// Extending ScrollBar to stop it from auto resizing the forground and background. Needed
/// with the GridScrollBarControl to stop the box
/// collider on forground making the dragging up and down slow
/// </summary>
public class NoAutoResizeScrollBar : UIScrollBar
{
	protected override void OnStart()
	{
		base.OnStart();

		// Only hooks the foreground when it has its own collider on a separate object; stopping
		// its collider from auto resizing keeps dragging smooth.
		if (mFG != null && mFG.collider != null 
			&& mFG.gameObject != this.gameObject)
		{
			UIEventListener listener
				= UIEventListener.Get(mFG.gameObject);
			listener.onPress += OnPressForeground;
			listener.onDrag += OnDragForeground;
			mFG.autoResizeBoxCollider = false;
		}
	}
}
