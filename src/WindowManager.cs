/*
 * Drives an in-game window: each frame it writes the distance, best distance and round money from
 * GameManager, and on objects not named GameOver also sets the sound and music icons from
 * GlobalData. Its buttons toggle the audio flags, close the window, or end the round by banking
 * round money into saved coins, clearing bonus flags and loading a scene after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour
{
    GameManager _gameManager;

    public Text distanceTitle;
    public Text bestDistanceTitle;
    public Text RoundMoneyTitle;

    public Sprite ActiveSettingSprite;
    public Sprite DisableSettingSprite;
    public Image Sound;
    public Image Music;

    void Start()
    {
        // TextUpdate reads this every frame, so the scene needs a GameManager.
        _gameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        TextUpdate();
        // The object named GameOver skips the settings icons.
        if (name == "GameOver") return;
        ManagerSetting();
    }

    void ManagerSetting()
    {
        if (GlobalData.Sound) Sound.sprite = ActiveSettingSprite;
        else Sound.sprite = DisableSettingSprite;

        if (GlobalData.Music) Music.sprite = ActiveSettingSprite;
        else Music.sprite = DisableSettingSprite;
    }

    /// <summary>
    /// Flips the named flag; the icon follows on the next Update, and any other name changes
    /// nothing.
    /// </summary>
    public void Setting(string _name)
    {
        if (_name == "Sound")
        {
            if (GlobalData.Sound) GlobalData.Sound = false;
            else GlobalData.Sound = true;
        }
        else if (_name == "Music")
        {
            if (GlobalData.Music) GlobalData.Music = false;
            else GlobalData.Music = true;
        }
    }

    void TextUpdate()
    {
        // One decimal place: 12.34 becomes "12.3 m".
        distanceTitle.text = _gameManager._distance.ToString("0.0") + " m";
        bestDistanceTitle.text = "Best: " + GlobalData._bestDistance.ToString("0.0") + " m";
        // The money label is optional.
        if (RoundMoneyTitle != null)
        {
            RoundMoneyTitle.text = _gameManager.roundMoney.ToString();
        }
    }

    public void Buttons(string _name)
    {
        switch (_name)
        {
            case "CloseWindow":
                // The object is deactivated 0.2 s later through a coroutine from GlobalData, and
                // the player's Rigidbody2D is simulated again.
                GetComponent<Animator>().Play("window_close");
                StartCoroutine(GlobalData.SetActive(gameObject, 0.2f, false));
                _gameManager.Player.GetComponent<Rigidbody2D>().simulated = true;
                break;

            case "Home":
                // Ending a round saves the best distance, adds round money to the saved coin total
                // and clears every bonus flag, so one-time bonuses last a single run.
                PlayerPrefs.SetFloat("BestDistance", GlobalData._bestDistance);
                GlobalData.BlackPanel(false);

                GlobalData._coin += _gameManager.roundMoney;
                GlobalData.SaveData(GlobalData._coin, "Coin");

                for(int i = 0; i < GlobalData.Bonus.Length; i++)
                {
                    GlobalData.Bonus[i] = false;
                }

                StartCoroutine(GlobalData.LoadScenes("MainMenu", 0.15f));
                break;

            case "OpenShop":
                // Same as Home, with GlobalData.OpenShop set first for the next scene.
                GlobalData.OpenShop = true;
                Buttons("Home");
                break;

            case "Restart":
                PlayerPrefs.SetFloat("BestDistance", GlobalData._bestDistance);
                GlobalData.BlackPanel(false);

                GlobalData._coin += _gameManager.roundMoney;
                GlobalData.SaveData(GlobalData._coin, "Coin");

                for (int i = 0; i < GlobalData.Bonus.Length; i++)
                {
                    GlobalData.Bonus[i] = false;
                }

                StartCoroutine(GlobalData.LoadScenes("Game", 0.15f));
                break;

            case "Ok":
                // Like Home, but also stores the start health.
                PlayerPrefs.SetFloat("BestDistance", GlobalData._bestDistance);
                GlobalData._coin += _gameManager.roundMoney;
                GlobalData.SaveData(GlobalData._coin, "Coin");
                GlobalData.BlackPanel(false);
                for (int i = 0; i < GlobalData.Bonus.Length; i++)
                {
                    GlobalData.Bonus[i] = false;
                }

                // Проверяем, что восстановили количество здоровья в Public Static Int    
                if(_gameManager._health < 3)
                {
                    // Floor of 3: a round ending at health 1 stores 3, one ending at 5 stores 5.
                    GlobalData.StartHealth = 3;
                }
                else
                {
                    GlobalData.StartHealth = _gameManager._health;
                }             
                // Вытаскиваем сохраняем в PlayerPrefs
                PlayerPrefs.SetInt("StartHealth", GlobalData.StartHealth);

                StartCoroutine(GlobalData.LoadScenes("MainMenu", 0.15f));
                break;
        }
    }
}
