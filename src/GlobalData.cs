using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's state shared by all scenes: progress, selections, settings and the round's bonuses.
/// </summary>
public static class GlobalData
{
    public static int _coin;
    public static float _bestDistance;
    public static int SelectedCar;
    public static int StartHealth;
    public static string NamePlayer;
    public static bool OpenShop;
    public static bool Music = true;
    public static bool Sound = true;

    // 0 enemies, 1 chests, 2 crystals
    public static int[] CountGames = new int[3];
    // 0-3 distance, 4-7 chests, 8-11 enemies, 12-15 crystals; 1 is unlocked
    public static int[] Achivments = new int[16];
    // 0 locked, 1 bought, 2 selected; the free car of each group of three starts selected
    public static int[] Cars = new int[] { 2, 0, 0, 2, 0, 0, 2, 0, 0, 2, 0, 0 };
    public static bool[] Bonus = new bool[4];
    public static Sprite[] currentPlayer = new Sprite[4];
    public static Sprite PlayerSprite;

    public static void SaveData(int value, string key)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static IEnumerator SetActive(GameObject obj, float delay, bool active)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(active);
    }

    public static IEnumerator LoadScenes(string scene, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The scene's full-screen fade panel: false fades it in over the screen, true fades it away.
    /// </summary>
    public static void BlackPanel(bool clear)
    {
        GameObject.FindWithTag("BlackPanel").GetComponent<Animator>().Play(clear ? "fade_out" : "fade_in");
    }
}
