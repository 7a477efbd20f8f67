/*
 * Checks small helpers on bare GameObjects with no scene loaded: a Roman numeral converter, a
 * name-keyed object pool, a camera-filling quad, particle sorting order, a step-wise spinner and
 * the drag-and-snap of a scroll list. The scroll tests build a four-item list with MakeList and
 * drive it through Drag, which sends the full pointer sequence and then runs a second so the snap
 * can finish.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void ExchangeWritesRomanNumerals()
    {
        Assert.Equal("MCMXCIV", ArabitToRoman.Exchange(1994));
        Assert.Equal("MMXXIV", ArabitToRoman.Exchange(2024));
    }

    [Fact]
    public void ExchangeEdgeValuesAndSubtractivePairs()
    {
        Assert.Equal("I", ArabitToRoman.Exchange(1));
        Assert.Equal("MMMCMXCIX", ArabitToRoman.Exchange(3999));
        // Values outside 1 to 3999 give the string "-1" rather than a numeral.
        Assert.Equal("-1", ArabitToRoman.Exchange(0));
        Assert.Equal("-1", ArabitToRoman.Exchange(4000));
        Assert.Equal("IV IX XL XC CD CM", string.Join(" ", new[] { 4, 9, 40, 90, 400, 900 }.Select(ArabitToRoman.Exchange)));
    }

    [Fact]
    public void PoolGetsActiveClonesByNameBesideHiddenTemplate()
    {
        Text template = new GameObject("item").AddComponent<Text>();
        template.transform.SetParent(new GameObject("list").transform);
        // The pool puts each clone beside the template under the same parent and hides the
        // template itself.
        MonoObjectPool<Text> pool = new MonoObjectPool<Text>(template);
        Text a = pool.Get("a");
        Assert.NotSame(template, a);
        Assert.False(template.gameObject.activeSelf);
        Assert.True(a.gameObject.activeSelf);
        Assert.Same(template.transform.parent, a.transform.parent);
        // Get with a name already in use returns that same object; a new name gives a new clone.
        Assert.Same(a, pool.Get("a"));
        Assert.NotSame(a, pool.Get("b"));
    }

    [Fact]
    public void PoolReusesRestoredObjectAndFreesItsName()
    {
        MonoObjectPool<Text> pool = new MonoObjectPool<Text>(new GameObject("item").AddComponent<Text>());
        Text a = pool.Get("a");
        // ReStore hides the object and frees both it and its name: the next Get reuses it under
        // "c", and "a" then needs a new clone.
        pool.ReStore(a);
        Assert.False(a.gameObject.activeSelf);
        Assert.Same(a, pool.Get("c"));
        Assert.True(a.gameObject.activeSelf);
        Text again = pool.Get("a");
        Assert.NotSame(a, again);
        Assert.True(again.gameObject.activeSelf);
    }

    [Fact]
    public void QuadFillsMainCameraView()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera camera = cam.AddComponent<Camera>();
        // With a 90° vertical field of view at distance 5 the visible half-height is 5 × tan 45° =
        // 5, so the height is 10, and aspect 2 makes the width 20; the quad's local scale is set
        // to that.
        camera.fieldOfView = 90;
        camera.aspect = 2;
        GameObject quad = new GameObject("quad");
        quad.transform.SetParent(cam.transform);
        quad.transform.localPosition = new Vector3(0, 0, 5);
        quad.AddComponent<MeshFilter>();
        quad.AddComponent<AdapterMainCamera>();
        Assert.Equal(20, quad.transform.localScale.x, 3);
        Assert.Equal(10, quad.transform.localScale.y, 3);
    }

    [Fact]
    public void ParticleDepthSetsSortingOrderOnEnable()
    {
        GameObject fx = new GameObject("fx");
        // Built inactive so the order is applied on the first enable, while the hidden child is
        // still inactive.
        fx.SetActive(false);
        Renderer own = fx.AddComponent<Renderer>();
        GameObject child = new GameObject("child");
        child.transform.SetParent(fx.transform);
        Renderer shown = child.AddComponent<Renderer>();
        GameObject hidden = new GameObject("hidden");
        hidden.transform.SetParent(fx.transform);
        hidden.SetActive(false);
        Renderer skipped = hidden.AddComponent<Renderer>();
        ParticalDepth depth = fx.AddComponent<ParticalDepth>();
        depth.order = 7;
        fx.SetActive(true);
        Assert.Equal(7, own.sortingOrder);
        Assert.Equal(7, shown.sortingOrder);
        // The inactive child's renderer keeps 0; the order is applied again on each enable, so 3
        // takes effect after the toggle.
        Assert.Equal(0, skipped.sortingOrder);
        depth.order = 3;
        fx.SetActive(false);
        fx.SetActive(true);
        Assert.Equal(3, shown.sortingOrder);
    }

    [Fact]
    public void SpinnerStepsOneSegmentAtATime()
    {
        GameObject spinner = new GameObject("spinner");
        spinner.AddComponent<SpinnerRotate>();
        Host.Frame();
        // The first frame turns to 330°, one 30° step back from 0; Host frames alone don't move it
        // on, so the test sleeps past a segment before the next step to 300°.
        Assert.Equal(330, spinner.transform.localRotation.eulerAngles.z, 1);
        // The spinner keeps wall-clock time (0.1 s a segment).
        Thread.Sleep(150);
        Host.Frame();
        Assert.Equal(300, spinner.transform.localRotation.eulerAngles.z, 1);
    }

    static ScrollLogic MakeList(bool horizontal, out RectTransform content)
    {
        GameObject list = new GameObject("list");
        ScrollRect scroll = list.AddComponent<ScrollRect>();
        content = new GameObject("content").AddComponent<RectTransform>();
        content.SetParent(list.transform);
        scroll.content = content;
        for (int i = 0; i < 4; i++)
        {
            Transform item = new GameObject("item" + i).AddComponent<RectTransform>();
            item.SetParent(content);
            // Items sit 200 apart along the list's axis, at 0, 200, 400 and 600.
            item.localPosition = horizontal ? new Vector3(200 * i, 0, 0) : new Vector3(0, 200 * i, 0);
        }
        ScrollLogic logic = list.AddComponent<ScrollLogic>();
        logic.scrollRect = scroll;
        logic.horizontal = horizontal;
        return logic;
    }

    static void Drag(ScrollBtn btn, Vector2 delta)
    {
        btn.OnPointerDown(new PointerEventData());
        btn.OnBeginDrag(new PointerEventData());
        btn.OnDrag(new PointerEventData { delta = delta });
        btn.OnPointerUp(new PointerEventData());
        btn.OnEndDrag(new PointerEventData());
        Host.Run(1);
    }

    [Fact]
    public void DragOnItemButtonScrollsListAndSettlesOnNearestItem()
    {
        ScrollBtn btn = new GameObject("btn").AddComponent<ScrollBtn>();
        btn.logic = MakeList(true, out RectTransform content);
        Drag(btn, new Vector2(-260, 40));
        // A -260 drag settles on the nearest item at -200; the drag's y part is dropped in a
        // horizontal list.
        Assert.Equal(new Vector2(-200, 0), content.anchoredPosition);
    }

    [Fact]
    public void ListSnapsToNearestItemEitherWayAndOnRelease()
    {
        ScrollBtn btn = new GameObject("btn").AddComponent<ScrollBtn>();
        btn.logic = MakeList(true, out RectTransform content);
        Drag(btn, new Vector2(-320, 0));
        // -320 is 80 from -400 and 120 from -200, so it snaps to -400; from there -900 reaches
        // -1300, past the last item, and stops at -600.
        Assert.Equal(-400, content.anchoredPosition.x);
        Drag(btn, new Vector2(-900, 0));
        Assert.Equal(-600, content.anchoredPosition.x);

        btn.logic = MakeList(false, out content);
        // Without any drag, pressing and releasing, with a null event, snaps -230 to the nearer
        // -200.
        content.anchoredPosition = new Vector2(0, -230);
        btn.OnPointerDown(new PointerEventData());
        btn.OnPointerUp(null);
        Host.Run(1);
        Assert.Equal(new Vector2(0, -200), content.anchoredPosition);
    }
}
