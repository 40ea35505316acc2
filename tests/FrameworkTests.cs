using System.Collections.Generic;
using Libra.Runtime.MVC;
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests
{
	public class RowData : UIScrollItemData
	{
	}

	public class Row : UIScrollItem<RowData>
	{
	}

	private static List<RowData> Rows(int count)
	{
		List<RowData> list = new List<RowData>();
		for (int i = 0; i < count; i++)
			list.Add(new RowData());
		return list;
	}

	[Fact]
	public void ScrollViewGrowsShrinksAndReusesItems()
	{
		EngineLoop.Reset();
		ScrollRect scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
		scroll.content = new GameObject("Content").AddComponent<RectTransform>();
		scroll.content.SetParent(scroll.transform);
		GameObject template = new GameObject("Template");
		template.transform.SetParent(scroll.transform);
		UIScrollViewControl<Row, RowData> control = new UIScrollViewControl<Row, RowData>(scroll, template);

		control.PopulateScrollView(Rows(3));
		Assert.Equal(3, scroll.content.childCount);
		Assert.Equal("Item_2", scroll.content.GetChild(2).name);
		Assert.False(template.activeSelf);

		control.PopulateScrollView(Rows(1));
		Assert.Equal(1, scroll.content.childCount);
		// The two collected items wait, inactive, under the scroll rect beside the template.
		Assert.Equal(4, scroll.transform.childCount);

		control.PopulateScrollView(Rows(3));
		Assert.Equal(3, scroll.content.childCount);
		Assert.Equal(2, scroll.transform.childCount);
		Assert.True(scroll.content.GetChild(1).gameObject.activeSelf);
	}

	private class Icon : BaseIconView
	{
	}

	[Fact]
	public void SelectIconHandlerForwardsOneTapAfterRebuild()
	{
		EngineLoop.Reset();
		ComIconLayoutGroup layout = new GameObject("Layout").AddComponent<ComIconLayoutGroup>();
		layout.template = new GameObject("Cell");
		layout.template.SetActive(false);
		List<IconView> tapped = new List<IconView>();
		layout.SetSelectHandler(new SelectIconHandler { onTapIcon = tapped.Add });
		List<IconView> icons = new List<IconView> { new Icon(), new Icon() };
		layout.SetIconData(icons);
		layout.Build(true, false);
		layout.Build(true, false);

		ExecuteEvents.Execute(icons[1].comIcon.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		Assert.Equal(new IconView[] { icons[1] }, tapped);
	}

	[Fact]
	public void SceneDragFollowsFocus()
	{
		TestGame.Start();
		HorizontalDragScript drag = Object.FindObjectOfType<HorizontalDragScript>();
		Assert.True(drag.enabled);
		LIBStackModule above = new LIBStackModule();
		PixelRoot.GetInstance().Open(above);
		Assert.False(drag.enabled);
		PixelRoot.GetInstance().Close(above);
		Assert.True(drag.enabled);
	}
}
