/*
 * Drives the main menu through the host. Each test starts from the fresh save and empty scene that
 * Play's constructor sets up, seeds PlayerPrefs or GlobalData, and calls Host.Start to build the
 * menu. It then clicks, drags and waits before reading back GlobalData, saved keys, and the text,
 * sprites and positions of named objects. Waits of 0.2 s cover effects the menu applies after 0.15
 * s, since the player loop only runs delayed removals, coroutines and scene loads in a later
 * Frame. The purchase expectations show the Cars array in groups of three, where a value of 2
 * marks a group's selected car.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Reads the local position of the ScrollRect's content. FindObjectOfType takes the first
    /// ScrollRect on an active object, so this throws if the menu has none.
    /// </summary>
    static Vector3 Carousel => UnityEngine.Object.FindObjectOfType<ScrollRect>().content.localPosition;
    /// <summary>
    /// Host.Find followed by GetComponent, so a name with no object throws rather than giving null.
    /// </summary>
    static string Text(string name) => Get<Text>(name).text;

    [Fact]
    public void Menu_loads_the_saved_game_and_shows_it()
    {
        // Seeds a save before the menu starts so that the menu reads it in. The asserts below
        // expect key Cristal2 to land at Achivments[13] and key "SaveCars: 4" at Cars[4].
        PlayerPrefs.SetString("Name", "Ann");
        PlayerPrefs.SetInt("Coin", 120);
        PlayerPrefs.SetFloat("BestDistance", 60.5f);
        PlayerPrefs.SetInt("EnemyCount", 7);
        PlayerPrefs.SetInt("Cristal2", 1);
        PlayerPrefs.SetInt("SaveCars: 4", 2);
        Host.Start();
        Assert.Equal("Ann", GlobalData.NamePlayer);
        // A saved name means no name entry is shown.
        Assert.Null(Host.Find("NameInput"));
        Assert.Equal(7, GlobalData.CountGames[0]);
        Assert.Equal(1, GlobalData.Achivments[13]);
        Assert.Equal(2, GlobalData.Cars[4]);
        // No StartHealth key was saved, so 3 is the starting value.
        Assert.Equal(3, GlobalData.StartHealth);
        Assert.Equal("120", Text("_coinText"));
        Assert.Equal("60.5m", Text("_distanceText"));
        Assert.Equal("3", Text("_startLife"));
        Assert.Null(Host.Find("VideoButton"));
    }

    [Fact]
    public void Name_entry_shows_on_a_first_run_and_saves_a_name_but_not_an_empty_one()
    {
        Host.Start();
        // An empty argument and a whitespace-only one are both rejected: the entry stays open and
        // nothing is saved until a real name comes.
        Host.Do("click MainManager SaveName");
        Host.Do("click MainManager SaveName  ");
        Assert.NotNull(Host.Find("NameInput"));
        Host.Do("click MainManager SaveName Bob");
        Assert.Equal("Bob", PlayerPrefs.GetString("Name"));
        Assert.Equal("Bob", GlobalData.NamePlayer);
        Assert.Null(Host.Find("NameInput"));
    }

    [Fact]
    public void Carousel_opens_on_the_saved_car_and_eases_to_the_centred_car_once_let_go()
    {
        GlobalData.SelectedCar = 2;
        Host.Start();
        // Half a second lets the carousel settle before it is read; car 2 sits at x -1078.
        Host.Wait(0.5f);
        Assert.Equal(-1078, Carousel.x);
        Assert.Equal(2, GlobalData.SelectedCar);
        // Dragging moves the content by exactly the drag distance: -1078 + 330 = -748.
        Host.Do("drag 330");
        Assert.Equal(-748, Carousel.x);
        // Once let go, the carousel eases to the nearest car, car 1 at -752, so cars are 326 apart
        // (1078 - 752). The 0.1 tolerance allows for easing that is not quite finished.
        Host.Wait(2);
        Assert.Equal(-752, Carousel.x, 0.1);
        Assert.Equal(1, GlobalData.SelectedCar);
    }

    [Fact]
    public void Locked_car_shows_its_overlay_and_goal_and_an_unlocked_one_its_name_and_sprite()
    {
        // Dist2 is saved as reached. The checks below expect car2's first child (its overlay) to
        // be hidden and car3's to be shown.
        PlayerPrefs.SetInt("Dist2", 1);
        GlobalData.SelectedCar = 1;
        Host.Start();
        Assert.Equal("Girls car", Text("_nameText"));
        Assert.Same(Get<Image>("car2").sprite, GlobalData.PlayerSprite);
        Assert.False(Host.Find("car2").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Host.Find("car3").transform.GetChild(0).gameObject.activeSelf);
        // Dragging -326 is one car spacing, so the selection moves from 1 to 2. That car shows its
        // unlock goal instead of a name, and PlayerSprite stays car2's sprite.
        Host.Do("drag -326");
        Host.Wait(0.5f);
        Assert.Equal(2, GlobalData.SelectedCar);
        Assert.Equal("Unlock 500m", Text("_nameText"));
        Assert.Same(Get<Image>("car2").sprite, GlobalData.PlayerSprite);
    }

    [Fact]
    public void Shop_opens_and_closes_after_0_15_s_and_play_loads_the_round()
    {
        Host.Start();
        Host.Do("click MainManager Buttons OpenShop");
        // Main is still there right after the click; the switch is expected to happen between 0.15
        // and 0.2 s.
        Assert.NotNull(Host.Find("Main"));
        Host.Wait(0.2f);
        Assert.Null(Host.Find("Main"));
        Assert.NotNull(Host.Find("Shop"));
        Host.Do("click MainManager Buttons CloseShop");
        Host.Wait(0.2f);
        Assert.Null(Host.Find("Shop"));
        Host.Do("click MainManager Buttons Play");
        Host.Wait(0.2f);
        // Host.scene changes only after the frame that runs the load, so the wait is needed.
        Assert.Equal("Game", Host.scene);
    }

    [Fact]
    public void Open_shop_flag_opens_the_shop_once_the_menu_starts()
    {
        // The flag is consumed: the shop opens and the flag goes back to false.
        GlobalData.OpenShop = true;
        Host.Start();
        Host.Wait(0.2f);
        Assert.NotNull(Host.Find("Shop"));
        Assert.False(GlobalData.OpenShop);
    }

    [Fact]
    public void Shop_tabs_and_car_groups_show_one_at_a_time()
    {
        Host.Start();
        Host.Do("click MainManager Buttons OpenShop");
        Host.Wait(0.2f);
        Host.Do("click ShopManager SelectWindowsShop 1");
        Host.Do("click ShopManager SelectGroupCars 2");
        // Assert.False takes the GameObject through Object's implicit bool, which is only a null
        // check, so this passes only when Find returns null.
        Assert.False(Host.Find("WindowShop0"));
        // Only the chosen tab's sprite is the "on" one; sprites are compared by name.
        Assert.Equal("tab 1 on", Get<Image>("MainButton1").sprite.name);
        Assert.Equal("tab 0 off", Get<Image>("MainButton0").sprite.name);
        Host.Do("click ShopManager SelectWindowsShop 0");
        Assert.NotNull(Host.Find("GroupCars2"));
        Assert.Null(Host.Find("GroupCars0"));
        Assert.Equal("group 2 on", Get<Image>("ButtonImageGroup2").sprite.name);
    }

    [Fact]
    public void Buying_a_car_takes_its_price_selects_and_saves_it_and_demotes_only_its_own_group()
    {
        Host.Start();
        // Set after Host.Start, once the menu has read the save.
        GlobalData._coin = 1000;
        // Car 4 costs 300, so 1000 becomes 700.
        Host.Do("click ShopManager OpenConfimBuyCar 4");
        Assert.Equal("Buy Car2_2 for 300 cristals ?", Text("Text"));
        Host.Do("click ShopManager BuyCars");
        Assert.Equal(700, GlobalData._coin);
        // A new game has 2 at indices 0, 3, 6 and 9. Buying car 4 sets it to 2, and only index 3,
        // the old selection of group 3 to 5, drops to 1. Index 9's group is untouched and gets no
        // saved key.
        Assert.Equal(new[] { 2, 0, 0, 1, 2, 0, 2, 0, 0, 2, 0, 0 }, GlobalData.Cars);
        Assert.Equal(2, PlayerPrefs.GetInt("SaveCars: 4"));
        Assert.Equal(1, PlayerPrefs.GetInt("SaveCars: 3"));
        Assert.False(PlayerPrefs.HasKey("SaveCars: 9"));
        Assert.Equal("Car2_2", Get<Image>("car2").sprite.name);
    }

    [Fact]
    public void Too_few_crystals_buy_no_car()
    {
        Host.Start();
        // This is one crystal short of the 300 price, so neither the car nor the balance changes.
        GlobalData._coin = 299;
        Host.Do("click ShopManager OpenConfimBuyCar 1");
        Host.Do("click ShopManager BuyCars");
        Assert.Equal(0, GlobalData.Cars[1]);
        Assert.Equal(299, GlobalData._coin);
    }

    [Fact]
    public void Selecting_a_bought_car_demotes_only_its_own_group()
    {
        Host.Start();
        // A value of 1 marks a car as owned but not selected. Opening that car selects it
        // directly, with no confirm window, and demotes index 0 from 2 to 1.
        GlobalData.Cars[1] = 1;
        Host.Do("click ShopManager OpenConfimBuyCar 1");
        Assert.Null(Host.Find("ConfimWindow"));
        Assert.Equal(new[] { 1, 2, 0, 2, 0, 0, 2, 0, 0, 2, 0, 0 }, GlobalData.Cars);
        Assert.Equal(2, PlayerPrefs.GetInt("SaveCars: 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("SaveCars: 0"));
        Assert.Equal("Car1_2", Get<Image>("car1").sprite.name);
    }

    [Fact]
    public void Bonuses_are_refused_when_owned_or_too_dear_and_start_life_can_be_bought_again()
    {
        Host.Start();
        // This is one short of bonus 1's price of 1500, so no confirm window opens.
        GlobalData._coin = 1499;
        Host.Do("click ShopManager OpenConfimBuyBonus 1");
        Assert.Null(Host.Find("ConfimWindow"));
        GlobalData._coin = 3000;
        Host.Do("click MainManager Buttons OpenShop");
        Host.Wait(0.2f);
        Host.Do("click ShopManager SelectWindowsShop 1");
        Host.Do("click ShopManager OpenConfimBuyBonus 1");
        Assert.Equal("Buy Doble Diamond for 1500 cristals ?", Text("Text"));
        Host.Do("click ShopManager BuyBonus");
        Assert.True(GlobalData.Bonus[1]);
        Assert.Equal("selected", Get<Image>("TitlePriceBonus1").sprite.name);
        // Hides the confirm window so the next check can see whether it opens again. For a bonus
        // already owned it does not, and the balance stays at 3000 - 1500.
        Host.Do("click ConfimWindow SetActive false");
        Host.Do("click ShopManager OpenConfimBuyBonus 1");
        Assert.Null(Host.Find("ConfimWindow"));
        Assert.Equal(1500, GlobalData._coin);

        // Bonus 0, the start life, can be bought repeatedly. Two buys take 1000 and add one life
        // each, raising 3 to 5, and the new value is saved.
        for (int i = 0; i < 2; i++)
        {
            Host.Do("click ShopManager OpenConfimBuyBonus 0");
            Host.Do("click ShopManager BuyBonus");
        }
        Assert.Equal(5, GlobalData.StartHealth);
        Assert.Equal(5, PlayerPrefs.GetInt("StartHealth"));
        Assert.Equal(500, GlobalData._coin);
    }

    [Fact]
    public void Promo_shows_the_banner_once_a_day_loads_the_icons_and_opens_urls()
    {
        Host.Start();
        Assert.NotNull(Host.Find("_banner"));
        // The banner saves today's day of the month, which is why the second Host.Start below
        // skips it.
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("day"));
        // The icons are read by coroutines that wait on WWW, and the player loop resumes those
        // only once the read is done.
        Host.Wait(0.2f);
        Assert.Equal(100, Get<Image>("sprite0").sprite.rect.width);
        Assert.Equal(500, Get<Image>("sprite4").sprite.rect.height);
        // The banner's bytes must match banner.png in the test output folder.
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "banner.png")), Get<Image>("sprite4").sprite.texture.bytes);

        // OpenUrl is checked through standard output, so Console.Out is captured for the click and
        // then pointed back at the real stream.
        var output = new StringWriter();
        Console.SetOut(output);
        Host.Do("click MyADS OpenUrl https://example.org/game");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("https://example.org/game", output.ToString());

        // The save is kept between these two starts and the day is the same, so no banner appears.
        Host.Start();
        Assert.Null(Host.Find("_banner"));
    }
}
