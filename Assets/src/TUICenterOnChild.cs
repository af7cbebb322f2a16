/*
 * Works out where a clipped panel's view should sit so that a chosen navigable element is centred,
 * clamped so the view stays inside the item content. Recenter moves between two spaces: the clip
 * range is in this transform's local coordinates and the content bounds are in itemsRoot's.
 * TransformUtil.TransformPoint converts points between them. The computed move is applied only
 * when the static directRecenter flag is set.
 */
using UnityEngine;

public class TUICenterOnChild : MonoBehaviour
{
	public UIPanel panel;
	public Transform itemsRoot; //ItemsAnchor.
	
	//将居中显示结束事件暴露出去
	public SpringPanel.OnFinished onFinished;
	public float springStrength = 8f;

	public bool ignoreSoftClipSize = true;

	public int viewCapacity = 4;
	
	public bool defaultModel = true;

	public float parameter = 125f;

	public static bool directRecenter = false;


	public void Recenter(UINavigableElement[] elements, int index)
	{
		int itemCount = elements.Length;
		// An out-of-range index, including any index into an empty array, returns without moving
		// anything.
		if (index < 0 || index > itemCount - 1) return;

		Transform thisTransform = transform; //Center When Child.
		Transform itemsTransform = this.itemsRoot; //Items Root.
		Vector4 clipRange = panel.clipRange;
		if (!ignoreSoftClipSize && panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			// Soft edges are taken off both sides: softness (10, 4) shrinks the width by 20 and
			// the height by 8, unless ignoreSoftClipSize keeps the full range.
			clipRange -= new Vector4(0, 0, panel.clipSoftness.x * 2, panel.clipSoftness.y * 2);
		}

		//PanelBounds. (Panel Coords).
		float panelLeft = clipRange.x - clipRange.z * 0.5f;
		// The clip range is centre plus size, so each edge is the centre minus or plus half the
		// size; x 0 with width 400 gives left -200 and right 200.
		float panelTop = clipRange.y - clipRange.w * 0.5f;
		float panelRight = clipRange.x + clipRange.z * 0.5f;
		float panelBottom = clipRange.y + clipRange.w * 0.5f;
		
		//三个关键点. (Panel Coords).
		Vector3 panelLeftTop = new Vector3(panelLeft, panelTop, 0.0f);
		Vector3 panelRightBottom = new Vector3(panelRight, panelBottom, 0.0f);
		Vector3 panelCenter = new Vector3(clipRange.x, clipRange.y, 0.0f);

		//ItemsBounds in itemsTransform.
		Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(itemsTransform, itemsTransform);
		// Bounds are measured in itemsRoot's own space, so they compare directly with the
		// element's local position.
		float itemsLeft = contentBounds.min.x;
		float itemsRight = contentBounds.max.x;
		float itemsTop = contentBounds.max.y; //Inverse panel.
		float itemsBottom = contentBounds.min.y;  //Inverse panel.
		float itemsWidth = itemsRight - itemsLeft;
		float itemsHeight = itemsTop - itemsBottom;
		
		//Calculate delta in panel space.
		Vector3 temp_pLeftTop = TransformUtil.TransformPoint(thisTransform, panelLeftTop, itemsTransform);
		Vector3 temp_pRightBottom = TransformUtil.TransformPoint(thisTransform, panelRightBottom, itemsTransform);
		// deltaX and deltaY are the view's size after conversion into itemsRoot space, so any
		// scale between the two transforms is included.
		float deltaX = temp_pRightBottom.x - temp_pLeftTop.x;
		float deltaY = temp_pRightBottom.y - temp_pLeftTop.y;

		//Calculate Child NewPos.
		Transform cTransform = elements[index].transform;
		// Uses the element's local position, which is in itemsRoot space only when the element is
		// a direct child of itemsRoot.
		float cCenterX = GetLocalX(cTransform);
		float cCenterY = GetLocalY(cTransform);

		//中间对齐时
		float cTargetLeftX = cCenterX - deltaX * 0.5f;
		float cTargetLeftY = cCenterY - deltaY * 0.5f;
		// If the view is at least as wide as the content it aligns to the left edge; otherwise its
		// left edge stays within itemsLeft..itemsRight-deltaX. With items 0..1000, a view 400 wide
		// and a child at 100, the left edge of -100 is clamped to 0.
		if (deltaX >= itemsWidth)
		{
			cTargetLeftX = itemsLeft;
		}
		else if (cTargetLeftX < itemsLeft)
		{
			cTargetLeftX = itemsLeft;
		}
		else if (cTargetLeftX + deltaX > itemsRight)
		{
			cTargetLeftX = itemsRight - deltaX;
		}

		// If the view is taller than the content, it pins to the top (max y); otherwise it is
		// clamped to itemsBottom..itemsTop.
		if (deltaY >= itemsHeight)
		{
			cTargetLeftY = itemsTop - deltaY;
		}
		else if (cTargetLeftY < itemsBottom)
		{
			cTargetLeftY = itemsBottom;
		}
		else if (cTargetLeftY + deltaY > itemsTop)
		{
			cTargetLeftY = itemsTop - deltaY;
		}

		//Do Move.
		float cTargetCenterX = cTargetLeftX + deltaX * 0.5f;
		float cTargetCenterY = cTargetLeftY + deltaY * 0.5f;
		Vector3 cTargetCenter = TransformUtil.TransformPoint(itemsTransform, new Vector3(cTargetCenterX, cTargetCenterY, 0.0f), thisTransform);
		Vector3 dUnclipped = cTargetCenter - panelCenter;

		if (directRecenter)
		{
			// Moving the transform by -d and the clip centre by +d keeps the visible area fixed on
			// screen while the content slides by d.
			thisTransform.localPosition -= dUnclipped;
			Vector4 cr = panel.clipRange;
			cr.x += dUnclipped.x;
			cr.y += dUnclipped.y;
			panel.clipRange = cr;
		}
	}
	
	public void Recenter2(UINavigableElement[] elements, int index)
	{
	}
	
	public void Recenter3(UINavigableElement[] elements, int index)
	{
	}
	
	private float GetLocalX(Transform t)
	{
		float left = t.localPosition.x;
		return left;
	}


	private float GetLocalY(Transform t)
	{
		float top = t.localPosition.y;
		return top;
	}
}
