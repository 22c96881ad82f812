/*
 * Drives a promotional panel. At start it downloads each URL in wwwIcon one after another and
 * turns each image into a sprite for the matching Image slot. The banner object is shown whenever
 * today's day of the month differs from the one saved under "day", and the new day is then saved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class MyADS : MonoBehaviour
{
    public GameObject _banner;

    public string[] wwwIcon;
    public Image[] sprite;

    private int _currentDay;

    void Start()
    {
        StartCoroutine(LoadImageUrl());
        if (PlayerPrefs.HasKey("day"))
            _currentDay = PlayerPrefs.GetInt("day");
        ShowDayBanner();
    }

    IEnumerator LoadImageUrl()
    {
        for (int i = 0; i < wwwIcon.Length; i++)
        {
            WWW www = new WWW(wwwIcon[i]);

            yield return www;

            // Index 4 is cut at 1024x500 and every other index at 100x100. sprite needs at least
            // as many entries as wwwIcon.
            if (i != 4)
            {
                Sprite s = Sprite.Create(www.texture, new Rect(0, 0, 100, 100), new Vector2(0.1f, 0.1f));

                sprite[i].sprite = s;
            }
            else
            {
                Sprite s = Sprite.Create(www.texture, new Rect(0, 0, 1024, 500), new Vector2(0.1f, 0.1f));

                sprite[i].sprite = s;
            }

            www.Dispose();
        }
    }

    void ShowDayBanner()
    {
        // Only the day of the month is compared, so a visit on the same date in a later month does
        // not show the banner.
        if (DateTime.Now.Day != _currentDay)
        {
            _banner.SetActive(true);
            _currentDay = DateTime.Now.Day;
            PlayerPrefs.SetInt("day", _currentDay);
        }
    }

    public void OpenUrl(string _url)
    {
        Application.OpenURL(_url);
    }
}
