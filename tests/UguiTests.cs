/*
 * Checks the Ex layout groups, ParticleScale and UIHelper.GetUIVolume on hand-built RectTransform
 * trees. Children builds three children, of which the second is inactive and the third carries an
 * ignoring component. The tests show that the Ex groups lay out inactive children but still skip
 * ignored ones. Layout runs horizontal input, horizontal set, vertical input and vertical set in
 * that order, and Material values are read back through reflection on private tables.
 */
using System.Collections.Generic;
using System.Reflection;
using UGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UguiTests
{
    /// <summary>
    /// Reports its three fields as fixed layout sizes on both axes.
    /// </summary>
    private class Element : MonoBehaviour, ILayoutElement
    {
        public float min, preferred, flexible;
        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
        public float minWidth { get { return min; } }
        public float preferredWidth { get { return preferred; } }
        public float flexibleWidth { get { return flexible; } }
        public float minHeight { get { return min; } }
        public float preferredHeight { get { return preferred; } }
        public float flexibleHeight { get { return flexible; } }
        public int layoutPriority { get { return 1; } }
    }

    /// <summary>
    /// Marks its object to be skipped by layout groups.
    /// </summary>
    private class Ignorer : MonoBehaviour, ILayoutIgnorer
    {
        public bool ignoreLayout { get { return true; } }
    }

    private static RectTransform Rect(string name, Transform parent, float w, float h)
    {
        RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        if (parent != null)
            rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    /// <summary>Children a, b (inactive), an ignored one, each with the given min/preferred/flexible.</summary>
    private static RectTransform[] Children(Transform parent, float min, float preferred, float flexible)
    {
        RectTransform[] kids = new RectTransform[3];
        for (int i = 0; i < kids.Length; i++)
        {
            // Each child starts at 7 by 7, so a size still at 7 shows that the group never touched
            // it.
            kids[i] = Rect("c" + i, parent, 7, 7);
            Element e = kids[i].gameObject.AddComponent<Element>();
            e.min = min;
            e.preferred = preferred;
            e.flexible = flexible;
        }
        kids[1].gameObject.SetActive(false);
        kids[2].gameObject.AddComponent<Ignorer>();
        return kids;
    }

    [Theory]
    [InlineData(GridLayoutGroup.Constraint.FixedColumnCount, 4, 435, 435)]
    [InlineData(GridLayoutGroup.Constraint.FixedRowCount, 1, 540, 540)]
    [InlineData(GridLayoutGroup.Constraint.Flexible, 0, 120, 330)]
    public void GridEx_WidthCountsInactiveChildrenButNotIgnoredOnes(GridLayoutGroup.Constraint constraint, int count, float min, float preferred)
    {
        RectTransform root = Rect("grid", null, 600, 600);
        GridLayoutGroupEx grid = root.gameObject.AddComponent<GridLayoutGroupEx>();
        grid.padding = new RectOffset(10, 10, 0, 0);
        grid.cellSize = new Vector2(100, 100);
        grid.spacing = new Vector2(5, 5);
        grid.constraint = constraint;
        if (count > 0)
            grid.constraintCount = count;
        // 4 active, 1 inactive and 1 ignored: 5 cells.
        for (int i = 0; i < 3; i++)
            Rect("a" + i, root, 1, 1);
        Children(root, 0, 0, 0);

        grid.CalculateLayoutInputHorizontal();

        // With 100 wide cells, spacing 5 and padding 10 + 10: four columns give 20 + 400 + 15 =
        // 435; one row of 5 gives 20 + 500 + 20 = 540; flexible has a minimum of one column, 120,
        // and a preferred 3 columns for 5 cells, 20 + 300 + 10 = 330.
        Assert.Equal(min, grid.minWidth);
        Assert.Equal(preferred, grid.preferredWidth);
    }

    private static void Layout(LayoutGroup group)
    {
        group.CalculateLayoutInputHorizontal();
        group.SetLayoutHorizontal();
        group.CalculateLayoutInputVertical();
        group.SetLayoutVertical();
    }

    [Fact]
    public void HorizontalEx_SizesAndPlacesInactiveChildren()
    {
        RectTransform root = Rect("row", null, 300, 100);
        HorizontalLayoutGroupEx row = root.gameObject.AddComponent<HorizontalLayoutGroupEx>();
        row.padding = new RectOffset(10, 10, 5, 5);
        row.spacing = 10;
        row.childForceExpandWidth = false;
        RectTransform[] kids = Children(root, 40, 100, 0);
        kids[1].GetComponent<Element>().flexible = 1;

        Layout(row);

        // Width: 20 + 100 + 10 + 100 preferred; the 70 left over goes to the flexible (inactive) child.
        Assert.Equal(230, row.preferredWidth);
        // Child 0 spans 10 to 110 with centre 60, and child 1 spans 120 to 290 with centre 205;
        // both fill the 90 left by vertical padding of 5 + 5, which puts their centre at -50.
        Assert.Equal(new Vector2(60, -50), kids[0].anchoredPosition);
        Assert.Equal(new Vector2(100, 90), kids[0].sizeDelta);
        Assert.Equal(new Vector2(205, -50), kids[1].anchoredPosition);
        Assert.Equal(new Vector2(170, 90), kids[1].sizeDelta);
        // The ignored child is left alone.
        Assert.Equal(new Vector2(7, 7), kids[2].sizeDelta);
    }

    [Fact]
    public void VerticalEx_CentresAFixedBlockOfChildrenInactiveIncluded()
    {
        RectTransform root = Rect("column", null, 100, 300);
        VerticalLayoutGroupEx column = root.gameObject.AddComponent<VerticalLayoutGroupEx>();
        column.spacing = 10;
        column.childForceExpandWidth = false;
        column.childForceExpandHeight = false;
        column.childAlignment = TextAnchor.MiddleCenter;
        RectTransform[] kids = Children(root, 50, 80, 0);

        Layout(column);

        // Height 80 + 10 + 80 = 170 starts at (300 - 170) / 2 = 65 from the top.
        Assert.Equal(170, column.preferredHeight);
        // Child 0 spans 65 to 145 from the top with centre -105, and child 1 spans 155 to 235 with
        // centre -195; at its preferred width of 80, each is centred at 50 in the 100 wide column.
        Assert.Equal(new Vector2(50, -105), kids[0].anchoredPosition);
        Assert.Equal(new Vector2(50, -195), kids[1].anchoredPosition);
        Assert.Equal(new Vector2(80, 80), kids[1].sizeDelta);
    }

    /// <summary>The stand-in's Material has setters only, so the values are read from its tables.</summary>
    private static T Property<T>(Material material, string table, string name)
    {
        // The value is cast to a dictionary of T, so T must match the value type of the table.
        object values = typeof(Material).GetField(table, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(material);
        return ((Dictionary<string, T>)values)[name];
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ParticleScale_HandsChildMaterialsCentreScaleAndCamera(bool uiCamera)
    {
        GameObject cameraGo = new GameObject("FxCamera");
        Camera camera = cameraGo.AddComponent<Camera>();
        if (uiCamera)
        {
            cameraGo.AddComponent<UICamera>();
        }
        cameraGo.transform.position = new Vector3(0, 0, -10);
        Transform fx = new GameObject("Fx").transform;
        fx.SetParent(cameraGo.transform, false);
        fx.localPosition = new Vector3(1, 2, 3);
        fx.localScale = new Vector3(2, 2, 2);
        Transform child = new GameObject("Spark").transform;
        child.SetParent(fx, false);
        Material material = new Material(Shader.Find("Particles/Scaled"));
        child.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;

        fx.gameObject.AddComponent<ParticleScale>().OnWillRenderObject();

        // Adding ParticleScale also puts a MeshRenderer on its own object.
        Assert.NotNull(fx.GetComponent<MeshRenderer>());
        // _Center is the world position of Fx: the camera at z -10 plus the local (1, 2, 3) gives
        // (1, 2, -7); _Scaling is its scale of 2.
        Assert.Equal((Vector4)new Vector3(1, 2, -7), Property<Vector4>(material, "mVectors", "_Center"));
        Assert.Equal((Vector4)new Vector3(2, 2, 2), Property<Vector4>(material, "mVectors", "_Scaling"));
        // The camera matrices are checked only when the camera carries a UICamera.
        if (uiCamera)
        {
            Matrix4x4 view = camera.worldToCameraMatrix;
            Assert.Equal(view, Property<Matrix4x4>(material, "mMatrices", "_Camera"));
            Assert.Equal(view.inverse, Property<Matrix4x4>(material, "mMatrices", "_CameraInv"));
        }
    }

    [Fact]
    public void GetUIVolume_SpansTheActiveDepthsOfAPage()
    {
        // A null page gives null rather than an empty volume.
        Assert.Null(UIHelper.GetUIVolume(null));

        RectTransform page = Rect("page", null, 100, 100);
        page.anchoredPosition3D = new Vector3(0, 0, 10);
        RectTransform front = Rect("front", page, 10, 10);
        front.localPosition = new Vector3(0, 0, -5);
        RectTransform hidden = Rect("hidden", page, 10, 10);
        hidden.localPosition = new Vector3(0, 0, -50);
        hidden.gameObject.SetActive(false);
        // A unit renderer box 3 behind the page: its far face is at 3.5.
        Transform model = new GameObject("model").transform;
        model.SetParent(page, false);
        model.localPosition = new Vector3(0, 0, 3);
        model.gameObject.AddComponent<MeshRenderer>();

        UIZData volume = UIHelper.GetUIVolume(page);

        // Depths are in world space: the front child at 5 minus 1 gives a min of 4, and the box
        // face at 13.5 plus 1 gives a max of 14.5. z is max minus min, 10.5, and the inactive
        // child at -40 is left out.
        Assert.Equal(-5 + 10 - 1, volume.min);
        Assert.Equal(3.5f + 10 + 1, volume.max);
        Assert.Equal(14.5f - 4, volume.z);
    }
}
