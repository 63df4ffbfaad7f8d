/*
 * Builds a scroll view whose scrollbar handle fades in during a drag and fades out once scrolling
 * slows. A drag raises the handle to half alpha and marks scrolling, and Update fades it out when
 * speed on the scrollbar's axis drops under 10 after the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectPlus :  ScrollRect
{
	
	Image scrollHandle;
	
	private bool isScroll;
	private bool isDrag;
	
	protected override void Awake()
	{
		base.Awake();

		if(verticalScrollbar != null){
			// Takes the first Image on the bar or its children, which can be the bar's own
			// background. When both scrollbars exist, the horizontal one's image is kept because
			// it is assigned last.
			scrollHandle = verticalScrollbar.gameObject.GetComponentInChildren<Image>();
		}

		if(horizontalScrollbar != null){
			scrollHandle = horizontalScrollbar.gameObject.GetComponentInChildren<Image>();
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Hidden at once at start, while OnEnable fades it out over 0.25 seconds.
		scrollHandle.CrossFadeAlpha(0, 0, true);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		scrollHandle.CrossFadeAlpha(0.0f, 0.25f, true);
	}
	
	void Update()
	{
		if (verticalScrollbar != null) {
			// Fades only after a drag has set isScroll, the drag has ended and speed is under 10;
			// clearing isScroll stops the fade from repeating.
			if (Mathf.Abs(velocity.y) < 10 && !isDrag && isScroll) {
				
				scrollHandle.CrossFadeAlpha(0.0f, 0.25f, true);
				
				isScroll = false;
			}
		}

		if (horizontalScrollbar != null) {
			if (Mathf.Abs(velocity.x) < 10 && !isDrag && isScroll) {
				
				scrollHandle.CrossFadeAlpha(0.0f, 0.25f, true);
				
				isScroll = false;
			}
		}
	}
	
	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		
		isDrag = true;
		isScroll = true;
		
		scrollHandle.CrossFadeAlpha(0.5f, 0.15f, true);
	}
	
	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		
		isDrag = false;
	}
}
