// The engine's part for the game's assets: the prefabs and the two scenes (0: map, 1: stage) as the editor
// would hold them, built from the game's own components with blank placeholder art and wired as the
// scripts' fields and GetComponent calls expect. No game logic lives here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The static prefab fields are filled once by BuildPrefabs and then read by both scene builders.
/// BuildMap and BuildStage therefore depend on BuildPrefabs having run first.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This single sprite collection is shared by the lane, ball and transformator prefabs and by
    /// the map's ball list.
    /// </summary>
    static BallSpriteCollection skins;
    static Line lanePrefab;
    static Ball ballPrefab;
    static CustomLine plainLine, oneWayLine, tippLine;
    static MapLevel markerPrefab;
    static RectTransform pathPrefab;
    static ParticleSystem starParticles;
    static PurchaseItem shopItemPrefab;
    static Image ballIconPrefab;
    static Button menuItemPrefab;

    public static void Register()
    {
        EngineHost.BuildAssets(BuildPrefabs);
        EngineHost.RegisterScene(0, BuildMap);
        EngineHost.RegisterScene(1, BuildStage);
        // These are store prices keyed by product id string, ready for whatever reads
        // UnityPurchasing.StoreListing.
        UnityPurchasing.StoreListing["smaragde_20"] = "$1.99";
        UnityPurchasing.StoreListing["smaragde_50"] = "$3.99";
        UnityPurchasing.StoreListing["smaragde_100"] = "$6.99";
    }

    // ---- building blocks ----

    static Sprite Art(string name) => new Sprite(name);

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local values under its
    /// parent. A null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform is put first in the component list, ahead of any requested components.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] components) =>
        Obj(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The art name becomes the sprite's name, which the player's show command prints in brackets,
    /// for example "[star]".
    /// </summary>
    static Image Picture(string name, Transform parent, string art)
    {
        var image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = Art(art);
        return image;
    }

    /// <summary>
    /// This builds an Image with the "button" art plus a Button, and a child called "Text" holding
    /// the label. It returns the Button, which the player's click command finds by this object's
    /// name.
    /// </summary>
    static Button Clickable(string name, Transform parent, string text = "")
    {
        var button = Ui(name, parent, typeof(Image), typeof(Button));
        button.GetComponent<Image>().sprite = Art("button");
        Label("Text", button.transform, text);
        return button.GetComponent<Button>();
    }

    /// <summary>
    /// The label starts with empty text. The TextContent added beside it carries the variable name.
    /// </summary>
    static TextContent Translated(string name, Transform parent, string variable)
    {
        var label = Label(name, parent).gameObject.AddComponent<TextContent>();
        label.LanguageVariable = variable;
        return label;
    }

    /// <summary>
    /// This creates a parentless root with a Canvas plus the given components and returns its T.
    /// Passing RectTransform as T gives the canvas's rect to parent UI under.
    /// </summary>
    static T CanvasRoot<T>(string name, params Type[] components) where T : Component =>
        Ui(name, null, new[] { typeof(Canvas) }.Concat(components).ToArray()).GetComponent<T>();

    /// <summary>A dialog: a disabled canvas with a raycaster, a dark background and a panel with a title and
    /// the buttons asked for (of Btn, BtnLight, BtnWide).</summary>
    static Message Dialog(string name, Type script, params string[] buttons)
    {
        // The canvas is switched off, so the player's Visible check hides the whole dialog until
        // something enables it. Only the buttons named in the arguments are created; the other
        // button fields are left unset.
        var msg = CanvasRoot<Message>(name, typeof(GraphicRaycaster), typeof(Message), script);
        msg.GetComponent<Canvas>().enabled = false;
        msg.BlackBackgroundImage = Picture("Background", msg.transform, "black");
        msg.Panel = Ui("Panel", msg.transform).GetComponent<RectTransform>();
        msg.TitleText = Label("Title", msg.Panel);
        if (buttons.Contains("Btn")) msg.Btn = Clickable("Btn", msg.Panel);
        if (buttons.Contains("BtnLight")) msg.BtnLight = Clickable("BtnLight", msg.Panel);
        if (buttons.Contains("BtnWide")) msg.BtnWide = Clickable("BtnWide", msg.Panel);
        return msg;
    }

    /// <summary>
    /// The three stars start in the disabled colour. The map marker passes white with alpha 0, so
    /// show skips those stars as fully transparent. The won dialog passes white, so its stars are
    /// listed with no colour suffix.
    /// </summary>
    static RatingView Rating(Transform parent, Color disabled)
    {
        var rating = Ui("Rating", parent, typeof(Image), typeof(RatingView)).GetComponent<RatingView>();
        rating.GetComponent<Image>().sprite = Art("rating");
        rating.ColorDisabled = disabled;
        // This reads starParticles, so a rating built during BuildPrefabs must come after that
        // field is assigned.
        rating.StarExplode = starParticles;
        rating.Star1 = Picture("Star1", rating.transform, "star");
        rating.Star2 = Picture("Star2", rating.transform, "star");
        rating.Star3 = Picture("Star3", rating.transform, "star");
        foreach (var star in new[] { rating.Star1, rating.Star2, rating.Star3 }) star.color = disabled;
        return rating;
    }

    static OHFS FreeHour(Transform parent)
    {
        var ohfs = Ui("OHFS", parent, typeof(OHFS)).GetComponent<OHFS>();
        ohfs.text = Label("Time", ohfs.transform);
        ohfs.img1 = Picture("Img1", ohfs.transform, "ohfs");
        ohfs.img2 = Picture("Img2", ohfs.transform, "ohfs_glow");
        return ohfs;
    }

    static LiveView Lives(Transform parent, OHFS ohfs)
    {
        var lives = Ui("LiveView", parent, typeof(LiveView)).GetComponent<LiveView>();
        lives.Image = Picture("Heart", lives.transform, "emerald");
        lives.text = Label("Count", lives.transform);
        lives.Timertext = Label("Timer", lives.transform);
        lives.ohfs = ohfs;
        return lives;
    }

    /// <summary>
    /// Reflection finds every public AudioSource field on SoundSystem and gives each one its own
    /// child object, named after the field.
    /// </summary>
    static void Sounds()
    {
        var sounds = Obj("SoundSystem", null, typeof(SoundSystem)).GetComponent<SoundSystem>();
        foreach (var field in typeof(SoundSystem).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(sounds, Obj(field.Name, sounds.transform, typeof(AudioSource)).GetComponent<AudioSource>());
    }

    /// <summary>
    /// The modal gets all three buttons, plus a "Text" label inside its panel.
    /// </summary>
    static void Modal()
    {
        var modal = Dialog("MessageModal", typeof(MessageModal), "Btn", "BtnLight", "BtnWide").GetComponent<MessageModal>();
        modal.text = Label("Text", modal.GetComponent<Message>().Panel);
    }

    static void IntroFade()
    {
        var fade = CanvasRoot<BackgroundIntroFade>("BackgroundIntroFade", typeof(BackgroundIntroFade));
        Picture("Black", fade.transform, "black");
    }

    // ---- prefabs ----

    static void BuildPrefabs()
    {
        // Enum.GetNames returns the names in value order. Index i here is therefore the colour
        // whose (int) value is i, which is what GetColor and GetTargetColor index by: None at 0
        // gets "ball_None", Red at 1 gets "ball_Red".
        string[] colours = Enum.GetNames(typeof(Ball.COLOR));
        skins = ScriptableObject.CreateInstance<BallSpriteCollection>();
        skins.name = "BallSpriteCollection";
        skins.BallSprites = colours.Select(c => Art("ball_" + c)).ToArray();
        skins.TargetSprites = colours.Select(c => Art("target_" + c)).ToArray();

        // The confetti object is kept in no field. The lane prefab's LineGame reaches it through
        // KonfettiPrefab.
        var konfetti = Obj("Konfetti", null, typeof(Animator));
        Obj("Piece", konfetti.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Art("konfetti");

        // The lane's sprite child carries the collider, and the target sprite sits on a second
        // child.
        lanePrefab = Obj("Line", null, typeof(Line), typeof(LineGame), typeof(LineAnimation), typeof(Animator)).GetComponent<Line>();
        lanePrefab.LineSprite = Obj("Sprite", lanePrefab.transform, typeof(SpriteRenderer), typeof(BoxCollider2D)).GetComponent<SpriteRenderer>();
        lanePrefab.LineSprite.sprite = Art("lane");
        lanePrefab.LineSprite.GetComponent<BoxCollider2D>().autoTiling = true;
        lanePrefab.TargetSprite = Obj("Target", lanePrefab.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        lanePrefab.ballskins = skins;
        lanePrefab.GetComponent<LineGame>().KonfettiPrefab = konfetti.GetComponent<Animator>();

        ballPrefab = Obj("Ball", null, typeof(SpriteRenderer), typeof(Ball)).GetComponent<Ball>();
        ballPrefab.ballskins = skins;
        ballPrefab.sprite = ballPrefab.GetComponent<SpriteRenderer>();
        // Balls and stage elements share the 0.4 scale.
        ballPrefab.transform.localScale = Vector3.one * 0.4f;

        plainLine = Connector("CustomLine", typeof(CustomLine), "line", Color.white);
        oneWayLine = Connector("CustomLineOneWay", typeof(CustomLineOneWay), "line_oneway", Color.yellow);
        tippLine = Connector("CustomLineTipp", typeof(CustomLine), "line_tipp", Color.green);
        // Only the tipp prefab is built Fixed, so connectors copied from it start out fixed.
        tippLine.Fixed = true;

        // Elements are registered with EngineHost.RegisterAsset instead of being kept in fields
        // here.
        Element("DeathQuad", typeof(DeathQuad), "deathquad");
        Element("Teleporter", typeof(Teleporter), "teleporter");
        var transformator = Element("Transformator", typeof(Transformator), "transformator").GetComponent<Transformator>();
        transformator.gameObject.AddComponent<Animator>();
        transformator.spriteCollection = skins;
        transformator.ballrenderer = Obj("Ball", transformator.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Element("Collectable", typeof(Collectable), "collectable");

        // This is assigned before the marker's Rating below, which reads it.
        starParticles = Obj("StarExplode", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        markerPrefab = Ui("MapLevel", null, typeof(Image), typeof(MapLevel), typeof(Animator)).GetComponent<MapLevel>();
        markerPrefab.GetComponent<Image>().sprite = Art("marker");
        markerPrefab.button = Clickable("Button", markerPrefab.transform);
        markerPrefab.AutoStartClock = Picture("Clock", markerPrefab.transform, "clock");
        markerPrefab.Fire = Picture("Fire", markerPrefab.transform, "fire");
        markerPrefab.OHFS = Picture("OHFS", markerPrefab.transform, "ohfs");
        // The colour is transparent white, so a marker's unearned stars are invisible.
        markerPrefab.ratingView = Rating(markerPrefab.transform, new Color(1, 1, 1, 0));

        pathPrefab = Picture("ConnectionLine", null, "path").GetComponent<RectTransform>();

        shopItemPrefab = Ui("PurchaseItem", null, typeof(PurchaseItem)).GetComponent<PurchaseItem>();
        shopItemPrefab.image = Picture("Image", shopItemPrefab.transform, "");
        shopItemPrefab.text = Label("Text", shopItemPrefab.transform);
        shopItemPrefab.btnBuy = Clickable("Buy", shopItemPrefab.transform);

        ballIconPrefab = Picture("BallIcon", null, "ball");
        menuItemPrefab = Clickable("MenuItem", null);
    }

    /// <summary>
    /// The sprite starts 1 by 0.2 in size. The icon art is the connector art with an "icon_"
    /// prefix, so "line_oneway" gets "icon_line_oneway".
    /// </summary>
    static CustomLine Connector(string name, Type type, string art, Color highlight)
    {
        var line = Obj(name, null, type).GetComponent<CustomLine>();
        var sprite = Obj("Sprite", line.transform, typeof(SpriteRenderer), typeof(BoxCollider2D)).GetComponent<SpriteRenderer>();
        sprite.sprite = Art(art);
        sprite.size = new Vector2(1, 0.2f);
        line.IconSprite = Art("icon_" + art);
        line.DrawingHighlight = highlight;
        return line;
    }

    static GameObject Element(string name, Type type, string art)
    {
        var element = Obj(name, null, type, typeof(SpriteRenderer));
        element.GetComponent<SpriteRenderer>().sprite = Art(art);
        element.transform.localScale = Vector3.one * 0.4f;
        EngineHost.RegisterAsset(element);
        return element;
    }

    // ---- scene 0: the map ----

    static void BuildMap()
    {
        // The game manager and purchase objects are created before the shared sound, modal and
        // fade objects. The stage builds those shared three last.
        Obj("GameManager", null, typeof(GameManager));
        var purchase = Obj("Purchase", null, typeof(Purchase)).GetComponent<Purchase>();
        Sounds();
        Modal();
        IntroFade();

        var background = CanvasRoot<RectTransform>("BackgroundCanvas");
        var move = Picture("Background", background, "background_1").gameObject.AddComponent<BackgroundMove>();
        // The moving background is sized to the full screen and has a second sprite added to its
        // list.
        move.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        move.Sprites.Add(Art("background_2"));

        var mapCanvas = CanvasRoot<RectTransform>("MapCanvas");
        // The map canvas is shrunk to 0.005 of its size. The map and its connections container are
        // siblings under MapScroll.
        mapCanvas.localScale = Vector3.one * 0.005f;
        var scroll = Ui("MapScroll", mapCanvas).transform;
        var map = Ui("Map", scroll, typeof(Map)).GetComponent<Map>();
        map.ConnectionLineContainer = Ui("Connections", scroll).GetComponent<RectTransform>();
        map.ConnectionLinePrefab = pathPrefab;
        map.MapLevelPrefab = markerPrefab;

        var play = Dialog("MessagePlayLevel", typeof(MessagePlayLevel), "BtnLight", "BtnWide");
        map.MsgPlayLevel = play.GetComponent<MessagePlayLevel>();
        map.MsgPlayLevel.FireImg = Picture("Fire", play.Panel, "fire").GetComponent<RectTransform>();
        var balls = Ui("BallList", play.Panel, typeof(BallList)).GetComponent<BallList>();
        balls.BallPrefab = ballIconPrefab;
        balls.ballskins = skins;
        var time = Ui("LevelTimeView", play.Panel, typeof(LevelTimeView)).GetComponent<LevelTimeView>();
        time.textsec = Label("Seconds", time.transform);

        var hud = CanvasRoot<RectTransform>("HUD");
        var stars = Label("Stars", hud).gameObject.AddComponent<StarView>();
        stars.text = stars.GetComponent<Text>();
        stars.map = map;

        foreach (var border in GameManager.WorldBorders)
        {
            var view = Ui("WorldBorder", scroll, typeof(Image), typeof(Animator), typeof(WorldBorderView)).GetComponent<WorldBorderView>();
            view.GetComponent<Image>().sprite = Art("border");
            // Each border sits at 400 × (AfterLevel + 0.5) plus the map's OffsetY. AfterLevel 4
            // with an offset of 0 gives y = 1800.
            view.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 400 * (border.AfterLevel + 0.5f) + map.OffsetY);
            view.worldBorder = border;
            view.map = map;
            view.ColorSuccessed = Color.green;
            view.successSprite = Art("border_open");
            view.Stars = Label("Stars", view.transform);
            view.text = Label("Text", view.transform);
            view.StarImage = Picture("StarImage", view.transform, "star");
            view.Lineanim = Picture("Lineanim", view.transform, "border_line");
        }

        var ohfs = FreeHour(hud);
        Lives(hud, ohfs);
        // The emerald counter only gets a child Text label here.
        Label("Text", Ui("SmaragdCounter", hud, typeof(SmaragdCounter)).transform);

        // The settings dialog takes none of the standard buttons. It gets its own Close button and
        // a "Sounds" toggle, which "toggle Sounds" can flip once the dialog's canvas is enabled.
        var settingsDialog = Dialog("MessageSettings", typeof(MessageSettings));
        var settings = settingsDialog.GetComponent<MessageSettings>();
        settings.CloseButton = Clickable("Close", settingsDialog.Panel);
        settings.SoundsToggle = Ui("Sounds", settingsDialog.Panel, typeof(Toggle)).GetComponent<Toggle>();
        Label("Label", settings.SoundsToggle.transform);
        var settingsButton = Clickable("SettingsButton", hud).gameObject.AddComponent<Settings>();
        settingsButton.Msg = settingsDialog;
        Translated("Label", settingsButton.transform, "MsgSettingsTitle");

        var shop = Dialog("MessagePurchase", typeof(MessagePurchase), "BtnWide").GetComponent<MessagePurchase>();
        shop.ItemListParent = Ui("Items", shop.GetComponent<Message>().Panel).GetComponent<RectTransform>();
        shop.ItemPrefab = shopItemPrefab;
        // The three packs are 20, 50 and 100 emeralds, and each gets art named after its amount,
        // for example "emeralds_20".
        shop.PurchaseItemList = new[] { (Purchase.kProductIDSmaragd1, 20), (Purchase.kProductIDSmaragd2, 50), (Purchase.kProductIDSmaragd3, 100) }
            .Select(p => new MessagePurchase.PurchaseItemData { productId = p.Item1, Amount = p.Item2, sprite = Art("emeralds_" + p.Item2) }).ToArray();
        // The listener looks up Purchase.singleton when the button is clicked, not the local
        // purchase object.
        Clickable("Restore", shop.GetComponent<Message>().Panel, "Restore").onClick.AddListener(() => Purchase.singleton.RestorePurchases());
        purchase.MsgPurchase = shop;
        var shopButton = Clickable("ShopButton", hud).gameObject.AddComponent<ShopButton>();
        shopButton.purchaseWindow = shop;
        Translated("Label", shopButton.transform, "MsgBuy");

        Ui("TopBar", hud, typeof(NotchMove));
    }

    // ---- scene 1: the stage ----

    static void BuildStage()
    {
        // Only the stage builds a Camera. The map scene has none, so drag and tap there print "no
        // camera in this scene".
        var camera = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        camera.orthographicSize = 8;
        camera.transform.position = new Vector3(0, 0.5f, -10);

        var stage = Obj("Stage", null, typeof(Stage), typeof(StageGame), typeof(LineDrawing)).GetComponent<Stage>();
        stage.LinePrefab = lanePrefab;
        stage.BallPrefab = ballPrefab;
        stage.LinePosition = 4;
        stage.Collectables = Obj("Collectables", stage.transform).transform;
        var drawing = stage.GetComponent<LineDrawing>();
        drawing.CustomLinePrefab = plainLine;
        drawing.CustomLineTippPrefab = tippLine;
        // The tipp prefab is left out of this list; it is only set as CustomLineTippPrefab.
        drawing.AllCustomLines = new[] { plainLine, oneWayLine };

        var hud = CanvasRoot<RectTransform>("HUD");
        var play = Clickable("PlayButton", hud).gameObject.AddComponent<PlayButton>();
        play.ButtonNormal = Art("btn_play");
        play.ButtonAutostart = Art("btn_autostart");
        play.ButtonSpeedUp = Art("btn_speedup");
        Clickable("PauseButton", hud).gameObject.AddComponent<PauseMenu>();
        Clickable("Trash", hud).gameObject.AddComponent<Trash>().TrashEnabledColor = Color.red;
        Clickable("Undo", hud).gameObject.AddComponent<Undo>().lineDrawing = drawing;

        var menu = Ui("CustomLineMenu", hud, typeof(CustomLineMenu)).GetComponent<CustomLineMenu>();
        menu.SelectedLineIconButton = Clickable("SelectedLineIcon", menu.transform);
        menu.Menu = Ui("Menu", menu.transform, typeof(GridLayoutGroup)).GetComponent<RectTransform>();
        menu.MenuItemPrefab = menuItemPrefab;

        var counter = Ui("StageCounter", hud, typeof(StageCounter)).GetComponent<StageCounter>();
        counter.text = Label("Lines", counter.transform);
        counter.textmax = Label("Max", counter.transform);
        Label("LevelNumber", hud).gameObject.AddComponent<LevelNumberView>();

        var tipp = Ui("Tipp", hud, typeof(Tipp), typeof(Animator));
        Clickable("TippButton", tipp.transform, "?");

        var tutorial = Ui("Tutorial", hud, typeof(Tutorial)).GetComponent<Tutorial>();
        tutorial.TutorialLevel = 1;
        // Each tutorial step object is named after its translation variable, so "Tut1Step1" uses
        // the key "Tut1Step1".
        tutorial.Steps = new[] { "Tut1Step1", "Tut1Step2" }
            .Select(step => Translated(step, tutorial.transform, step).GetComponent<RectTransform>()).ToArray();

        // This free-hour view has no parent, so it sits at the root under no canvas. It is then
        // linked to the lose dialog's lives view.
        var ohfs = FreeHour(null);

        var won = Dialog("MessageWon", typeof(MessageWon), "Btn");
        Rating(won.Panel, Color.white);
        won.GetComponent<MessageWon>().ohfs = FreeHour(won.Panel);

        var lose = Dialog("MessageLoose", typeof(MessageLoose), "BtnLight", "BtnWide");
        lose.GetComponent<MessageLoose>().PlayVideoBtn = Clickable("PlayVideo", lose.Panel);
        var lives = Lives(lose.Panel, ohfs);
        lives.liveinfotext = Label("Info", lives.transform);
        // The lose dialog's wide button doubles as the lives view's try-again button.
        lives.tryagain = lose.BtnWide;

        Modal();
        Sounds();
        IntroFade();
    }
}
