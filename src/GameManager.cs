using System.Collections;
using UnityEngine;

/// <summary>
/// Round controller: distance and its achievements, level segments, pause, game over and boost.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject Player;
    public GameObject GameOverMenu;
    public GameObject PauseMenu;
    public GameObject[] Levels;
    public float BoostTime;
    public float BoostSpeed;

    [HideInInspector]
    public float _distance;
    [HideInInspector]
    public int roundMoney;
    [HideInInspector]
    public int _health;
    [HideInInspector]
    public bool activeBoost;
    [HideInInspector]
    public bool _boost;

    /// <summary>
    /// Achievement keys by slot, in the order MainManager.LoadData reads them.
    /// </summary>
    static readonly string[] AchivmentKeys =
    {
        "Dist1", "Dist2", "Dist3", "Dist4",
        "chest1", "chest2", "chest3", "chest4",
        "Enemy1", "Enemy2", "Enemy3", "Enemy4",
        "Cristal1", "Cristal2", "Cristal3", "Cristal4"
    };

    // Metres for Dist1 to Dist4.
    static readonly float[] DistanceTiers = { 50, 150, 500, 2000 };

    PlayerController _car;
    float _startX;
    float _carSpeed;
    float _boostLeft;

    void Start()
    {
        _health = GlobalData.StartHealth;
        _car = Player.GetComponent<PlayerController>();
        _startX = Player.transform.position.x;
        _carSpeed = _car._moveSpeed;
        _boostLeft = BoostTime;
    }

    void Update()
    {
        _distance = Player.transform.position.x - _startX;
        if (_distance > GlobalData._bestDistance)
            GlobalData._bestDistance = _distance;

        for (int i = 0; i < DistanceTiers.Length; i++)
            if (_distance >= DistanceTiers[i] && GlobalData.Achivments[i] == 0)
                StartCoroutine(AchivmentUnlock(GlobalData.Achivments[i], AchivmentKeys[i]));

        // Infinite Boost (bonus 3) keeps the boost time from running out.
        _boost = activeBoost && (GlobalData.Bonus[3] || _boostLeft > 0);
        if (_boost && !GlobalData.Bonus[3])
            _boostLeft -= Time.deltaTime;
        _car._moveSpeed = _boost ? BoostSpeed : _carSpeed;
    }

    /// <summary>
    /// Unlocks the slot of the key and saves it. The value passed is the slot's, which cannot be
    /// written through, so the key names the slot.
    /// </summary>
    public IEnumerator AchivmentUnlock(int achivment, string key)
    {
        GlobalData.Achivments[System.Array.IndexOf(AchivmentKeys, key)] = 1;
        GlobalData.SaveData(1, key);
        yield break;
    }

    public void SetGameOver()
    {
        GameOverMenu.SetActive(true);
        Player.GetComponent<Rigidbody2D>().simulated = false;
    }

    /// <summary>
    /// Places a random segment at the trigger, which fires only once.
    /// </summary>
    public void NextLevel(Collider2D trigger)
    {
        Instantiate(Levels[Random.Range(0, Levels.Length)], trigger.transform.position, Quaternion.identity);
        trigger.enabled = false;
    }

    public void Pause()
    {
        PauseMenu.SetActive(true);
        Player.GetComponent<Rigidbody2D>().simulated = false;
    }

    /// <summary>
    /// The boost button: true on press, false on release.
    /// </summary>
    public void Boost(bool active)
    {
        activeBoost = active;
    }
}
