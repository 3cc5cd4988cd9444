// Stand-in for EZGUI's UIScrollList: a vertical list laying its items out top-down within viewableArea, scrolled by ScrollToItem.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	public float itemSpacing;

	readonly List<Transform> items = new List<Transform>();
	float scroll, scrollFrom, scrollTo, scrollTime, scrollTimer;

	public int Count { get { return items.Count; } }

	public void AddItem(GameObject item)
	{
		SetActive(item.transform, true);
		item.transform.parent = transform;
		items.Add(item.transform);
		RepositionItems();
	}

	public void RemoveItem(int index, bool destroy)
	{
		Transform item = items[index];
		items.RemoveAt(index);
		if (destroy) Destroy(item.gameObject);
		else
		{
			item.parent = null;
			SetActive(item, false);
		}
		RepositionItems();
	}

	// Stacks the items from the top of the viewable area down, each as tall as the controls it holds.
	public void RepositionItems()
	{
		float y = viewableArea.y / 2f + scroll;
		foreach (Transform item in items)
		{
			float top, bottom;
			Extent(item, out top, out bottom);
			item.localPosition = Vector3.up * (y - top);
			y -= top - bottom + itemSpacing;
		}
	}

	// Scrolls over time so that the item at index comes to the top, as far as the list's length allows.
	public void ScrollToItem(int index, float time)
	{
		float offset = 0f, length = 0f;
		for (int i = 0; i < items.Count; i++)
		{
			float top, bottom;
			Extent(items[i], out top, out bottom);
			if (i < index) offset += top - bottom + itemSpacing;
			length += top - bottom + (i > 0 ? itemSpacing : 0f);
		}
		scrollFrom = scroll;
		scrollTo = Mathf.Clamp(offset, 0f, Mathf.Max(0f, length - viewableArea.y));
		scrollTime = time;
		scrollTimer = 0f;
		if (time <= 0f) { scroll = scrollTo; RepositionItems(); }
	}

	void Update()
	{
		if (scrollTimer >= scrollTime) return;
		scrollTimer += Time.deltaTime;
		scroll = Mathf.Lerp(scrollFrom, scrollTo, scrollTimer / scrollTime);
		RepositionItems();
	}

	// Top and bottom of the item's active controls, relative to the item.
	static void Extent(Transform item, out float top, out float bottom)
	{
		top = 0f;
		bottom = 0f;
		bool any = false;
		Measure(item, item.position.y, ref top, ref bottom, ref any);
	}

	static void Measure(Transform t, float originY, ref float top, ref float bottom, ref bool any)
	{
		if (!t.gameObject.active) return;
		AutoSpriteControlBase c = t.GetComponent<AutoSpriteControlBase>();
		if (c != null)
		{
			float y = t.position.y - originY;
			top = any ? Mathf.Max(top, y + c.height / 2f) : y + c.height / 2f;
			bottom = any ? Mathf.Min(bottom, y - c.height / 2f) : y - c.height / 2f;
			any = true;
		}
		for (int i = 0; i < t.childCount; i++) Measure(t.GetChild(i), originY, ref top, ref bottom, ref any);
	}

	static void SetActive(Transform t, bool active)
	{
		t.gameObject.active = active;
		for (int i = 0; i < t.childCount; i++) SetActive(t.GetChild(i), active);
	}
}
