/*
 * LayoutElement that caps preferred height and width at maxHeight and maxWidth, where -1 means no
 * cap. It re-checks the caps when the layout system asks for sizes, when its RectTransform changes
 * size and when inspector values change. Each axis has two states: with no preferred size and a
 * current size above the cap, the preferred size is set to the cap. Once set, the cap stays until
 * the children's combined extent fits under it, and then it goes back to -1 so the element follows
 * its content again.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[RequireComponent(typeof(RectTransform))]
public class LayoutMaxSize : LayoutElement{

	public float maxHeight = -1;
	public float maxWidth = -1;

	//when other component demand for size
	public override void CalculateLayoutInputHorizontal()
	{
		base.CalculateLayoutInputHorizontal();
		UpdateMaxSizes();
	}

	public override void CalculateLayoutInputVertical()
	{
		base.CalculateLayoutInputVertical();
		UpdateMaxSizes();
	}

	protected override void OnRectTransformDimensionsChange(){
		base.OnRectTransformDimensionsChange();
		UpdateMaxSizes();
	}

	protected virtual void OnValidate(){
		UpdateMaxSizes();
	}

	void UpdateMaxSizes(){

		//stretch vertical
		if (maxHeight != -1) {
			// Example: maxHeight 200, sizeDelta.y 350 and preferredHeight -1 give preferredHeight
			// 200.
			if (preferredHeight == -1 && maxHeight < GetComponent<RectTransform> ().sizeDelta.y) {
				preferredHeight = maxHeight;
			}
			//resize
			else if (preferredHeight != -1 && transform.childCount > 0) {

				bool noChildFound = true;
				float topMostPos = 0;
				float bottomMostPos = 0;

				for (int i = 0; i < transform.childCount; i++) {
					RectTransform childRect = transform.GetChild (i).GetComponent<RectTransform> ();

					if (childRect == null) {
						continue;
					}

					Vector3 childRectRelativePos = childRect.localPosition;
					Vector2 childRectSize = childRect.sizeDelta;
					Vector2 childRecPivot = childRect.pivot;

					if (noChildFound) {
						// A child's top edge is its local y plus the part of its height above the
						// pivot, and its bottom edge is y minus the part below. Example: y 0,
						// height 100, pivot 0.5 gives top 50 and bottom -50.
						topMostPos = childRectRelativePos.y + childRectSize.y * (1 - childRecPivot.y);
						bottomMostPos =  childRectRelativePos.y - childRectSize.y * childRecPivot.y;
					} else {
						topMostPos = Mathf.Max (topMostPos, childRectRelativePos.y + childRectSize.y * (1 - childRecPivot.y));
						bottomMostPos = Mathf.Min (bottomMostPos, childRectRelativePos.y - childRectSize.y * childRecPivot.y);
					}

					noChildFound = false;
				}

				// Distance from the highest child top to the lowest child bottom, counting only
				// children that have a RectTransform.
				float contentSize = Mathf.Abs (topMostPos - bottomMostPos);

				// When the content fits below the cap the cap is released, letting the element
				// shrink to its content. With no RectTransform children there is no extent to
				// compare, so the current preferred size is kept and the width pass still runs.
				if (!noChildFound && preferredHeight > contentSize) {
					preferredHeight = -1;
				}
			}
		}

		//stretch horizontal
		if (maxWidth != -1) {
			if (preferredWidth == -1 && maxWidth < GetComponent<RectTransform> ().sizeDelta.x) {
				preferredWidth = maxWidth;
			}
			//resize
			else if (preferredWidth != -1 && transform.childCount > 0) {

				bool noChildFound = true;
				float rightMostPos = 0;
				float leftMostPos = 0;

				for (int i = 0; i < transform.childCount; i++) {
					RectTransform childRect = transform.GetChild (i).GetComponent<RectTransform> ();

					if (childRect == null) {
						continue;
					}

					Vector3 childRectRelativePos = childRect.localPosition;
					Vector2 childRectSize = childRect.sizeDelta;
					Vector2 childRecPivot = childRect.pivot;

					if (noChildFound) {
						rightMostPos = childRectRelativePos.x + childRectSize.x * (1 - childRecPivot.x);
						leftMostPos =  childRectRelativePos.x - childRectSize.x * childRecPivot.x;
					} else {
						rightMostPos = Mathf.Max (rightMostPos, childRectRelativePos.x + childRectSize.x * (1 - childRecPivot.x));
						leftMostPos = Mathf.Min (leftMostPos, childRectRelativePos.x - childRectSize.x * childRecPivot.x);
					}

					noChildFound = false;
				}

				// No RectTransform child means no extent to measure, so the preferred width is
				// left as it is.
				if (noChildFound) {
					return;
				}

				float contentSize = Mathf.Abs (rightMostPos - leftMostPos);

				// Example: preferredWidth 300 with children spanning -100 to 150 gives a content
				// size of 250, so the cap is released.
				if (preferredWidth > contentSize) {
					preferredWidth = -1;
				}
			}
		}
	}
}
