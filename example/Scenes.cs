/*
 * Builds each scene and prefab as a tree of GameObjects in code. Register hands Player four scene
 * builders by name and seven prefab builders by path. Node creates an object with its components
 * and parents it. Size, Btn, Add and Scroll add sizing, a click listener, a typed component
 * result, or a ScrollRect with a child named content. Each Btn listener is a method of a component
 * already built in the same builder, so a handler component must be created before its buttons.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs that the engine's editor would hold, built in code: only the objects,
/// names and components that the scripts look up, with each Button wired as the scene's OnClick.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Binds each scene name and prefab path to a builder that makes its objects afresh; the
    /// titleBtn builder is inline, and the three scene page items share ScenePageItem, differing
    /// only in their cell count.
    /// </summary>
    public static void Register()
    {
        Player.RegisterScene("startScene", StartScene);
        Player.RegisterScene("hallScene", HallScene);
        Player.RegisterScene("colorScene", ColorScene);
        Player.RegisterScene("testScene", TestScene);
        Player.RegisterPrefab("perfabs/totalView", TotalView);
        Player.RegisterPrefab("perfabs/titleBtn", () => Size(Node(null, "titleBtn", typeof(Button)), 100, 40));
        Player.RegisterPrefab("perfabs/scenePageItem0", () => ScenePageItem(0));
        Player.RegisterPrefab("perfabs/scenePageItem1", () => ScenePageItem(1));
        Player.RegisterPrefab("perfabs/scenePageItem3", () => ScenePageItem(3));
        Player.RegisterPrefab("perfabs/labelItem", LabelItem);
        Player.RegisterPrefab("perfabs/imageItem", ImageItem);
    }

    /// <summary>
    /// Creates the object with the given component types attached and parents it; with a null
    /// parent it stays at the top of the hierarchy, which is how each scene's top objects and each
    /// prefab's root are made.
    /// </summary>
    static GameObject Node(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static GameObject Size(GameObject go, float width, float height)
    {
        go.transform.sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Makes a Button child and adds onClick as its listener, so the handler must belong to a
    /// component created earlier in the same builder.
    /// </summary>
    static GameObject Btn(Transform parent, string name, Action onClick)
    {
        GameObject go = Node(parent, name, typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Shortcut for a child that carries one component; it returns that component so its methods
    /// can be wired to buttons built under it.
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component => Node(parent, name, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Adds the ScrollRect and gives it an empty child named content as its content transform,
    /// where the list's items go.
    /// </summary>
    static ScrollRect Scroll(GameObject go)
    {
        ScrollRect scroll = go.AddComponent<ScrollRect>();
        scroll.content = Node(go.transform, "content").transform;
        return scroll;
    }

    /// <summary>
    /// Uses the whole texture with a centred pivot; if the texture is not found, Resources.Load
    /// gives null and reading its width throws, which stops the scene build.
    /// </summary>
    static Sprite Picture(string path)
    {
        Texture2D texture = Resources.Load<Texture2D>(path);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    static void StartScene()
    {
        GameObject start = Node(null, "start", typeof(Image), typeof(testBehaviourScript));
        start.GetComponent<Image>().sprite = Picture("leidianjiangjun");
        // The Button is added after the script exists, so tapping the picture calls that same
        // object's onTouchClick.
        start.AddComponent<Button>().onClick.AddListener(start.GetComponent<testBehaviourScript>().onTouchClick);
    }

    static void HallScene()
    {
        Transform canvas = Node(null, "Canvas").transform;

        // Each page sits under salaScene_pages, and its buttons are bound to the page's own
        // handler; home and day each get their own settings button.
        Transform pages = Node(canvas, "salaScene_pages", typeof(salaScene_pages)).transform;
        var home = Add<homePageHandler>(pages, "home");
        Btn(home.transform, "scenes", home.onClickSceneHandler);
        Btn(home.transform, "settings", home.onSettingHandler);
        var day = Add<dayPageHandler>(pages, "day");
        Btn(day.transform, "settings", day.onSettingHandler);
        Transform gallery = Node(pages, "gallery").transform;
        GameObject imageView = Node(gallery, "imageView", typeof(salaScene_ImageView));
        Scroll(imageView);
        // Each gallery list gets a ScrollRect first and is then given the prefab path for its
        // items.
        imageView.GetComponent<salaScene_ImageView>().perfabPath = "perfabs/imageItem";
        GameObject labels = Node(gallery, "labels", typeof(salaScene_labels));
        Scroll(labels);
        labels.GetComponent<salaScene_labels>().perfabPath = "perfabs/labelItem";

        Node(canvas, "commons");
        Transform bottom = Node(canvas, "salaScene_bottom", typeof(salaScene_bottom)).transform;
        // One Button per page, named after the three pages; unlike the Btn buttons, these get no
        // listener here.
        foreach (string page in new[] { "home", "day", "gallery" }) Node(bottom, page, typeof(Button));

        var scenePages = Add<scenePagesHandler>(canvas, "scenePages");
        GameObject mainScenes = Node(scenePages.transform, "mainScenes", typeof(waterfallFlowView));
        Scroll(mainScenes);
        // Three item kinds, with 0, 1 and 3 cells, each path ending in its prefab's own name.
        mainScenes.GetComponent<waterfallFlowView>().perfabPaths.AddRange(new[] { "perfabs/scenePageItem0", "perfabs/scenePageItem1", "perfabs/scenePageItem3" });
        Transform music = Btn(scenePages.transform, "music", scenePages.onMusicClickHandler).transform;
        // The music button holds off and on children, the same pair that each Switch gets.
        Node(music, "off");
        Node(music, "on");
        Btn(scenePages.transform, "close", scenePages.onCloseClickHandler);
        var switchScene = Add<switchSceneHandler>(scenePages.transform, "switchScene");
        Node(switchScene.transform, "switchImg", typeof(Image));
        Btn(switchScene.transform, "close", switchScene.onClose);
        Node(switchScene.transform, "name", typeof(TextMeshProUGUI));
        Btn(switchScene.transform, "ackswitch", switchScene.onSwitch);
        Node(switchScene.transform, "bangray");

        var settings = Add<settingPageHandler>(canvas, "settings");
        Transform group1 = Node(settings.transform, "group1").transform;
        Transform group2 = Node(settings.transform, "group2").transform;
        // Three switches go in group1 and two in group2, each one a row holding a switch child
        // built by Switch.
        foreach (string name in new[] { "music", "Vibration", "ShowColoredPictures" }) Switch(Node(group1, name).transform);
        foreach (string name in new[] { "auto_switch_color", "color_palette_progress" }) Switch(Node(group2, name).transform);
        // The highlightareas button is a child of group2 and has an Image named nowUse inside it.
        Node(Btn(group2, "highlightareas", settings.onHighlightAreasHandler).transform, "nowUse", typeof(Image));
        Btn(settings.transform, "privacyPolicy", settings.onPrivacyPolicyHandler);
        Btn(settings.transform, "termsOfService", settings.onTermsOfServiceHandler);
        Btn(settings.transform, "feedback", settings.onFeedbackHandler);
        Btn(settings.transform, "rateUs", settings.onRateUsHandler);
        Btn(settings.transform, "purchase", settings.onPurchaseHandler);
        Btn(settings.transform, "back", settings.onBackHandler);

        var feedback = Add<feedbackPageHandler>(canvas, "feedback");
        Transform topic = Node(feedback.transform, "topic").transform;
        foreach (string name in new[] { "topic1", "topic2", "topic3" }) Node(topic, name, typeof(Toggle));
        Transform description = Node(feedback.transform, "description").transform;
        Node(description, "inputdata", typeof(TMP_InputField));
        Node(description, "charsize", typeof(Text));
        Node(Node(feedback.transform, "contactInfo").transform, "inputdata", typeof(TMP_InputField));
        Btn(feedback.transform, "submit", feedback.onSubmit);
        Btn(feedback.transform, "back", feedback.onBack);
        Btn(feedback.transform, "addImg", feedback.onAddImg);
        Btn(feedback.transform, "delImg", feedback.onDelImg);

        var selectArea = Add<gameSelectAreaHandler>(canvas, "selectArea");
        // The areas node is assigned as content before the four buttons area0 to area3 are put in
        // it, all sharing one onClick.
        selectArea.content = Node(selectArea.transform, "areas");
        for (int i = 0; i < 4; i++) Btn(selectArea.content.transform, "area" + i, selectArea.onClick);
        Btn(selectArea.transform, "ok", selectArea.onAckSelectArea);
        Btn(selectArea.transform, "cancel", selectArea.onCancelHandler);
    }

    /// <summary>
    /// Makes a clickable switchView named switch inside the row, wired to its own onClick, with off
    /// and on children.
    /// </summary>
    static void Switch(Transform row)
    {
        var view = Add<switchView>(row, "switch");
        view.gameObject.AddComponent<Button>().onClick.AddListener(view.onClick);
        Node(view.transform, "off");
        Node(view.transform, "on");
    }

    static void ColorScene()
    {
        Transform canvas = Node(null, "Canvas").transform;
        // The picture is 500 by 680 and has a child Image that is itself named Image.
        GameObject picture = Size(Node(canvas, "picture", typeof(Image), typeof(tempzhangs)), 500, 680);
        picture.GetComponent<Image>().sprite = Picture("colorPicture");
        // Centred on a 500x680 screen, so a tap at X Y lands on pixel X Y.
        picture.transform.localPosition = new Vector3(250, 340);
        Node(picture.transform, "Image", typeof(Image));
        GameObject radar = Node(canvas, "radar", typeof(MeshRenderer), typeof(ScanAnim));
        // The radar's material gets a float _DeltaAngle of 30 when the scene is built.
        radar.GetComponent<MeshRenderer>().material.SetFloat("_DeltaAngle", 30);
    }

    static void TestScene()
    {
        Transform canvas = Node(null, "Canvas").transform;
        Transform gridItem = Node(canvas, "gridItem", typeof(testGridItem)).transform;
        Node(gridItem, "title", typeof(TextMeshProUGUI));
        Node(gridItem, "flg");
        Node(gridItem, "btnArea", typeof(Button));
        GameObject titles = Size(Node(canvas, "titles", typeof(TitleLayoutBehaviourScript)), 400, 40);
        // The titles list gets a ScrollRect, and its content gets a horizontal layout with a
        // spacing of 10 and a padding of 5 on each side.
        HorizontalLayoutGroup layout = Scroll(titles).content.gameObject.AddComponent<HorizontalLayoutGroup>();
        layout.spacing = 10;
        layout.padding.left = 5;
        layout.padding.right = 5;
    }

    static GameObject TotalView()
    {
        // The item is 600 by 100, and its title object is stored in the totalView's titleObj
        // field.
        GameObject total = Size(Node(null, "totalView", typeof(totalView)), 600, 100);
        total.GetComponent<totalView>().titleObj = Node(total.transform, "title", typeof(TextMeshProUGUI));
        return total;
    }

    static GameObject ScenePageItem(int cells)
    {
        // For cells 3: the root is scenePageItem3, 1080 by 270, with a title and then group1 to
        // group3, each with the full set of children; for cells 0 the loop from 1 to 0 never runs,
        // so only endimg is added.
        GameObject item = Size(Node(null, "scenePageItem" + cells, typeof(scenePageItemHandler)), 1080, 270);
        Node(item.transform, "title", typeof(TextMeshProUGUI));
        if (cells == 0) Node(item.transform, "endimg", typeof(Image));
        for (int i = 1; i <= cells; i++)
        {
            Transform group = Node(item.transform, "group" + i).transform;
            Node(group, "clickArea", typeof(Button));
            Transform showMax = Node(group, "showMax").transform;
            Node(showMax, "showImg", typeof(Image));
            Node(showMax, "selectFlg");
            Node(group, "lock");
            Node(Node(group, "pace").transform, "pacevalue", typeof(Text));
            // sceneName is a Text in the one-cell item and a TextMeshProUGUI in the others.
            Node(group, "sceneName", cells == 1 ? typeof(Text) : typeof(TextMeshProUGUI));
            Node(group, "framebg", typeof(Image));
        }
        return item;
    }

    static GameObject LabelItem()
    {
        // A 200 by 60 item whose hidBtn child calls the labelItem's OnBtnClick.
        var label = Size(Node(null, "labelItem", typeof(labelItem)), 200, 60).GetComponent<labelItem>();
        Node(label.transform, "title", typeof(TextMeshProUGUI));
        Btn(label.transform, "hidBtn", label.OnBtnClick);
        return label.gameObject;
    }

    static GameObject ImageItem()
    {
        var image = Size(Node(null, "imageItem", typeof(imageItem)), 300, 300).GetComponent<imageItem>();
        // The whole 300 by 300 item is the button and calls imageItem's onClick; img, imgflg and
        // extflg are its children.
        image.gameObject.AddComponent<Button>().onClick.AddListener(image.onClick);
        Node(image.transform, "img", typeof(Image));
        Node(image.transform, "imgflg", typeof(Image));
        Node(image.transform, "extflg", typeof(TextMeshProUGUI));
        return image.gameObject;
    }
}
