/*
 * Drives the player vehicle in the game scene. FixedUpdate probes for ground and objects under the
 * ground check. While grounded, Update applies a constant forward speed and touch jumps; it also
 * counts down post-hit invulnerability and ends the game below y = -20. Trigger contacts apply
 * pickups, damage and achievement progress. Round money and health live on _gameManager, and
 * lifetime counters in GlobalData.CountGames are saved to PlayerPrefs on each increment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    public float _moveSpeed;
    public float _jumpHeight;

    public Transform _groundCheck;
    public Transform _centerOfMass;

    public GameObject _body;

    public GameObject _impactEffect;

    public LayerMask _watIsGround;
    public LayerMask watsIsObj;

    public GameManager _gameManager;

    public Sprite openChest;

    public GameObject Coin_Particle;

    public AudioSource coinSound;

    private Camera cam;
    private Rigidbody2D rb;

    private bool _isGround;
    private bool _isObject;
    /// <summary>
    /// Mirrors whether _invisTimer is running. Spike and Enemy contacts are ignored while it is
    /// true, and the animator's "invis" bool follows it.
    /// </summary>
    private bool Invis;

    private Animator anim;

    /// <summary>
    /// Seconds of invulnerability left; a hit sets it to 5.
    /// </summary>
    private float _invisTimer;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        cam = Camera.main;
        rb = GetComponent<Rigidbody2D>();
        // Uses the child's local position as the body-space center of mass, which matches only
        // while that transform sits directly under this object.
        rb.centerOfMass = _centerOfMass.localPosition;

        // With no sprite stored by the menu, the sprite set in the scene stays.
        if (GlobalData.PlayerSprite != null)
            _body.GetComponent<SpriteRenderer>().sprite = GlobalData.PlayerSprite;
    }

    void FixedUpdate()
    {
        // Two circles at _groundCheck: radius 0.5 against the ground layers and radius 1 against
        // the object layers. Move and the trigger handler read the results.
        _isGround = Physics2D.OverlapCircle(_groundCheck.position, 0.5f, _watIsGround);
        _isObject = Physics2D.OverlapCircle(_groundCheck.position, 1f, watsIsObj);
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        anim.SetBool("invis", Invis);
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene("Game");
        }
        if (transform.position.y <= -20f)
            _gameManager.SetGameOver();

        // After a hit sets 5, at 60 fps the timer drops about 0.0167 per frame, so invulnerability
        // lasts about 300 frames. Once the timer is no longer positive it is clamped to 0.
        if (_invisTimer > 0)
        {
            _invisTimer -= Time.deltaTime;
            Invis = true;
        }
        else
        {
            _invisTimer = 0;
            Invis = false;
        }
    }

    void Move()
    {
        // Rotation is frozen on the ground and free in the air. In the air, the first child eases
        // back to level and no speed or jump is applied.
        rb.freezeRotation = _isGround;

        if (!_isGround)
        {
            transform.GetChild(0).rotation = Quaternion.Lerp(transform.GetChild(0).rotation, Quaternion.identity, 5 * Time.deltaTime);
            return;
        }

        // Horizontal velocity is forced to _moveSpeed on every grounded frame, and vertical
        // velocity is left to physics.
        rb.velocity = new Vector2(_moveSpeed, rb.velocity.y);

        // A jump adds a force of (0.2·_jumpHeight, _jumpHeight), so 500 gives (100, 500). Without
        // activeBoost the first touch's Began phase jumps; with it, only a second touch's Began
        // phase does.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && !_gameManager.activeBoost)
            {
                rb.AddForce(new Vector2(_jumpHeight * 0.2f, _jumpHeight));
            }
            else if (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began && _gameManager.activeBoost)
            {
                rb.AddForce(new Vector2(_jumpHeight * 0.2f, _jumpHeight));
            }
            // Plays on any grounded frame with a touch, not only on jump frames, unless the
            // game-over or pause menu is active.
            if (_gameManager.GameOverMenu.activeInHierarchy==false &&_gameManager.PauseMenu.activeInHierarchy ==false)
            {
                 GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// Dispatches by tag, and other tags do nothing. A pickup's collider is disabled before its
    /// delayed Destroy so it cannot trigger again while its animation plays.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag)
        {
            case "NextLevel":
                _gameManager.NextLevel(other);
                break;
            case "Coin":
                other.GetComponent<Animator>().Play("InsertCoin");
                // Bonus[1] doubles every money pickup: coin 1→2, chest 10→20, Chest_2 5→10,
                // crystal 50→100.
                if (GlobalData.Bonus[1])
                    _gameManager.roundMoney += 2;
                else
                    _gameManager.roundMoney += 1;
                coinSound.Play();
                other.enabled = false;
                Destroy(other.gameObject, 0.6f);
                break;
            case "Chest_1":
                // Opens only while the object circle overlaps or _boost is on. Otherwise the chest
                // is destroyed with an impact effect and nothing is gained.
                if (_isObject || _gameManager._boost)
                {
                    // Integer Random.Range excludes the upper bound, so this is 0 or 1 with equal
                    // chance.
                    var _randomChest = Random.Range(0, 2);

                    GlobalData.CountGames[1]++;
                    coinSound.Play();
                    PlayerPrefs.SetInt("ChestCount", GlobalData.CountGames[1]);

                    // Only the first tier whose count range matches and whose flag is 0 starts.
                    // For example, count 25 with chest1 still 0 starts chest1, and chest2 waits
                    // for a later chest.
                    if (GlobalData.CountGames[1] >= 5 && GlobalData.CountGames[1] <= 25 && GlobalData.Achivments[4] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[4], "chest1"));
                    else if (GlobalData.CountGames[1] >= 25 && GlobalData.CountGames[1] <= 150 && GlobalData.Achivments[5] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[5], "chest2"));
                    else if (GlobalData.CountGames[1] >= 150 && GlobalData.CountGames[1] <= 300 && GlobalData.Achivments[6] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[6], "chest3"));
                    else if (GlobalData.CountGames[1] >= 300 && GlobalData.Achivments[7] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[7], "chest4"));

                    //0 = coin, 1= Health
                    if (_randomChest.Equals(0))
                    {
                        if (GlobalData.Bonus[1])
                            _gameManager.roundMoney += 20;
                        else
                            _gameManager.roundMoney += 10;
                    }
                    else
                    {
                        _gameManager._health += 1;
                    }

                    Instantiate(Coin_Particle, other.transform.position, Quaternion.Euler(-90, 0, 0));
                    other.enabled = false;
                    // The chest stays in the scene showing the open sprite, with its collider
                    // disabled.
                    other.GetComponent<SpriteRenderer>().sprite = openChest;
                }
                else
                {
                    var impact = Instantiate(_impactEffect, other.transform.position, Quaternion.identity);
                    Destroy(impact, 0.5f);
                    Destroy(other.gameObject);
                }
                break;
            case "Chest_2":
                // Always collected, and uses the same counter and tier chain as Chest_1.
                GlobalData.CountGames[1]++;
                coinSound.Play();
                PlayerPrefs.SetInt("ChestCount", GlobalData.CountGames[1]);
                if (GlobalData.CountGames[1] >= 5 && GlobalData.CountGames[1] <= 25 && GlobalData.Achivments[4] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[4], "chest1"));
                else if (GlobalData.CountGames[1] >= 25 && GlobalData.CountGames[1] <= 150 && GlobalData.Achivments[5] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[5], "chest2"));
                else if (GlobalData.CountGames[1] >= 150 && GlobalData.CountGames[1] <= 300 && GlobalData.Achivments[6] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[6], "chest3"));
                else if (GlobalData.CountGames[1] >= 300 && GlobalData.Achivments[7] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[7], "chest4"));

                other.GetComponent<Animator>().Play("InsertCoin");
                if (GlobalData.Bonus[1])
                    _gameManager.roundMoney += 10;
                else
                    _gameManager.roundMoney += 5;
                other.enabled = false;
                Destroy(other.gameObject, 0.4f);
                break;
            case "Spike":
                // Costs one health, ends the game when health reaches 0 and grants 5 seconds of
                // invulnerability.
                if (Invis) return;
                _gameManager._health -= 1;
                if (_gameManager._health.Equals(0))
                    _gameManager.SetGameOver();
                var impactSpike = Instantiate(_impactEffect, other.transform.position,
                    Quaternion.identity);
                Destroy(impactSpike, 0.5f);
                _invisTimer = 5;
                Destroy(other.gameObject);
                break;
            case "Enemy":
                if (Invis) return;
                var impactEnemy = Instantiate(_impactEffect, other.transform.position,
                    Quaternion.identity);
                Destroy(impactEnemy, 0.5f);

                // With the object circle overlapping, the enemy is destroyed and counted toward
                // the enemy tiers without damage. Otherwise it costs health and starts
                // invulnerability, like a spike.
                if (_isObject)
                {
                    GlobalData.CountGames[0]++;
                    PlayerPrefs.SetInt("EnemyCount", GlobalData.CountGames[0]);

                    if (GlobalData.CountGames[0] >= 1 && GlobalData.CountGames[0] <= 5 && GlobalData.Achivments[8] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[8], "Enemy1"));
                    else if (GlobalData.CountGames[0] >= 5 && GlobalData.CountGames[0] <= 15 && GlobalData.Achivments[9] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[9], "Enemy2"));
                    else if (GlobalData.CountGames[0] >= 15 && GlobalData.CountGames[0] <= 50 && GlobalData.Achivments[10] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[10], "Enemy3"));
                    else if (GlobalData.CountGames[0] >= 50 && GlobalData.Achivments[11] == 0)
                        StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[11], "Enemy4"));

                    Destroy(other.gameObject);
                }
                else
                {
                    _invisTimer = 5;
                    _gameManager._health--;
                    if (_gameManager._health.Equals(0))
                        _gameManager.SetGameOver();
                    Destroy(other.gameObject);
                }
                break;
            case "SuperCoin":
                GlobalData.CountGames[2]++;

                PlayerPrefs.SetInt("CristalCount", GlobalData.CountGames[2]);

                // Same first-match tier chain as the chests, over CountGames[2] and Achivments
                // 12–15.
                if (GlobalData.CountGames[2] >= 1 && GlobalData.CountGames[2] <= 3 && GlobalData.Achivments[12] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[12], "Cristal1"));
                else if (GlobalData.CountGames[2] >= 25 && GlobalData.CountGames[2] <= 150 && GlobalData.Achivments[13] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[13], "Cristal2"));
                else if (GlobalData.CountGames[2] >= 150 && GlobalData.CountGames[2] <= 300 && GlobalData.Achivments[14] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[14], "Cristal3"));
                else if (GlobalData.CountGames[2] >= 300 && GlobalData.Achivments[15] == 0)
                    StartCoroutine(_gameManager.AchivmentUnlock(GlobalData.Achivments[15], "Cristal4"));

                other.GetComponent<Animator>().Play("InsertCoin");
                // A RandomInt of 0 pays money, and any other value adds one health.
                if (other.GetComponent<SuperCristal>().RandomInt.Equals(0))
                {
                    if (GlobalData.Bonus[1])
                        _gameManager.roundMoney += 100;
                    else
                        _gameManager.roundMoney += 50;
                }
                else
                {
                    _gameManager._health += 1;
                }
                other.enabled = false;
                Destroy(other.gameObject, 0.4f);
                break;
        }
    }
}
