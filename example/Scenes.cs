/*
 * Builds the objects of the two scenes for Host's build callback. MainMenu wires MainManager,
 * ShopManager, MyADS and the two SDK runners to their widgets; Game builds the player car, the
 * road, a GameManager with one level template, a live level and three windows. Every visible
 * element gets a Sprite named after what it shows, so Show can print it. Make, Label, Picture and
 * Art are the shared builders, and parenting through Make shapes the tree that Find walks. The
 * activity set here (Shop, ConfimWindow, the windows, Prefabs) decides what Find, Hit and the
 * physics queries can see from the first frame.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes MainMenu and Game as the engine would load them: the objects that the scripts
/// use, with the scripts on them and their inspector fields set. Art is missing, so each sprite is a
/// blank placeholder named after what it shows.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Game turns these into masks 1 &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512. Items left on layer 0
    /// are outside both masks, so OverlapCircle with them never returns those items.
    /// </summary>
    public const int Ground = 8, Objects = 9;

    public static void MainMenu()
    {
        var menu = Make("MainManager").AddComponent<MainManager>();
        menu.Main = Make("Main");
        menu.Scrolls = Make("Scrolls", menu.Main);
        var content = new GameObject("Content");
        // Drag moves this Content transform, and the four menu cars move with it as its children.
        menu.Scrolls.AddComponent<ScrollRect>().content = content.AddComponent<RectTransform>();
        content.transform.SetParent(menu.Scrolls.transform);
        string[] carNames = { "car1", "car2", "car3", "car4" };
        float[] slots = { 406, 752, 1078, 1436 };
        menu.MainCars = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            menu.MainCars[i] = Picture(carNames[i], content, carNames[i]).gameObject;
            menu.MainCars[i].transform.localPosition = new Vector3(slots[i], 0);
            Make("lock", menu.MainCars[i]);
        }
        menu._center = Make("_center", menu.Main).transform;
        // Two coin labels: slot 0 in Main, slot 1 stays null until the Shop exists below.
        menu._coinText = new[] { Label("_coinText", menu.Main), null };
        menu._distanceText = new[] { Label("_distanceText", menu.Main) };
        menu._nameText = new[] { Label("_nameText", menu.Main) };
        menu._startLife = Label("_startLife", menu.Main);
        menu.VideoButton = Make("VideoButton", menu.Main);
        menu.NameInput = Make("NameInput", menu.Main);

        menu.Shop = Make("Shop");
        menu._coinText[1] = Label("_coinText", menu.Shop);
        var shop = Make("ShopManager").AddComponent<ShopManager>();
        // The shop works on the same menu car objects through their Image components, so a sprite
        // change shows in both managers.
        shop.MainCars = System.Array.ConvertAll(menu.MainCars, car => car.GetComponent<Image>());
        shop.Selector = Make("Selector", menu.Shop).transform;
        shop.TitlePriceCar = new[] { Art("price"), Art("purchased"), Art("selected") };
        shop.MainButton = new Image[3];
        shop.WindowShop = new GameObject[3];
        shop.MainButtonEnableSprite = new Sprite[3];
        shop.MainButtonDisableSprite = new Sprite[3];
        // Only tab 0's window is active, and only its button starts with the "on" sprite, so
        // window and button state agree.
        for (int i = 0; i < 3; i++)
        {
            shop.MainButton[i] = Picture("MainButton" + i, menu.Shop, "tab " + i + (i == 0 ? " on" : " off"));
            shop.WindowShop[i] = Make("WindowShop" + i, menu.Shop);
            shop.WindowShop[i].SetActive(i == 0);
            shop.MainButtonEnableSprite[i] = Art("tab " + i + " on");
            shop.MainButtonDisableSprite[i] = Art("tab " + i + " off");
        }
        shop.GroupCars = new GameObject[4];
        shop.ButtonImageGroup = new Image[4];
        shop.enableButtonGroupSprite = new Sprite[4];
        shop.disableButtonGroupSprite = new Sprite[4];
        shop.Cars = new GameObject[12];
        // Four groups of three make twelve cars at index group * 3 + slot. For example, group 2,
        // slot 1 is index 7, named Car3_2. The first car of each group is index 0, 3, 6 or 9, the
        // entries GlobalData.Cars starts as selected.
        for (int group = 0; group < 4; group++)
        {
            shop.GroupCars[group] = Make("GroupCars" + group, shop.WindowShop[0]);
            shop.GroupCars[group].SetActive(group == 0);
            shop.ButtonImageGroup[group] = Picture("ButtonImageGroup" + group, shop.WindowShop[0], "group " + group + (group == 0 ? " on" : " off"));
            shop.enableButtonGroupSprite[group] = Art("group " + group + " on");
            shop.disableButtonGroupSprite[group] = Art("group " + group + " off");
            for (int slot = 0; slot < 3; slot++)
            {
                var name = "Car" + (group + 1) + "_" + (slot + 1);
                var car = shop.Cars[group * 3 + slot] = Picture(name, shop.GroupCars[group], name).gameObject;
                car.transform.localPosition = new Vector3(slot * 200, 0);
                Make("lock", car);
                // Each car's price picture carries a Text child named "text".
                Label("text", Picture("price", car, "price").gameObject);
            }
        }
        shop.TitlePriceBonus = new Image[4];
        for (int i = 0; i < 4; i++)
            Label("price", (shop.TitlePriceBonus[i] = Picture("TitlePriceBonus" + i, shop.WindowShop[1], "price")).gameObject);
        shop.ConfimWindow = Make("ConfimWindow");
        Label("Text", Make("Window", shop.ConfimWindow));
        // ConfimWindow and the Shop start inactive, so Find cannot reach their children until a
        // script activates them.
        shop.ConfimWindow.SetActive(false);
        menu.Shop.SetActive(false);

        var ads = Make("MyADS").AddComponent<MyADS>();
        ads._banner = Make("_banner");
        var icon = Path.Combine(System.AppContext.BaseDirectory, "icon.png");
        // Four icon paths and the banner last, matching the sprite array's order. The WWW stub
        // reads plain paths from disk next to the executable.
        ads.wwwIcon = new[] { icon, icon, icon, icon, Path.Combine(System.AppContext.BaseDirectory, "banner.png") };
        ads.sprite = new[] { Picture("sprite0", ads.gameObject, "icon"), Picture("sprite1", ads.gameObject, "icon"), Picture("sprite2", ads.gameObject, "icon"), Picture("sprite3", ads.gameObject, "icon"), Picture("sprite4", ads._banner, "banner") };
        ads._banner.SetActive(false);
        Make("AdColony_Runner").AddComponent<AdColony_Runner>().ZoneId = "menu video zone";
        Make("OneSignal_Runner").AddComponent<OneSignal_Runner>()._appId = "menu push app";
        // The menu has no effects, so Sounds holds just the music source.
        Sounds();
        FadePanel();
    }

    public static void Game()
    {
        Make("Main Camera").AddComponent<Camera>();
        var player = Make("Player");
        // FindWithTag("Player") in Host and in the scripts finds this object.
        player.tag = "Player";
        var car = player.AddComponent<PlayerController>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var engine = player.AddComponent<AudioSource>();
        car._body = Make("_body", player);
        car._body.AddComponent<SpriteRenderer>().sprite = Art("car body");
        // With Frame holding the car at y = 0, this check sits at y = -0.5, exactly on the road, a
        // distance of 0 for OverlapCircle.
        car._groundCheck = Make("_groundCheck", player, 0, -0.5f).transform;
        car._centerOfMass = Make("_centerOfMass", player, 0, -0.2f).transform;
        car.coinSound = Make("coinSound", player).AddComponent<AudioSource>();
        car._moveSpeed = 5;
        car._jumpHeight = 500;
        // The mask values are 256 and 512.
        car._watIsGround = 1 << Ground;
        car.watsIsObj = 1 << Objects;
        car.openChest = Art("open chest");
        var prefabs = Make("Prefabs");
        // Prefabs is inactive, so the effects and the level template under it are invisible to
        // Find, Hit and OverlapCircle.
        prefabs.SetActive(false);
        car._impactEffect = Make("_impactEffect", prefabs);
        car.Coin_Particle = Make("Coin_Particle", prefabs);
        Make("Road", null, 0, -0.5f).AddComponent<Collider2D>().gameObject.layer = Ground;

        var manager = car._gameManager = Make("GameManager").AddComponent<GameManager>();
        manager.Player = player;
        // Levels[0] is the hidden template. Level(null) places a live segment at the root so the
        // round has items, and its NextLevel trigger at x = 40 brings the next segment.
        manager.Levels = new[] { Level(prefabs) };
        Level(null);
        manager.BoostTime = 3;
        manager.BoostSpeed = 10;
        // HUD and PauseMenu get sound and music buttons; HUD and GameOver get a round money label.
        // Only HUD starts active.
        Window("HUD", true, true);
        manager.PauseMenu = Window("PauseMenu", true, false);
        manager.GameOverMenu = Window("GameOver", false, true);
        // Sounds[0] is the music, [1] the engine and [2] the coin sound.
        Sounds(engine, car.coinSound);
        FadePanel();
    }

    /// <summary>A level segment: one object of each tag, the next segment's trigger at its end.</summary>
    static GameObject Level(GameObject parent)
    {
        var level = Make("Level", parent);
        level.AddComponent<ScriptManager>();
        // Items sit 5 units apart from x = 5, with the trigger at 40.
        Item("Coin", level, 5).AddComponent<Animator>();
        Item("Chest_1", level, 10, Objects).AddComponent<SpriteRenderer>().sprite = Art("chest");
        Item("Chest_2", level, 15).AddComponent<Animator>();
        var crystal = Item("SuperCoin", level, 20);
        crystal.AddComponent<Animator>();
        crystal.AddComponent<SpriteRenderer>();
        var cristal = crystal.AddComponent<SuperCristal>();
        cristal.speed = -2;
        cristal.spriteCristal = new[] { Art("crystal of coins"), Art("crystal of life") };
        Item("Spike", level, 25);
        Item("Enemy", level, 30, Objects);
        Item("NextLevel", level, 40);
        return level;
    }

    static GameObject Item(string tag, GameObject level, float x, int layer = 0)
    {
        // Name and tag are equal, so Hit by tag and Find by name reach the same object.
        var item = Make(tag, level, x);
        item.tag = tag;
        item.layer = layer;
        item.AddComponent<Collider2D>();
        return item;
    }

    static GameObject Window(string name, bool settings, bool money)
    {
        var window = Make(name);
        window.AddComponent<Animator>();
        var texts = window.AddComponent<WindowManager>();
        texts.distanceTitle = Label("distanceTitle", window);
        texts.bestDistanceTitle = Label("bestDistanceTitle", window);
        if (money) texts.RoundMoneyTitle = Label("RoundMoneyTitle", window);
        texts.ActiveSettingSprite = Art("setting on");
        texts.DisableSettingSprite = Art("setting off");
        if (settings)
        {
            texts.Sound = Picture("Sound", window, "setting on");
            texts.Music = Picture("Music", window, "setting on");
        }
        window.SetActive(name == "HUD");
        return window;
    }

    /// <summary>Sounds[0] is the music, the rest are effects.</summary>
    static void Sounds(params AudioSource[] effects)
    {
        var sounds = Make("SoundManager").AddComponent<SoundManager>();
        // One slot more than the effects, for the music at index 0.
        sounds.Sounds = new AudioSource[effects.Length + 1];
        sounds.Sounds[0] = Make("Sounds0", sounds.gameObject).AddComponent<AudioSource>();
        effects.CopyTo(sounds.Sounds, 1);
    }

    static void FadePanel()
    {
        var panel = Make("BlackPanel");
        // GlobalData.BlackPanel finds the panel by this tag.
        panel.tag = "BlackPanel";
        panel.AddComponent<Animator>();
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        var text = Make(name, parent).AddComponent<Text>();
        // Set to "" so Show prints "" instead of a null text.
        text.text = "";
        return text;
    }

    static Image Picture(string name, GameObject parent, string art)
    {
        var image = Make(name, parent).AddComponent<Image>();
        image.sprite = Art(art);
        return image;
    }

    /// <summary>
    /// A sprite with only a name and no texture.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
}
