/*
 * Plays the Game scene. The constructor sets three lives and loads the round after Play has reset
 * the save. Each test then moves the car, fakes touches, or reports hits by name through Host.Do,
 * and checks the car's Rigidbody2D, GameManager's fields, GlobalData and PlayerPrefs. "hit
 * NextLevel" adds a fresh level segment, which gives a test a second coin, chest or enemy to hit.
 * Timed rules, such as the 5 s grace after damage and the roughly 3 s boost, are crossed with
 * Host.Wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    public RoundTests()
    {
        GlobalData.StartHealth = 3;
        Host.Start("Game");
    }

    [Fact]
    public void Car_drives_and_jumps_on_a_new_touch_on_the_ground_and_only_with_a_second_finger_while_boosting()
    {
        // After 1 s at speed 5, the car should be near x 5.
        Host.Wait(1);
        Assert.Equal(5, Car.velocity.x);
        Assert.InRange(Car.transform.position.x, 4, 6);
        // A new touch on the ground jumps at about 10 upwards.
        Host.Do("touch");
        Assert.InRange(Car.velocity.y, 9, 11);
        Host.Wait(0.3f);
        float rising = Car.velocity.y;
        // In the air a touch does nothing, so gravity has only lowered the rising speed.
        Host.Do("touch");
        Assert.True(Car.velocity.y < rising);

        Host.Wait(3);
        // While boosting, a single touch does not jump and the speed is 10.
        Host.Do("click GameManager Boost true");
        Host.Do("touch");
        Assert.Equal(0, Car.velocity.y);
        Assert.Equal(10, Car.velocity.x);
        // During a boost, a held finger plus a new one is what jumps. The touches are set directly
        // on Input, and one Frame reads them.
        Input.touches.Add(new Touch { phase = TouchPhase.Stationary });
        Input.touches.Add(new Touch { phase = TouchPhase.Began });
        Host.Frame();
        Assert.InRange(Car.velocity.y, 9, 11);
    }

    [Fact]
    public void Coins_and_the_small_chest_pay_the_round_and_bonus_1_doubles_them()
    {
        Host.Do("hit Coin");
        Host.Do("hit Chest_2");
        // A coin and the small chest together pay 6.
        Assert.Equal(6, Round.roundMoney);
        Assert.Equal(1, PlayerPrefs.GetInt("ChestCount"));
        GlobalData.Bonus[1] = true;
        // With bonus 1, the next segment's coin and chest pay 12 instead of 6, giving 18, and the
        // chest count reaches 2.
        Host.Do("hit NextLevel");
        Host.Do("hit Coin");
        Host.Do("hit Chest_2");
        Assert.Equal(18, Round.roundMoney);
        Assert.Equal("18", Get<UnityEngine.UI.Text>("RoundMoneyTitle").text);
        Assert.Equal(2, GlobalData.CountGames[1]);
    }

    [Fact]
    public void Chest_opens_from_above_or_while_boosting_and_is_smashed_from_the_side()
    {
        // Hit from the side, the chest is removed without counting as opened.
        Host.Do("hit Chest_1");
        Assert.Null(Host.Find("Chest_1"));
        Assert.Equal(0, GlobalData.CountGames[1]);

        Host.Do("hit NextLevel");
        var chest = Host.Find("Chest_1");
        Host.Do("hit Chest_1 top");
        Assert.Equal("open chest", chest.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("ChestCount"));
        // == binds tighter than ^, so this holds when exactly one reward came: 10 money or a
        // fourth life.
        Assert.True(Round.roundMoney == 10 ^ Round._health == 4);

        Host.Do("hit NextLevel");
        // While boosting, even a side hit counts as opening the chest.
        Host.Do("click GameManager Boost true");
        Host.Do("hit Chest_1");
        Assert.Equal(2, GlobalData.CountGames[1]);
    }

    [Fact]
    public void Crystal_is_counted_and_pays_coins_or_a_life_by_its_random_int()
    {
        // Read before the hit: a RandomInt of 0 pays 50 money, and anything else pays a life.
        int kind = Get<SuperCristal>("SuperCoin").RandomInt;
        Host.Do("hit SuperCoin");
        Assert.Equal(1, PlayerPrefs.GetInt("CristalCount"));
        Assert.Equal(kind == 0 ? 50 : 0, Round.roundMoney);
        Assert.Equal(kind == 0 ? 3 : 4, Round._health);
    }

    [Fact]
    public void Hazards_take_a_life_then_spare_the_car_for_5_s_and_the_last_life_ends_the_round()
    {
        // Landing on an enemy removes it, costs no life, and counts it.
        Host.Do("hit Enemy top");
        Assert.Equal(3, Round._health);
        Assert.Equal(1, PlayerPrefs.GetInt("EnemyCount"));
        Assert.Null(Host.Find("Enemy"));

        Host.Do("hit Spike");
        Assert.Equal(2, Round._health);
        Host.Do("hit NextLevel");
        // Within 5 s of the spike, the enemy costs nothing.
        Host.Do("hit Enemy");
        Assert.Equal(2, Round._health);
        Host.Wait(5);
        Host.Do("hit Enemy");
        Assert.Equal(1, Round._health);
        // Assert.False and Assert.True on Find rely on Object's implicit bool, which is only a
        // null check.
        Assert.False(Host.Find("GameOver"));

        // Waiting 5 s ends the grace period again, so the spike takes the last life, shows
        // GameOver and stops simulating the car.
        Host.Wait(5);
        Host.Do("hit Spike");
        Assert.Equal(0, Round._health);
        Assert.True(Host.Find("GameOver"));
        Assert.False(Car.simulated);
    }

    [Fact]
    public void A_count_that_reaches_a_tier_unlocks_its_achievement_once()
    {
        // 4 plus this chest reaches 5, a tier, so achievement 4 unlocks and key chest1 is saved.
        GlobalData.CountGames[1] = 4;
        Host.Do("hit Chest_2");
        Assert.Equal(1, GlobalData.Achivments[4]);
        Assert.Equal(1, PlayerPrefs.GetInt("chest1"));
        // With the saved keys cleared, the sixth chest shows that the tier does not unlock again.
        PlayerPrefs.DeleteAll();
        Host.Do("hit NextLevel");
        Host.Do("hit Chest_2");
        Assert.False(PlayerPrefs.HasKey("chest1"));
    }

    [Fact]
    public void Distance_sets_the_best_and_its_achievements_and_a_fall_ends_the_round()
    {
        // Placing the car at x 160 and running one frame sets the distance and the best. The first
        // two distance achievements unlock and Dist2 is saved.
        Car.transform.position = new Vector3(160, 0);
        Host.Frame();
        Assert.InRange(Round._distance, 160, 161);
        Assert.Equal(new[] { 1, 1, 0, 0 }, GlobalData.Achivments.Take(4));
        Assert.Equal(1, PlayerPrefs.GetInt("Dist2"));
        Assert.Equal("Best: " + GlobalData._bestDistance.ToString("0.0") + " m", Get<UnityEngine.UI.Text>("bestDistanceTitle").text);

        // Going back to x 10 lowers the current distance but not the best.
        Car.transform.position = new Vector3(10, 0);
        Host.Frame();
        Assert.Equal(Round._distance.ToString("0.0") + " m", Get<UnityEngine.UI.Text>("distanceTitle").text);
        Assert.True(GlobalData._bestDistance > 160);

        // A fall ends the round within 3 s.
        Host.Do("fall");
        Host.Wait(3);
        Assert.True(Host.Find("GameOver"));
        Assert.False(Car.simulated);
    }

    [Fact]
    public void Next_level_places_a_segment_at_the_trigger_without_its_enemy_under_bonus_2()
    {
        // The new segment is placed at x 40, the first segment's NextLevel collider is disabled,
        // and the new Enemy is active.
        Host.Do("hit NextLevel");
        var levels = PlayerLoop.roots.Where(o => o.name == "Level").ToArray();
        Assert.Equal(2, levels.Length);
        Assert.Equal(40, levels[1].transform.position.x);
        Assert.False(levels[0].transform.Find("NextLevel").GetComponent<Collider2D>().enabled);
        Assert.True(levels[1].transform.Find("Enemy").gameObject.activeSelf);

        // With bonus 2, the next segment's Enemy is inactive.
        GlobalData.Bonus[2] = true;
        Host.Do("hit NextLevel");
        Assert.False(PlayerLoop.roots.Last(o => o.name == "Level").transform.Find("Enemy").gameObject.activeSelf);
    }

    [Fact]
    public void Boost_runs_out_without_bonus_3_and_lasts_with_it()
    {
        Host.Do("click GameManager Boost true");
        Assert.True(Round._boost);
        // Without bonus 3, the boost has ended by 3.1 s and the speed is back to 5.
        Host.Wait(3.1f);
        Assert.False(Round._boost);
        Assert.Equal(5, Car.velocity.x);
        // With bonus 3 set, the boost is on again 5 s later.
        GlobalData.Bonus[3] = true;
        Host.Wait(5);
        Assert.True(Round._boost);
    }

    [Fact]
    public void Pause_stops_the_car_and_close_window_resumes_it()
    {
        // Pause stops simulating the car; CloseWindow resumes it at once, and the window is gone
        // within 0.3 s.
        Host.Do("click GameManager Pause");
        Assert.False(Car.simulated);
        Host.Do("click PauseMenu Buttons CloseWindow");
        Assert.True(Car.simulated);
        Host.Wait(0.3f);
        Assert.False(Host.Find("PauseMenu"));
    }

    [Theory]
    [InlineData("Home", "MainMenu")]
    [InlineData("Restart", "Game")]
    [InlineData("OpenShop", "MainMenu")]
    public void Leaving_the_round_banks_its_money_clears_bonuses_and_loads_after_0_15_s(string button, string scene)
    {
        // 10 saved plus 7 from the round gives 17, which is banked as soon as the button is
        // pressed, while the scene changes only after 0.15 s.
        GlobalData._coin = 10;
        GlobalData.Bonus[1] = true;
        Round.roundMoney = 7;
        Host.Do("click GameManager SetGameOver");
        Host.Do("click GameOver Buttons " + button);
        Assert.Equal(17, PlayerPrefs.GetInt("Coin"));
        Assert.True(PlayerPrefs.HasKey("BestDistance"));
        Assert.False(GlobalData.Bonus[1]);
        Assert.Equal("Game", Host.scene);
        Host.Wait(0.2f);
        Assert.Equal(scene, Host.scene);
        Host.Wait(0.2f);
        // Assert.Equal compares bools here, with the GameObject turned into one by its implicit
        // null check, so only OpenShop leaves the shop shown.
        Assert.Equal(button == "OpenShop", Host.Find("Shop"));
    }

    [Theory]
    [InlineData(1, 3)]
    [InlineData(5, 5)]
    public void Ok_keeps_the_lives_for_the_next_round_at_least_3(int health, int kept)
    {
        // Lives are kept with a floor of 3: 1 becomes 3, and 5 stays 5.
        Round._health = health;
        Host.Do("click GameManager SetGameOver");
        Host.Do("click GameOver Buttons Ok");
        Assert.Equal(kept, PlayerPrefs.GetInt("StartHealth"));
        Host.Wait(0.2f);
        Assert.Equal("MainMenu", Host.scene);
    }

    [Fact]
    public void Settings_toggle_sound_and_music_and_the_icons_and_sources_follow()
    {
        Host.Do("click HUD Setting Sound");
        // One frame lets the icons and sources follow the settings. Sound turns off effect sources
        // such as coinSound but not Sounds0, which follows Music.
        Host.Frame();
        Assert.Equal("setting off", Get<UnityEngine.UI.Image>("Sound").sprite.name);
        Assert.False(Get<AudioSource>("coinSound").enabled);
        Assert.True(Get<AudioSource>("Sounds0").enabled);
        Host.Do("click HUD Setting Music");
        Host.Frame();
        Assert.False(Get<AudioSource>("Sounds0").enabled);
        Assert.Equal("setting off", Get<UnityEngine.UI.Image>("Music").sprite.name);
    }

    [Fact]
    public void Crystal_starts_moving_once_the_car_is_within_12_units()
    {
        var crystal = Host.Find("SuperCoin").transform;
        // The crystal starts at x 20. The car at x 9 is 11 away, inside 12, so within half a
        // second the crystal's x drops below 20.
        Assert.Equal(20, crystal.position.x);
        Car.transform.position = new Vector3(9, 0);
        Host.Wait(0.5f);
        Assert.True(crystal.position.x < 20);
    }
}
