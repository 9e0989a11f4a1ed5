/*
 * Drives UI components through Engine.Frame with fixed time steps and checks the positions, scales
 * and objects they produce. Frames advances n frames of dt seconds, Near compares vectors within
 * 0.01, Rect builds a RectTransform child offset along x, and Items makes bare transforms. The
 * components covered are the screen adjustor, scroll auto-centering and staged creation, the
 * elastic list, the flying effect, the text listener and image recovery.
 */
using System.Reflection;
using PK_Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    static void Frames(int n, float dt = 0.05f)
    {
        for (int i = 0; i < n; i++) Engine.Frame(dt);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The tolerance absorbs float error left by tweens that stop close to, not exactly at,
        // their target.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    static RectTransform Rect(string name, Transform parent, float x = 0)
    {
        var t = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        t.SetParent(parent);
        // Only x is set, so siblings made with different x lie in a row.
        t.localPosition = new Vector3(x, 0, 0);
        return t;
    }

    static Transform[] Items(int n)
    {
        var ts = new Transform[n];
        for (int i = 0; i < n; i++) ts[i] = new GameObject("item" + i).transform;
        return ts;
    }

    [Fact]
    public void ScreenAdjustorScalesUpOnlyNarrowerThan9By16()
    {
        // Screen size is global, so the finally restores it for other tests.
        int w = Screen.width, h = Screen.height;
        try
        {
            // 900/2000 is 0.45, narrower than 9/16 = 0.5625; the expected 1.25 equals 0.5625 /
            // 0.45, while 1200/1600 = 0.75 leaves the scale at 1.
            Screen.width = 900; Screen.height = 2000;
            var narrow = new GameObject("narrow").AddComponent<ScreenAdjustor>();
            // A frame runs before the scale is read, after which the component has applied it.
            Frames(1);
            Screen.width = 1200; Screen.height = 1600;
            var wide = new GameObject("wide").AddComponent<ScreenAdjustor>();
            Frames(1);
            Near(new Vector3(1.25f, 1.25f, 1), narrow.transform.localScale);
            Near(Vector3.one, wide.transform.localScale);
        }
        finally { Screen.width = w; Screen.height = h; }
    }

    [Fact]
    public void AutoCenterTweensNearestActiveChildToViewport()
    {
        var go = new GameObject("scroll", typeof(RectTransform), typeof(ScrollRect));
        var sr = go.GetComponent<ScrollRect>();
        // The viewport sits at x 30 and the children at content x 0, 200, 400 and 600, so their
        // positions are these plus the content's x.
        sr.viewport = Rect("viewport", go.transform, 30);
        sr.content = Rect("content", go.transform);
        for (int i = 0; i < 4; i++) Rect("child", sr.content, 200 * i);
        var center = go.AddComponent<ScrollRectAutoCenter>();
        center.target = sr;
        int got = -1;
        center.SetListener(i => got = i);
        // OnEndDrag reports the chosen index to the listener at once; the eight 0.05 s frames give
        // the tween time to bring that child onto the viewport.
        void Drag(float contentX, int expected)
        {
            sr.content.anchoredPosition = new Vector2(contentX, 0);
            center.OnEndDrag(new PointerEventData());
            Assert.Equal(expected, got);
            Frames(8);
            Near(sr.viewport.position, sr.content.GetChild(expected).position);
        }
        // children at -190, 10, 210, 410: child 1 is nearest the viewport at 30
        Drag(-190, 1);
        // child 3 (at 10) is inactive, so only the first three are measured
        sr.content.GetChild(3).gameObject.SetActive(false);
        // With content at -590, the active children sit at -590, -390 and -190; the last is 220
        // from 30 and wins.
        Drag(-590, 2);
        // children at -570, -370, -170, 30 with only the first inactive: the last is nearest
        sr.content.GetChild(3).gameObject.SetActive(true);
        sr.content.GetChild(0).gameObject.SetActive(false);
        Drag(-570, 3);
        // pulled past the start: child 0 although child 1 (220) is nearest the viewport at 230
        sr.viewport.localPosition = new Vector3(230, 0, 0);
        // Child 0 is chosen although it was set inactive above.
        Drag(20, 0);
    }

    [Fact]
    public void StageCreateAddsCopiesNearTheEndUpToMaxCount()
    {
        var go = new GameObject("stage", typeof(RectTransform), typeof(ScrollRect));
        var sr = go.GetComponent<ScrollRect>();
        sr.content = Rect("content", go.transform);
        // Content is 1000 wide and its first child 100, the same width as the model copies.
        sr.content.sizeDelta = new Vector2(1000, 100);
        Rect("first", sr.content).sizeDelta = new Vector2(100, 100);
        var model = new GameObject("model", typeof(RectTransform));
        ((RectTransform)model.transform).sizeDelta = new Vector2(100, 100);
        // The model stays inactive; the copies made from it are activated.
        model.SetActive(false);
        var create = go.AddComponent<ScrollRectStageCreate>();
        create.target = sr; create.model = model; create.maxCount = 3;
        var made = new List<GameObject>();
        create.SetListener(made.Add);
        // 500 left past the offset is not below width 100 + 300
        sr.content.anchoredPosition = new Vector2(-500, 0);
        create.OnDrag(new PointerEventData());
        Assert.Empty(made);
        sr.content.anchoredPosition = new Vector2(-650, 0);
        // Four drags past the threshold make only two copies: with maxCount 3 the content then
        // holds first plus two copies, and later drags add nothing.
        for (int i = 0; i < 4; i++) create.OnDrag(new PointerEventData());
        Assert.Equal(2, made.Count);
        Assert.Equal(3, sr.content.childCount);
        foreach (GameObject c in made)
        {
            Assert.True(c.activeSelf && c != model);
            Assert.Same(sr.content, c.transform.parent);
        }
    }

    [Fact]
    public void ElasticListLaysOutAppendsAndRestarts()
    {
        var list = new GameObject("list").AddComponent<PKElasticList>();
        Transform[] a = Items(3), b = Items(1), c = Items(2);
        // With 100 and true, items sit 110 apart along negative x (0, -110, -220), and the
        // appended b continues at -330.
        list.AddToStart(a, 100, true);
        list.AddToList(b);
        for (int i = 0; i < 3; i++) Near(new Vector3(-110 * i, 0, 0), a[i].localPosition);
        Near(new Vector3(-330, 0, 0), b[0].localPosition);
        // Restarting with 50 and false destroys the earlier items after a frame and lays out down
        // the y axis, putting the second item at -60.
        list.AddToStart(c, 50, false);
        Frames(1);
        Assert.True(a[0] == null && b[0] == null);
        Near(new Vector3(0, -60, 0), c[1].localPosition);
    }

    [Fact]
    public void ElasticListRefreshDestroysGivenAndClosesUp()
    {
        var list = new GameObject("list").AddComponent<PKElasticList>();
        var t = Items(5);
        list.AddToStart(t, 100, true);
        // Indices need not be sorted; the named items survive eight frames (0.4 s) but are gone by
        // twelve (0.6 s), and the rest close up to 0, -110 and -220.
        list.Refresh(new[] { 3, 1 });
        Frames(8);
        Assert.True(t[1] != null && t[3] != null);
        Frames(4);
        Assert.True(t[1] == null && t[3] == null);
        Near(Vector3.zero, t[0].localPosition);
        Near(new Vector3(-110, 0, 0), t[2].localPosition);
        Near(new Vector3(-220, 0, 0), t[4].localPosition);
    }

    [Fact]
    public void FlyingEffectSpawnsUnderEndWhileActive()
    {
        Transform At(float x, float y)
        {
            var t = new GameObject("point").transform;
            t.position = new Vector3(x, y, 0);
            return t;
        }
        var model = new GameObject("fx");
        model.SetActive(false);
        var go = new GameObject("fly");
        var fly = go.AddComponent<PKShowFlyingEccect001>();
        fly.models = new[] { model };
        fly.start = At(-500, 0); fly.end = At(500, 0); fly.top = At(0, 100); fly.bottom = At(0, -100);
        Frames(1);
        // Nothing is spawned on the first frame; by the third an item sits under end.
        Assert.Equal(0, fly.end.childCount);
        Frames(2);
        Transform item = fly.end.GetChild(0);
        float x = item.position.x;
        // The item moves toward end at x 500 and is destroyed on arrival within twenty frames; its
        // last seen x is within 0.5 of 500.
        for (int i = 0; i < 20 && item != null; i++) { x = item.position.x; Frames(1); }
        Assert.True(item == null);
        Assert.Equal(500, x, 0.5f);
        Assert.True(fly.end.childCount > 1);
        // Deactivating the object stops spawning, and the items already in flight are cleared
        // within twenty frames.
        go.SetActive(false);
        Frames(20);
        Assert.Equal(0, fly.end.childCount);
        // turned on again it spawns at one rate, not two
        go.SetActive(true);
        Frames(4);
        Assert.InRange(fly.end.childCount, 1, 3);
    }

    [Fact]
    public void TextListenerSetsTextOnlyForItsKey()
    {
        var listener = new GameObject("label", typeof(RectTransform)).AddComponent<PKTextListener>();
        listener.OnListening = "gold";
        Frames(1);
        listener.OnListeneting("gold", "100");
        // Matching the key is case-sensitive, so "Gold" leaves the earlier text in place.
        listener.OnListeneting("Gold", "5");
        Assert.Equal("100", listener.GetComponent<PKText>().text);
    }

    [Fact]
    public void ImageRecoveryRecordsSpriteName()
    {
        var recovery = new GameObject("image", typeof(RectTransform)).AddComponent<PKImageRecovery>();
        var image = recovery.GetComponent<Image>();
        // spriteName is private, so reflection reads it; the loop checks that Refresh follows a
        // changed sprite, not just the first one.
        var field = typeof(PKImageRecovery).GetField("spriteName", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (string n in new[] { "coin", "gem" })
        {
            image.sprite = new Sprite { name = n };
            recovery.Refresh();
            Assert.Equal(n, field.GetValue(recovery));
        }
    }
}
