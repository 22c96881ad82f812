/*
 * Runs the main menu. On Awake it restores saved progress from PlayerPrefs into GlobalData and
 * snaps the car carousel to the stored selection. After that, each frame it bends the carousel and
 * takes the car nearest the center marker as the selection. It then eases the scroll content to
 * that car's slot and refreshes the coin, distance, health and car-name texts. GlobalData is the
 * shared state the game scene later reads, notably SelectedCar and PlayerSprite. Panel and scene
 * switches go through Buttons, which starts a short transition coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Main menu panel; the carousel only bends while it is active. Shop is swapped in for it by
    /// the transition coroutine.
    /// </summary>
    public GameObject Main;
    public GameObject Shop;
    /// <summary>
    /// Carousel cars, scanned in array order by CurrentCar and ScrollCars. LockCar expects at least
    /// four entries, each with an Image and with a first child at indexes 1 to 3.
    /// </summary>
    [HideInInspector]
    public GameObject[] MainCars;
    /// <summary>
    /// Marker whose world position defines the carousel center for distance, height and tilt.
    /// </summary>
    [HideInInspector]
    public Transform _center;
    /// <summary>
    /// Both entries receive the same coin count; _distanceText[0] and _nameText[0] are the only
    /// entries used.
    /// </summary>
    public Text[] _coinText;
    public Text[] _distanceText;
    public Text[] _nameText;
    [HideInInspector]
    public Text _startLife;
    [HideInInspector]
    public float posX;
    /// <summary>
    /// Holds the ScrollRect whose content x is moved to a fixed slot per car.
    /// </summary>
    [HideInInspector]
    public GameObject Scrolls;
    public GameObject VideoButton;
    public GameObject NameInput;

    void Awake()
    {
        // LoadData runs before the first Update, so LockCar and the texts already see saved
        // values.
        LoadData();
        // Start mode places the content instantly from GlobalData.SelectedCar, a static that keeps
        // its value when the scene is reloaded.
        SelectScroll(null, true);
    }

    void Start()
    {
        if (GlobalData.OpenShop)
        {
            // The flag is cleared after use so that later visits to the menu open on the main
            // panel.
            Buttons("OpenShop");
            GlobalData.OpenShop = false;
        }
    }

    void Update()
    {
        Debug.Log(GlobalData.SelectedCar);
        // FindObjectOfType runs each frame and needs an AdColony_Runner in the scene; the button
        // is visible only while a video is reported available for its zone.
        VideoButton.SetActive(AdColony.IsVideoAvailable(FindObjectOfType<AdColony_Runner>().ZoneId));
        // ScrollCars moves the cars before CurrentCar measures them. LockCar runs after
        // SelectScroll, so the name and sprite match this frame's selection.
        ScrollCars();
        TextTitle();
        SelectScroll(CurrentCar(), false);
        _startLife.text = GlobalData.StartHealth.ToString();
        LockCar();
    }

    /// <summary>
    /// With start true, the content jumps to the slot for GlobalData.SelectedCar without changing
    /// it. Otherwise the content eases toward the centered car's slot, and SelectedCar becomes that
    /// car's index. Content y is kept in both cases.
    /// </summary>
    void SelectScroll(GameObject _currentCar, bool start)
    {
        if (!start)
        {
            // While the first mouse button is held, nothing is eased, so the snap does not pull
            // against a drag.
            if (Input.GetMouseButton(0))
                return;

            // Null when no car is within 5 units of _center; the selection then stays unchanged.
            if (_currentCar == null)
                return;

            // The case is chosen by GameObject name, so a car named other than car1 to car4
            // changes nothing.
            switch (_currentCar.name)
            {
                case "car1":
                    // Lerp with t = 5·deltaTime covers that fraction of the remaining gap each
                    // frame. At 60 fps t is about 0.083, so content at x = -500 heading for -406
                    // moves to about -492.2.
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = Vector2.Lerp(new Vector2(Scrolls.GetComponent<ScrollRect>().content.localPosition.x, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), new Vector2(-406, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), 5 * Time.deltaTime);
                    GlobalData.SelectedCar = 0;
                    break;
                case "car2":
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = Vector2.Lerp(new Vector2(Scrolls.GetComponent<ScrollRect>().content.localPosition.x, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), new Vector2(-752, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), 5 * Time.deltaTime);
                    GlobalData.SelectedCar = 1;
                    break;
                case "car3":
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = Vector2.Lerp(new Vector2(Scrolls.GetComponent<ScrollRect>().content.localPosition.x, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), new Vector2(-1078, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), 5 * Time.deltaTime);
                    GlobalData.SelectedCar = 2;
                    break;
                case "car4":
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = Vector2.Lerp(new Vector2(Scrolls.GetComponent<ScrollRect>().content.localPosition.x, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), new Vector2(-1436, Scrolls.GetComponent<ScrollRect>().content.localPosition.y), 5 * Time.deltaTime);
                    GlobalData.SelectedCar = 3;
                    break;
            }
        }
        else
        {
            // Same slots as the eased branch: index 0 (car1) is at -406.
            switch (GlobalData.SelectedCar)
            {
                case 0:
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = new Vector2(-406, Scrolls.GetComponent<ScrollRect>().content.localPosition.y);
                    break;

                case 1:
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = new Vector2(-752, Scrolls.GetComponent<ScrollRect>().content.localPosition.y);
                    break;

                case 2:
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = new Vector2(-1078, Scrolls.GetComponent<ScrollRect>().content.localPosition.y);
                    break;

                case 3:
                    Scrolls.GetComponent<ScrollRect>().content.localPosition = new Vector2(-1436, Scrolls.GetComponent<ScrollRect>().content.localPosition.y);
                    break;
            }
        }
    }

    /// <summary>
    /// Copies the coin count and the best distance into labels. The distance uses one decimal, for
    /// example 152.37 becomes "152.4m".
    /// </summary>
    void TextTitle()
    {
        _coinText[0].text = GlobalData._coin.ToString();
        _coinText[1].text = GlobalData._coin.ToString();
        _distanceText[0].text = GlobalData._bestDistance.ToString("0.0") + "m";
    }

    /// <summary>
    /// Returns the first car in MainCars whose x/y distance to _center is under 5 units, or null if
    /// none is.
    /// </summary>
    GameObject CurrentCar()
    {
        for (int i = 0; i < MainCars.Length; i++)
        {
            float distance = Vector2.Distance(_center.position, MainCars[i].transform.position);

            if (distance < 5)
                return MainCars[i];
        }
        return null;
    }

    /// <summary>
    /// Bends the carousel into an arc. Each car sits lower by a quarter of its distance from center
    /// and tilts by twice that distance in degrees. For example, a car 4 units away is placed at
    /// center y + 1.2 − 1 with an 8° tilt.
    /// </summary>
    void ScrollCars()
    {
        // Skipped while the shop is shown, so the cars keep their last pose.
        if (!Main.activeSelf)
            return;

        for (int i = 0; i < MainCars.Length; i++)
        {
            float distance = Vector2.Distance(_center.position, MainCars[i].transform.position);
            float pose = distance * 0.25f;
            float rot = distance * 2;
            MainCars[i].transform.position = new Vector2(MainCars[i].transform.position.x, (_center.position.y - pose) + 1.2f);
            // Cars right of center snap to a clockwise tilt; cars on the left ease toward the
            // counterclockwise tilt.
            if (MainCars[i].transform.position.x > _center.position.x)
            {
                MainCars[i].transform.rotation = Quaternion.Euler(0, 0, -rot);
            }
            else
            {
                MainCars[i].transform.rotation = Quaternion.Lerp(MainCars[i].transform.rotation, Quaternion.Euler(0, 0, rot), 10 * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Each GlobalData value keeps its current value when its key is absent, except StartHealth,
    /// which falls back to 3. A missing Name key shows the name input instead.
    /// </summary>
    void LoadData()
    {
        if (PlayerPrefs.HasKey("Name"))
        {
            GlobalData.NamePlayer = PlayerPrefs.GetString("Name");
            NameInput.SetActive(false);
        }
        else NameInput.SetActive(true);

        // Lifetime counters: CountGames[0] is the enemy count, [1] the chest count and [2] the
        // crystal count, the same slots PlayerController increments and saves.
        if (PlayerPrefs.HasKey("ChestCount"))
        {
            GlobalData.CountGames[1] = PlayerPrefs.GetInt("ChestCount");
        }
        if (PlayerPrefs.HasKey("EnemyCount"))
        {
            GlobalData.CountGames[0] = PlayerPrefs.GetInt("EnemyCount");
        }
        if (PlayerPrefs.HasKey("CristalCount"))
        {
            GlobalData.CountGames[2] = PlayerPrefs.GetInt("CristalCount");
        }
        // Achivments 0–15 are filled in blocks of four: Dist1–4, chest1–4, Enemy1–4, then
        // Cristal1–4.
        if (PlayerPrefs.HasKey("Dist1"))
        {
            GlobalData.Achivments[0] = PlayerPrefs.GetInt("Dist1");
        }
        if (PlayerPrefs.HasKey("Dist2"))
        {
            GlobalData.Achivments[1] = PlayerPrefs.GetInt("Dist2");
        }
        if (PlayerPrefs.HasKey("Dist3"))
        {
            GlobalData.Achivments[2] = PlayerPrefs.GetInt("Dist3");
        }
        if (PlayerPrefs.HasKey("Dist4"))
        {
            GlobalData.Achivments[3] = PlayerPrefs.GetInt("Dist4");
        }

        if (PlayerPrefs.HasKey("chest1"))
        {
            GlobalData.Achivments[4] = PlayerPrefs.GetInt("chest1");
        }
        if (PlayerPrefs.HasKey("chest2"))
        {
            GlobalData.Achivments[5] = PlayerPrefs.GetInt("chest2");
        }
        if (PlayerPrefs.HasKey("chest3"))
        {
            GlobalData.Achivments[6] = PlayerPrefs.GetInt("chest3");
        }
        if (PlayerPrefs.HasKey("chest4"))
        {
            GlobalData.Achivments[7] = PlayerPrefs.GetInt("chest4");
        }

        if (PlayerPrefs.HasKey("Enemy1"))
        {
            GlobalData.Achivments[8] = PlayerPrefs.GetInt("Enemy1");
        }
        if (PlayerPrefs.HasKey("Enemy2"))
        {
            GlobalData.Achivments[9] = PlayerPrefs.GetInt("Enemy2");
        }
        if (PlayerPrefs.HasKey("Enemy3"))
        {
            GlobalData.Achivments[10] = PlayerPrefs.GetInt("Enemy3");
        }
        if (PlayerPrefs.HasKey("Enemy4"))
        {
            GlobalData.Achivments[11] = PlayerPrefs.GetInt("Enemy4");
        }
        if (PlayerPrefs.HasKey("Cristal1"))
        {
            GlobalData.Achivments[12] = PlayerPrefs.GetInt("Cristal1");
        }
        if (PlayerPrefs.HasKey("Cristal2"))
        {
            GlobalData.Achivments[13] = PlayerPrefs.GetInt("Cristal2");
        }
        if (PlayerPrefs.HasKey("Cristal3"))
        {
            GlobalData.Achivments[14] = PlayerPrefs.GetInt("Cristal3");
        }
        if (PlayerPrefs.HasKey("Cristal4"))
        {
            GlobalData.Achivments[15] = PlayerPrefs.GetInt("Cristal4");
        }

        if (PlayerPrefs.HasKey("Coin"))
            GlobalData._coin = PlayerPrefs.GetInt("Coin");
        if (PlayerPrefs.HasKey("BestDistance"))
            GlobalData._bestDistance = PlayerPrefs.GetFloat("BestDistance");
        if (PlayerPrefs.HasKey("StartHealth"))
            GlobalData.StartHealth = PlayerPrefs.GetInt("StartHealth");
        else
            GlobalData.StartHealth = 3;

        // Keys are "SaveCars: " plus the index, for example "SaveCars: 2", and the loop length
        // follows GlobalData.Cars.
        for (int i = 0; i < GlobalData.Cars.Length; i++)
        {
            if (PlayerPrefs.HasKey("SaveCars: " + i))
            {
                GlobalData.Cars[i] = PlayerPrefs.GetInt("SaveCars: " + i);
            }
        }
    }

    /// <summary>
    /// Cars 1–3 each have a lock check on Achivments[1]–[3]. A flag of 0 turns the car's first
    /// child on, and the selected car then shows an unlock hint. Any other value turns the child
    /// off, shows the car's name and sets PlayerSprite.
    /// </summary>
    void LockCar()
    {
        // Car 0 has no check, so it always names itself and sets the sprite when selected.
        if (GlobalData.SelectedCar == 0)
        {
            _nameText[0].text = ("Wooden Car");
            GlobalData.PlayerSprite = MainCars[GlobalData.SelectedCar].GetComponent<Image>().sprite;
        }
        if (GlobalData.Achivments[1] == 0)
        {
            MainCars[1].transform.GetChild(0).gameObject.SetActive(true);
            if (GlobalData.SelectedCar == 1)
            {
                // PlayerSprite is not changed here, so picking a locked car keeps the last sprite
                // that was set.
                _nameText[0].text = ("Unlock 150m");
            }
        }
        else
        {
            MainCars[1].transform.GetChild(0).gameObject.SetActive(false);
            if (GlobalData.SelectedCar == 1)
            {
                _nameText[0].text = ("Girls car");
                GlobalData.PlayerSprite = MainCars[GlobalData.SelectedCar].GetComponent<Image>().sprite;
            }
        }
        if (GlobalData.Achivments[2] == 0)
        {
            MainCars[2].transform.GetChild(0).gameObject.SetActive(true);
            if (GlobalData.SelectedCar == 2)
            {
                _nameText[0].text = ("Unlock 500m");
            }
        }
        else
        {
            MainCars[2].transform.GetChild(0).gameObject.SetActive(false);
            if (GlobalData.SelectedCar == 2)
            {
                _nameText[0].text = ("Still Car");
                GlobalData.PlayerSprite = MainCars[GlobalData.SelectedCar].GetComponent<Image>().sprite;
            }
        }

        if (GlobalData.Achivments[3] == 0)
        {
            MainCars[3].transform.GetChild(0).gameObject.SetActive(true);
            if (GlobalData.SelectedCar == 3)
            {
                _nameText[0].text = ("Unlock 2000m");
            }
        }
        else
        {
            MainCars[3].transform.GetChild(0).gameObject.SetActive(false);
            if (GlobalData.SelectedCar == 3)
            {
                _nameText[0].text = ("Boy Car");
                GlobalData.PlayerSprite = MainCars[GlobalData.SelectedCar].GetComponent<Image>().sprite;
            }
        }
    }
    /// <summary>
    /// The name field's entry: keeps and saves the name and hides the field; an empty name leaves
    /// it open.
    /// </summary>
    public void SaveName(string _name)
    {
        if (string.IsNullOrEmpty(_name))
            return;
        GlobalData.NamePlayer = _name;
        PlayerPrefs.SetString("Name", _name);
        NameInput.SetActive(false);
    }

    /// <summary>
    /// UI entry point that maps a button name to a transition; unknown names do nothing. Start also
    /// calls it with "OpenShop".
    /// </summary>
    public void Buttons(string _name)
    {
        switch (_name)
        {
            case "OpenShop":
                StartCoroutine(AllCoroutine("OpenShop"));
                break;

            case "CloseShop":
                StartCoroutine(AllCoroutine("CloseShop"));
                break;

            case "Play":
                StartCoroutine(AllCoroutine("PlayGame"));
                break;
        }
    }
    /// <summary>
    /// Each case calls BlackPanel(false), waits 0.15 s, then makes the switch. The panel swaps end
    /// with BlackPanel(true), while PlayGame ends by loading the Game scene.
    /// </summary>
    IEnumerator AllCoroutine(string _type)
    {
        switch (_type)
        {
            case "OpenShop":
                GlobalData.BlackPanel(false);
                yield return new WaitForSeconds(0.15f);
                Main.SetActive(false);
                Shop.SetActive(true);
                GlobalData.BlackPanel(true);
                break;
            case "CloseShop":
                GlobalData.BlackPanel(false);
                yield return new WaitForSeconds(0.15f);
                Main.SetActive(true);
                Shop.SetActive(false);
                GlobalData.BlackPanel(true);
                break;
            case "PlayGame":
                GlobalData.BlackPanel(false);
                yield return new WaitForSeconds(0.15f);
                SceneManager.LoadScene("Game");
                break;
        }
    }
}
