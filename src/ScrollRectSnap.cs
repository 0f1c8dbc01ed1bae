/*
 * Snaps a sibling ScrollRect to evenly spaced normalized positions, one per page. Setup or
 * SetScreens must run first: it fetches the ScrollRect and builds points, and Update does nothing
 * until then. A drag records the page nearest its start, drag end picks a target page, and Update
 * eases the scroll position toward that target each frame until it arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectSnap : MonoBehaviour, IDragHandler, IEndDragHandler {

	[Tooltip("how many screens or pages are there within the content (steps)")]
	public int screens = 1;
	private float[] points;
	[Tooltip("How quickly the GUI snaps to each panel")]
	public float snapSpeed;

	[Tooltip("Snap horizontally")]
	public bool snapInH = true;
	[Tooltip("Snap vertically")]
	public bool snapInV = true;

	public float inertiaCutoffMagnitude;

	float stepSize;


	ScrollRect scroll;
	bool LerpH = false;
	float targetH;
	bool LerpV = false;
	float targetV;

	public bool isDrag = false;
	private int dragStartNearest;
	private bool dragInit = true;
	bool isInit;

	public void Setup()
	{
		isInit = true;
		scroll = gameObject.GetComponent<ScrollRect>();
		scroll.inertia = true;

		if(screens > 0 )
		{
			points = new float[screens];
			// With 5 screens stepSize is 0.25, giving points 0, 0.25, 0.5, 0.75 and 1; with 1
			// screen it is 0 and the only point is 0.
			stepSize = screens > 1 ? 1f / (screens - 1) : 0f;  //Change based on the number of pages
			for(int i = 0; i < screens; i++)
			{
				points[i] = i * stepSize;
			}
		}
		else
		{
			points = new float[1];
			points[0] = 0;
		}
	}

  	void Update () {
		if(!isInit) return;
		if(LerpH) {
			// Lerping by snapSpeed times deltaTime closes a fixed share of the gap each frame;
			// snapping stops once the position is approximately the target.
			scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, targetH, snapSpeed*Time.deltaTime);
			if(Mathf.Approximately(scroll.horizontalNormalizedPosition,targetH)) LerpH = false;
		}
		if(LerpV) {
			scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, targetV, snapSpeed*Time.deltaTime);
			if(Mathf.Approximately(scroll.verticalNormalizedPosition,targetV)) LerpV = false;
		}
	}

	public void GetCurrentHorizonPage(out int _horizonPage)
	{
		if(!isInit)
		{
			_horizonPage = 0;
			return;
		}
		_horizonPage = FindNearest(scroll.horizontalNormalizedPosition, points);
	}

	public void MoveHorizontalTo(int target){
		
		if(scroll.horizontal && snapInH)
		{
			// target must be a valid index into points.
			targetH = points[target];
			LerpH = true;
		}

		dragInit = true;
	}

	public void DragEnd(){
		int nearestPoint = 0;
		isDrag = false;
		if(snapInH){
			nearestPoint = FindNearest(scroll.horizontalNormalizedPosition, points);
			// If the release lands nearest the start page, a flick faster than
			// inertiaCutoffMagnitude moves one page: negative velocity goes forward, velocity
			// above 1 goes back, and the result is clamped to the first and last page.
			if(nearestPoint == dragStartNearest)
			{
				if(scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude*inertiaCutoffMagnitude)
				{
					if(scroll.velocity.x < 0)
						nearestPoint = dragStartNearest + 1;
					else if(scroll.velocity.x > 1)
						nearestPoint = dragStartNearest - 1;
					nearestPoint = Mathf.Clamp(nearestPoint, 0, points.Length - 1);
				}	
			}
		}else if(snapInV){
			nearestPoint = FindNearest(scroll.verticalNormalizedPosition, points);
			if(nearestPoint == dragStartNearest)
			{
				if(scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude*inertiaCutoffMagnitude)
				{
					if(scroll.velocity.y < 0)
						nearestPoint = dragStartNearest + 1;
					else if(scroll.velocity.y > 1)
						nearestPoint = dragStartNearest - 1;
					nearestPoint = Mathf.Clamp(nearestPoint, 0, points.Length - 1);
				}
			}
		}

	
			// A target is set only while the position lies strictly between 0 and 1, so at either
			// end no snap starts.
			if(scroll.horizontal && snapInH && scroll.horizontalNormalizedPosition > 0 && scroll.horizontalNormalizedPosition < 1)
			{
				targetH = points[nearestPoint];
				LerpH = true;
			} 

			if(scroll.vertical && snapInV && scroll.verticalNormalizedPosition > 0 && scroll.verticalNormalizedPosition < 1)
			{
				targetV = points[nearestPoint];
				LerpV = true;
			}

		dragInit = true;
	}

	public void _OnDrag(){
		isDrag = true;
		// Only the first OnDrag after a drag end or a MoveHorizontalTo records the start page.
		if(dragInit)
		{
			if(snapInH) {
				dragStartNearest = FindNearest(scroll.horizontalNormalizedPosition, points);
			}else if(snapInV){
				dragStartNearest = FindNearest(scroll.verticalNormalizedPosition, points);
			}

			dragInit = false;
		}

		LerpH = false;
		LerpV = false;
	}

	/// <summary>
	/// Returns the lowest index among equally close points; an empty array yields 0.
	/// </summary>
	int FindNearest (float f, float[] array) //Find the nearest element
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
            if (Mathf.Abs(array[index]-f) < distance)
            {
                distance = Mathf.Abs(array[index]-f);
                output = index;
            }
        return output;
    }

	public void SetScreens (int screen) {
		screens = screen;
		Setup ();
	}

	public void OnDrag (PointerEventData eventData)
	{
		_OnDrag();
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		DragEnd();
	}
}
